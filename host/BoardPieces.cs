using System.Collections.Generic;
using ElneRex;
using UnityEngine;

namespace Host
{
	// The scene's templates for board obstacles, collectables and the boss.
	public static class BoardPieces
	{
		public static void Build(GameObject root, GameObject puzzleScreen, cPuzzleManager pm, cGameBoard board)
		{
			cGemManager gems = pm.GemManager;
			gems.m_IceTemplate = Scene.Template("Ice").AddComponent<cIce>();
			pm.CobwebManager.m_CollectedCobwebTemplate = Scene.Template("CollectedCobweb").AddComponent<cCollectedCobweb>();
			board.m_CobwebTemplate = Scene.Template("Cobweb").AddComponent<cCobweb>();

			// Magic mirror: child 0 holds its mesh; one fill setting per level 0..matches required.
			GameObject mirror = Scene.Template("MagicMirror");
			Scene.Add("Mesh", mirror).AddComponent<MeshRenderer>();
			board.m_MagicMirrorTemplate = mirror.AddComponent<cMagicMirror>();
			board.m_MagicMirrorTemplate.m_MagicMirrorLevels = new List<cMagicMirrorLevelSettings>();
			for (int i = 0; i < 10; ++i)
			{
				board.m_MagicMirrorTemplate.m_MagicMirrorLevels.Add(new cMagicMirrorLevelSettings());
			}
			for (int i = 0; i < (int)cGem.eGemColour.Any; ++i)
			{
				cMagicMirrorMaterialSettings mirrorMaterial = new cMagicMirrorMaterialSettings();
				mirrorMaterial.m_Material = new Material((Shader)null);
				board.m_MagicMirrorSettings.Add(mirrorMaterial);
			}

			// Sand: a renderer child with a material, covered and eroded materials.
			GameObject sand = Scene.Template("Sand");
			Scene.Add("Mesh", sand).AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			cSandTile sandTile = sand.AddComponent<cSandTile>();
			sandTile.m_SandTile = new Material((Shader)null);
			sandTile.m_SandTileEroded = new Material((Shader)null);
			board.m_SandTileTemplate = sand;
			GameObject chest = Scene.Template("TreasureChest");
			chest.AddComponent<cTreasureChest>();
			board.m_TreasureChestTemplate = chest;

			// Vines: a vine and a leaf, a mesh per vine level (Brown, Green) and per leaf size.
			cVineManager vines = pm.VineManager;
			vines.m_VineTemplate = Scene.Template("Vine").AddComponent<cVine>();
			vines.m_VineLeafTemplate = Scene.Template("VineLeaf").AddComponent<cVineLeaf>();
			for (int i = 0; i < (int)cVineManager.eVineLevels.Count; ++i)
			{
				cVineVisualSetting mesh = new cVineVisualSetting();
				mesh.m_Mesh = Scene.Template("Vine" + (cVineManager.eVineLevels)i);
				vines.m_VineMesh.Add(mesh);
				cVineLeafVisualSetting leaf = new cVineLeafVisualSetting();
				leaf.m_Mesh = Scene.Template("Leaf" + i);
				vines.m_VineLeafMesh.Add(leaf);
			}

			// Gem materials of the pieces that are not coloured gems; imps show as an alternate mesh.
			GameObject imp = Scene.Template("Imp");
			imp.AddComponent<cImp>();
			GameObject lavaImp = Scene.Template("LavaImp");
			lavaImp.AddComponent<cLavaImp>();
			for (int i = 0; i < gems.m_GemSettings.Count; ++i)
			{
				gems.m_GemSettings[i].m_Imp = Alternate(imp);
				gems.m_GemSettings[i].m_EmptyBottle = Scene.Material();
			}
			gems.m_LavaImp = Alternate(lavaImp);
			gems.m_Orb = Scene.Material();
			gems.m_RuneStoneCracked = Scene.Material();
			gems.m_RuneStone = Scene.Material();
			gems.m_RuneStoneTwo = Scene.Material();
			gems.m_RuneStoneTwo_Light_1 = Scene.Material();
			gems.m_RuneStoneTwo_Light_2 = Scene.Material();
			gems.m_RuneStoneThree = Scene.Material();
			gems.m_RuneStoneThree_Light_1 = Scene.Material();
			gems.m_RuneStoneThree_Light_2 = Scene.Material();
			gems.m_RuneStoneThree_Light_3 = Scene.Material();
			for (int i = 0; i < 10; ++i)
			{
				gems.m_Ingredients.Add(Scene.Material());
			}

			// The boss: a spawner in the puzzle scene, and the dragon prefab loaded from Resources.
			Scene.Add("BossSpawner", pm.gameObject).AddComponent<cBossSpawner>();
			GameObject boss = Scene.Template("Boss");
			boss.AddComponent<Animator>();
			cBaseStateMachine machine = boss.AddComponent<cBaseStateMachine>();
			machine.m_TriggerGroups = new List<cBaseStateMachine.TriggerGroup>();
			machine.m_AnimatorIdleBlendValueName = "Idle";
			boss.AddComponent<cBoss>().m_BossStateMachine = machine;
			foreach (string name in new string[] { "Town", "Forest", "Swamp", "Ice", "Crystal", "China", "Beach", "Lava" })
			{
				Resources.Register("BossCharacters/Boss_Dragon_" + name, boss);
			}
		}

		static cGemMaterial Alternate(GameObject mesh)
		{
			cGemMaterial material = Scene.Material();
			material.m_AlternateMesh = mesh;
			return material;
		}

		// Marks, first that applies: '#' ice on the gem, '1' '2' '3' cobweb layers, 'M' magic mirror, 'X' blocker tile,
		// sand 'S' covered / 's' uncovered ('C' / 'c' when part of a chest lies under it; nothing once cleared),
		// 'V' green / 'v' brown vine on a side of the tile, 'T' teleporter entrance / 't' exit, '~' spell slide,
		// 'f' bottle filler, '_' ingredient collector.
		public static char Mark(cTile tile)
		{
			cGem gem = tile.GetGem();
			if (gem && gem.IsFrozen())
			{
				return '#';
			}
			if (tile.HasCobweb())
			{
				return (char)('1' + (tile.m_Type - cTile.eTileType.TILE_COBWEB_1));
			}
			if (tile.m_Type == cTile.eTileType.TILE_MAGIC_MIRROR)
			{
				return 'M';
			}
			if (tile.IsABlockerTile())
			{
				return 'X';
			}
			if (tile.IsSandTile() && !tile.m_SandTile.IsCleared())
			{
				bool chest = tile.IsTreasureChestOnTile();
				return tile.m_SandTile.IsCovered() ? (chest ? 'C' : 'S') : (chest ? 'c' : 's');
			}
			char vine = Vine(tile);
			if (vine != ' ')
			{
				return vine;
			}
			if (tile.m_Teleport != cTeleporterTile.eTeleporter.NONE)
			{
				return tile.m_Teleport == cTeleporterTile.eTeleporter.ENTRANCE ? 'T' : 't';
			}
			if (tile.IsSpellSlide())
			{
				return '~';
			}
			if (tile.m_BottleFillerSettings.m_BottleFiller)
			{
				return 'f';
			}
			return tile.m_CollectTile ? '_' : ' ';
		}

		static char Vine(cTile tile)
		{
			Transform vines = Main.Get<cPuzzleManager>().VineManager.transform;
			cTile[] neighbours = { tile.GetTileUp(), tile.GetTileDown(), tile.GetTileLeft(), tile.GetTileRight() };
			for (int i = 0; i < vines.childCount; ++i)
			{
				cVine vine = vines.GetChild(i).GetComponent<cVine>();
				for (int n = 0; vine && n < neighbours.Length; ++n)
				{
					if (neighbours[n] && vine.IsPresent(tile, neighbours[n]))
					{
						return vine.transform.Find("VineGreen(Clone)") ? 'V' : 'v';
					}
				}
			}
			return ' ';
		}
	}
}
