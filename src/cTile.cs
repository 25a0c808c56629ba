/*
 * One board cell: its type and level-editor settings, the gem currently on it, and overlays such
 * as cobweb, magic mirror and sand built from the board's templates. It registers with the board
 * while enabled and finds neighbours by row and column through the board. UpdateTile spawns
 * delayed or new gems and starts auto-collect; SetIsUnderABlocker and GetMoveToTile plan falls;
 * MatchedOn and MatchedNextTo react to matches. ResetProgress rebuilds overlays from the imported
 * start type, and LevelImport and LevelExport convert the editor settings to and from XML
 * attributes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

using ElneRex;

public class cTile : MonoBehaviour
{
	public enum eStartingGem
	{
		ANY_GEM,
		SPECIFIC_GEM,
		SPECIFIC_BOMB,
		SPECIFIC_ROW_CLEAR,
		SPECIFIC_COLUMN_CLEAR,
		SPECIFIC_DIAGONAL_CLEAR,
		RANDOM_GEM,
		RANDOM_BOMB,
		RANDOM_ROW_CLEAR,
		RANDOM_COLUMN_CLEAR,
		RANDOM_DIAGONAL_CLEAR,
		COLOUR_CLEAR,
		ORB,
		RUNE_STONE,
		RUNE_STONE_DOUBLE,
		RUNE_STONE_TRIPLE,
		INGREDIENT_1,
		INGREDIENT_2,
		INGREDIENT_3,
		INGREDIENT_4,
		INGREDIENT_5,
		INGREDIENT_6,
		INGREDIENT_7,
		INGREDIENT_8,
		INGREDIENT_9,
		INGREDIENT_10,
		EMPTY_BOTTLE,
	}

	public enum eTileType
	{
		TILE_NORMAL,
		TILE_BLANK,
		TILE_BLOCKER,
		TILE_COBWEB_1,
		TILE_COBWEB_2,
		TILE_COBWEB_3,
		TILE_MAGIC_MIRROR,
	}

	public enum eSpellSlideDirection
	{
		UP,
		RIGHT,
		DOWN,
		LEFT,
	}

	public class cPossibleTreasureChest
	{
		public int								m_ChestNumber = -1;
		public cTreasureChest.eType				m_ChestType = cTreasureChest.eType.NONE;
		public cTreasureChest.eOrientation		m_ChestOrientation = cTreasureChest.eOrientation.RANDOM;
	}

	[System.Serializable]
	public class cBottleFillerSettings
	{
		public bool								m_BottleFiller = false;
		public cGem.eGemColour					m_FillColour = cGem.eGemColour.Blue;
	}

	[System.Serializable]
	public class cImpSettings
	{
		public bool								m_ImpSpawner = false;
		public bool								m_ImpCollector = false;
	}

	/// <summary>
	/// Seconds passed to SetAutoCollect when a collect or fill tile starts collecting its idle gem.
	/// </summary>
	const float COLLECT_DELAY = 0.25f;

	/// <summary>
	/// Row and column stay -1 until SetBoard; rows grow downward, so GetTileDown uses row + 1.
	/// </summary>
	[HideInInspector]
	public int								m_Row = -1;
	[HideInInspector]
	public int								m_Column = -1;

	/// <summary>
	/// Current type; cobweb levels drop toward TILE_NORMAL as matches land, and ResetProgress
	/// restores m_StartType.
	/// </summary>
	public eTileType						m_Type = eTileType.TILE_NORMAL;
	public eStartingGem						m_InitialGem = eStartingGem.ANY_GEM;
	public cGem.eGemColour					m_InitialGemColour = cGem.eGemColour.Blue;
	public bool								m_SpawnerTile = false;
	public List<cSpawnSetting>				m_SpawnableGems = new List<cSpawnSetting>();
	public bool								m_Ice = false;
	public bool								m_CollectTile = false;
	public bool								m_bSandTile = false;
	public cTeleporterTile.eTeleporter		m_Teleport = cTeleporterTile.eTeleporter.NONE;
	public int								m_TeleportNumber = 0;
	/// <summary>
	/// -1 means no spell slide; IsSpellSlide tests for 0 or more.
	/// </summary>
	public int								m_SpellSlideNumber = -1;
	public bool								m_bSpellSlideEntrance = false;
	public bool								m_bSpellSlideExit = false;
	public eSpellSlideDirection				m_SpellSlideMoveDirection = eSpellSlideDirection.UP;
	public cBottleFillerSettings			m_BottleFillerSettings = new cBottleFillerSettings();
	public cImpSettings						m_ImpSettings = new cImpSettings();
	public cMagicMirrorSettings				m_MagicMirrorSettings = new cMagicMirrorSettings();
	public bool								m_bBossBlocker = false;
	public bool								m_bNeverSpawnBossBlocker = false;
	public List<cVineManager.eVinePosition>	m_Vines = new List<cVineManager.eVinePosition>();

	[HideInInspector]
	public List<cPossibleTreasureChest>		m_TreasureChestSetup = new List<cPossibleTreasureChest>();
	[HideInInspector]
	public cSandTile						m_SandTile;

	/// <summary>
	/// Type read from level XML; it is what LevelExport writes, so cobweb layers removed during
	/// play are not saved into the level.
	/// </summary>
	private eTileType						m_StartType = eTileType.TILE_NORMAL;
	private cGem							m_Gem;
	/// <summary>
	/// A gem waiting to appear after m_SpawnDelay seconds; while it is set, IsEmpty reports the
	/// tile as occupied.
	/// </summary>
	private cGem							m_SpawnDelayGem;
	private float							m_SpawnDelay;
	/// <summary>
	/// The upper neighbour that has claimed this tile as its diagonal fall target, so another
	/// neighbour cannot claim it too.
	/// </summary>
	private cTile							m_MoveFromTile;
	/// <summary>
	/// Set for tiles that no gem can reach from straight above; only such tiles accept diagonal
	/// falls.
	/// </summary>
	private bool							m_bUnderABlocker = false;
	private cTreasureChest.eType			m_ChestType = cTreasureChest.eType.NONE;
	private bool							m_bChestCollected = false;
	/// <summary>
	/// Overlays such as cobweb and mirror, built by ResetProgress and removed through MatchedOn or
	/// RemoveSpecialTile.
	/// </summary>
	private List<cSpecialTileBase>			m_SpecialTiles = new List<cSpecialTileBase>();

	#region Unity_Functions

	void OnEnable()
	{
		// Registration follows the enabled state; OnDisable uses GetIfExists so teardown without a
		// board skips unregistering.
		Main.Get<cGameBoard>().RegisterTile(this);
	}

	void OnDisable()
	{
		cGameBoard board = Main.GetIfExists<cGameBoard>();
		if (board)
		{
			board.UnregisterTile(this);
		}
	}

	#endregion

	#region Board

	public void SetBoard(int row, int column)
	{
		m_Row = row;
		m_Column = column;
	}

	public void DestroyParent()
	{
		// DestroyImmediate removes the object at once instead of at the end of the frame.
		DestroyImmediate(gameObject);
	}

	public cTile GetTileUp()
	{
		// Callers in this class treat a null result as no neighbour.
		return Main.Get<cGameBoard>().GetTile(m_Row - 1, m_Column);
	}

	public cTile GetTileDown()
	{
		return Main.Get<cGameBoard>().GetTile(m_Row + 1, m_Column);
	}

	public cTile GetTileLeft()
	{
		return Main.Get<cGameBoard>().GetTile(m_Row, m_Column - 1);
	}

	public cTile GetTileRight()
	{
		return Main.Get<cGameBoard>().GetTile(m_Row, m_Column + 1);
	}

	public bool IsABlankTile()
	{
		return m_Type == eTileType.TILE_BLANK;
	}

	public bool IsABlockerTile()
	{
		// Magic mirror tiles count as blockers, so IsEmpty, CanSpawnGems and DoInitialSpawn treat
		// them like walls.
		return m_Type == eTileType.TILE_BLOCKER || m_Type == eTileType.TILE_MAGIC_MIRROR;
	}

	public bool HasCobweb()
	{
		// Relies on the three cobweb values being consecutive in eTileType.
		return m_Type >= eTileType.TILE_COBWEB_1 && m_Type <= eTileType.TILE_COBWEB_3;
	}

	public bool IsSandTile()
	{
		// Needs both the flag and a built sand object, which ResetProgress creates.
		return m_bSandTile && m_SandTile != null;
	}

	public bool IsSpellSlide()
	{
		return m_SpellSlideNumber >= 0;
	}

	public bool IsBossBlocker(bool preferredOnly)
	{
		// With preferredOnly only tiles flagged in the editor qualify; otherwise any tile that is
		// neither blank nor a blocker does.
		if (preferredOnly)
		{
			return m_bBossBlocker;
		}
		return !IsABlankTile() && !IsABlockerTile();
	}

	public bool IsNeverSpawnBossBlocker()
	{
		return m_bNeverSpawnBossBlocker;
	}

	public Vector3 GetShufflePoint()
	{
		return Main.Get<cGameBoard>().GetActiveBoardMidPoint();
	}

	#endregion

	#region Gem

	public cGem GetGem()
	{
		return m_Gem;
	}

	public void SetGem(cGem gem)
	{
		m_Gem = gem;
	}

	public void ClearGem()
	{
		m_Gem = null;
	}

	public bool IsEmpty()
	{
		// A pending delayed spawn counts as occupied, so no second gem is spawned or moved in.
		return m_Gem == null && m_SpawnDelayGem == null && !IsABlankTile() && !IsABlockerTile();
	}

	public bool CanSpawnGems()
	{
		return m_SpawnerTile && !IsABlankTile() && !IsABlockerTile();
	}

	public void SpawnGem()
	{
		Main.Get<cGameBoard>().SpawnGemOnTile(this, m_SpawnableGems);
	}

	public void SetSpawnWithDelay(cGem gem, float delay)
	{
		m_SpawnDelayGem = gem;
		m_SpawnDelay = delay;
	}

	public void DoInitialSpawn()
	{
		// Vines are placed before the blank and blocker check, so they appear even on tiles that
		// hold no gem.
		for (int i = 0; i < m_Vines.Count; ++i)
		{
			Main.Get<cPuzzleManager>().VineManager.SpawnVine(this, m_Vines[i]);
		}

		if (IsABlankTile() || IsABlockerTile())
		{
			return;
		}

		// A gem already here is deactivated and returned to the gem manager before the start gem
		// spawns, so the tile does not end up with two gems.
		if (m_Gem)
		{
			cGem oldGem = m_Gem;
			oldGem.gameObject.SetActive(false);
			oldGem.Tile = null;
			m_Gem = null;
			Main.Get<cPuzzleManager>().GemManager.SetInactiveGem(oldGem, false);
		}

		Main.Get<cGameBoard>().SpawnSpecificGemOnTile(this, m_InitialGem, m_InitialGemColour);
	}

	public bool CanSwap(cTile other)
	{
		// Adjacent means a row plus column distance of exactly 1: (2,3) and (3,3) qualify, (2,3)
		// and (3,4) do not. Only the other tile's gem is checked.
		return other && other.GetGem() && Mathf.Abs(other.m_Row - m_Row) + Mathf.Abs(other.m_Column - m_Column) == 1;
	}

	public bool CanMoveUp()
	{
		return CanSwap(GetTileUp());
	}

	public bool CanMoveDown()
	{
		return CanSwap(GetTileDown());
	}

	public bool CanMoveLeft()
	{
		return CanSwap(GetTileLeft());
	}

	public bool CanMoveRight()
	{
		return CanSwap(GetTileRight());
	}

	#endregion

	#region Falling

	// The tile a gem on this tile should fall to: straight down, or (not bStraightDown) diagonally
	// into an empty tile that nothing above can fill.
	public cTile GetMoveToTile(bool bStraightDown)
	{
		cTile down = GetTileDown();
		// Straight down is tried first and needs an empty tile with no vine between the two.
		if (down && down.IsEmpty() && Main.Get<cPuzzleManager>().VineManager.CanMoveBetweenTiles(this, down))
		{
			return down;
		}

		// A teleporter entrance only drops straight down, since its gem can leave through the exit
		// instead.
		if (bStraightDown || m_Teleport == cTeleporterTile.eTeleporter.ENTRANCE)
		{
			return null;
		}

		// side -1 then +1, so lower-left is preferred: from (2,3) it tries (3,2), then (3,4).
		for (int side = -1; side <= 1; side += 2)
		{
			cTile diagonal = Main.Get<cGameBoard>().GetTile(m_Row + 1, m_Column + side);
			// A diagonal target must be unreachable from above and unclaimed or already claimed by
			// this tile; claiming stops two tiles from sending gems to one slot until
			// ClearMoveToTile releases it.
			if (diagonal && diagonal.IsEmpty() && diagonal.m_bUnderABlocker && (diagonal.m_MoveFromTile == null || diagonal.m_MoveFromTile == this))
			{
				diagonal.m_MoveFromTile = this;
				return diagonal;
			}
		}
		return null;
	}

	public void ClearMoveToTile()
	{
		m_MoveFromTile = null;
	}

	public void ClearIsUnderABlocker()
	{
		m_bUnderABlocker = false;
	}

	// Marks the tiles below this one that can no longer be filled from above.
	public void SetIsUnderABlocker()
	{
		cTile down = GetTileDown();
		cTile start = null;
		// The shadow starts below a tile that blocks falls or has a vine between it and the tile
		// below; a top-row tile with no tile above starts it on itself.
		if (IsBlockingFall() || (down && !Main.Get<cPuzzleManager>().VineManager.CanMoveBetweenTiles(this, down)))
		{
			start = down;
		}
		else if (GetTileUp() == null)
		{
			start = this;
		}

		// The shadow runs down until a spawner, a teleporter exit or another fall blocker, each of
		// which can refill the tiles below. A blocker at row 2 above normal rows 3 and 4 marks
		// both; a spawner at row 4 would stop the marking after row 3.
		for (cTile tile = start; tile && !tile.CanSpawnGems() && tile.m_Teleport != cTeleporterTile.eTeleporter.EXIT && !tile.IsBlockingFall(); tile = tile.GetTileDown())
		{
			tile.m_bUnderABlocker = true;
		}
	}

	private bool IsBlockingFall()
	{
		// Rune stones, frozen gems and lava imps stay in place, so they block falling like a
		// blocker tile.
		return IsABlankTile() || IsABlockerTile() || (m_Gem && (m_Gem.IsARuneStone() || m_Gem.IsFrozen() || m_Gem.IsALavaImp()));
	}

	public bool IsGoingToTeleport()
	{
		if (m_Teleport != cTeleporterTile.eTeleporter.ENTRANCE || m_Gem == null)
		{
			return false;
		}
		cTile exit = Main.Get<cGameBoard>().GetTeleportExitTile(m_TeleportNumber);
		// Teleports only when the linked exit exists and is empty.
		return exit && exit.IsEmpty();
	}

	public bool TryTeleporting()
	{
		if (!IsGoingToTeleport())
		{
			return false;
		}
		return Main.Get<cPuzzleManager>().GemManager.TeleportGem(this, Main.Get<cGameBoard>().GetTeleportExitTile(m_TeleportNumber));
	}

	public bool IsGoingToCollect()
	{
		return m_CollectTile && m_Gem && m_Gem.IsAnIngredient();
	}

	public bool IsGoingToFill()
	{
		return m_BottleFillerSettings.m_BottleFiller && m_Gem && m_Gem.WillBottleBeFilled();
	}

	public void UpdateTile()
	{
		// While a delayed gem is pending nothing else happens on this tile; the countdown uses
		// frame time and spawns once it reaches zero or below.
		if (m_SpawnDelayGem)
		{
			m_SpawnDelay -= Time.deltaTime;
			if (m_SpawnDelay <= 0.0f)
			{
				cGem gem = m_SpawnDelayGem;
				m_SpawnDelayGem = null;
				Main.Get<cGameBoard>().SpawnSpecificGemOnTile(this, gem);
			}
			return;
		}

		// A spawner refills itself in the same update in which it becomes empty.
		if (IsEmpty() && CanSpawnGems())
		{
			SpawnGem();
		}

		// Auto-collect starts only for an idle gem that is not already counting down, so it is set
		// once per gem.
		if ((IsGoingToCollect() || IsGoingToFill()) && m_Gem.IsInState(eGemStates.Idle) && !m_Gem.IsAutoCollectActive())
		{
			m_Gem.SetAutoCollect(COLLECT_DELAY);
		}
	}

	#endregion

	#region Matching

	public void MatchedOn()
	{
		// Backwards, so an overlay may remove itself through RemoveSpecialTile during its own
		// callback without others being skipped.
		for (int i = m_SpecialTiles.Count - 1; i >= 0; --i)
		{
			m_SpecialTiles[i].MatchedOn();
		}

		if (!HasCobweb())
		{
			return;
		}

		// One layer goes per match: COBWEB_3 becomes COBWEB_2 and COBWEB_1 becomes TILE_NORMAL.
		// cobwebLevel is then 1 after hitting COBWEB_3, 0 after COBWEB_2, and -1 once the cobweb
		// is gone.
		m_Type = (m_Type == eTileType.TILE_COBWEB_1) ? eTileType.TILE_NORMAL : m_Type - 1;
		int cobwebLevel = HasCobweb() ? (int)(m_Type - eTileType.TILE_COBWEB_1) : -1;
		Main.Get<cPuzzleManager>().ScoreManager.AddScoreForCobweb(cobwebLevel);

		// Only when the last layer goes are the cobweb overlays unlisted, told they are cleared
		// and destroyed, and the cobweb manager notified.
		if (cobwebLevel < 0)
		{
			for (int i = m_SpecialTiles.Count - 1; i >= 0; --i)
			{
				if (m_SpecialTiles[i].IsCobweb())
				{
					cSpecialTileBase cobweb = m_SpecialTiles[i];
					m_SpecialTiles.RemoveAt(i);
					cobweb.TileCleared();
					Destroy(cobweb.gameObject);
				}
			}
			Main.Get<cPuzzleManager>().CobwebManager.TriggerCollectedCobweb(this);
		}
	}

	public void MatchedNextTo()
	{
		// A match beside this tile reaches the gem first, then each overlay, newest first.
		if (m_Gem)
		{
			m_Gem.MatchedNextTo();
		}

		for (int i = m_SpecialTiles.Count - 1; i >= 0; --i)
		{
			m_SpecialTiles[i].MatchedNextTo();
		}
	}

	public bool HasACauldron()
	{
		// Both cauldron methods read the magic mirror overlay; GetCauldronLevel needs one to
		// exist, since GetMagicMirror returns null otherwise.
		return GetMagicMirror() != null;
	}

	public int GetCauldronLevel()
	{
		return GetMagicMirror().GetMagicMirrorLevel();
	}

	private cSpecialTileBase GetMagicMirror()
	{
		for (int i = 0; i < m_SpecialTiles.Count; ++i)
		{
			// Destroyed overlays fail Unity's object check and are skipped; the first mirror found
			// is returned.
			if (m_SpecialTiles[i] && m_SpecialTiles[i].IsAMirror())
			{
				return m_SpecialTiles[i];
			}
		}
		return null;
	}

	public void RemoveSpecialTile(cSpecialTileBase specialTile)
	{
		m_SpecialTiles.Remove(specialTile);
	}

	#endregion

	#region Treasure

	public void SetupChest(int chestNumber, cTreasureChest.eType chestType)
	{
		// The chest counts as present from here until TryCollectingChest runs.
		m_ChestType = chestType;
		m_bChestCollected = false;
	}

	public bool IsTreasureChestOnTile()
	{
		return m_ChestType != cTreasureChest.eType.NONE && !m_bChestCollected;
	}

	// A chest part is collected once the sand over it is cleared.
	public void TryCollectingChest()
	{
		// Sand still in place blocks collection; without sand the chest is collected at once.
		if (m_SandTile != null && !m_SandTile.IsCleared())
		{
			return;
		}
		m_bChestCollected = true;
		Main.Get<cGameBoard>().TryCollectingChest(this);
	}

	#endregion

	#region Progress

	public void ResetProgress()
	{
		// Returns the tile to its imported start: cobweb layers come back from m_StartType,
		// pending spawns and diagonal claims are dropped, and overlays are rebuilt from the
		// board's templates.
		m_Type = m_StartType;
		m_ChestType = cTreasureChest.eType.NONE;
		m_bChestCollected = false;
		m_SpawnDelayGem = null;
		m_MoveFromTile = null;

		for (int i = 0; i < m_SpecialTiles.Count; ++i)
		{
			// Old overlays are destroyed before new ones are made; Destroy takes effect at the end
			// of the frame, so both may exist until then.
			Destroy(m_SpecialTiles[i].gameObject);
		}
		m_SpecialTiles.Clear();
		if (m_SandTile)
		{
			Destroy(m_SandTile.gameObject);
		}
		m_SandTile = null;

		cGameBoard board = Main.Get<cGameBoard>();
		// Each overlay is built only if the board has its template; a missing template leaves the
		// tile without that overlay.
		if (HasCobweb() && board.m_CobwebTemplate)
		{
			AddSpecialTile(board.m_CobwebTemplate);
		}
		if (m_Type == eTileType.TILE_MAGIC_MIRROR && board.m_MagicMirrorTemplate)
		{
			((cMagicMirror)AddSpecialTile(board.m_MagicMirrorTemplate)).Initialise(m_MagicMirrorSettings);
		}
		if (m_bSandTile && board.m_SandTileTemplate)
		{
			// The sand object is kept in m_SandTile rather than m_SpecialTiles, so MatchedOn and
			// MatchedNextTo do not call it.
			m_SandTile = AddChild(board.m_SandTileTemplate).GetComponent<cSandTile>();
		}
	}

	private cSpecialTileBase AddSpecialTile(cSpecialTileBase template)
	{
		// The overlay is told its tile before it is listed.
		cSpecialTileBase specialTile = AddChild(template.gameObject).GetComponent<cSpecialTileBase>();
		specialTile.SetTile(this);
		m_SpecialTiles.Add(specialTile);
		return specialTile;
	}

	private GameObject AddChild(GameObject template)
	{
		GameObject child = (GameObject)Instantiate(template);
		// SetParent keeps world position here, so localPosition is reset to zero afterwards.
		child.transform.SetParent(transform);
		child.transform.localPosition = Vector3.zero;
		child.SetActive(true);
		return child;
	}

	#endregion

	#region Level_Data

	public void LevelImport(XmlNode tileNode)
	{
		// Current and start type both come from the XML; missing attributes fall back to the
		// defaults passed here, such as 0 for most enums and -1 for spell slide, and booleans to
		// false.
		m_StartType = m_Type = (eTileType)ReadInt(tileNode, "type", 0);
		m_InitialGem = (eStartingGem)ReadInt(tileNode, "initialgem", 0);
		m_InitialGemColour = (cGem.eGemColour)ReadInt(tileNode, "colour", 0);
		m_SpawnerTile = ReadBool(tileNode, "spawner");
		m_Ice = ReadBool(tileNode, "ice");
		m_CollectTile = ReadBool(tileNode, "collect");
		m_bSandTile = ReadBool(tileNode, "sand");
		m_Teleport = (cTeleporterTile.eTeleporter)ReadInt(tileNode, "teleport", 0);
		m_TeleportNumber = ReadInt(tileNode, "teleportnumber", 0);
		m_SpellSlideNumber = ReadInt(tileNode, "spellslide", -1);
		m_bSpellSlideEntrance = ReadBool(tileNode, "spellslideentrance");
		m_bSpellSlideExit = ReadBool(tileNode, "spellslideexit");
		m_SpellSlideMoveDirection = (eSpellSlideDirection)ReadInt(tileNode, "spellslidedirection", 0);

		m_BottleFillerSettings = new cBottleFillerSettings();
		m_BottleFillerSettings.m_BottleFiller = ReadBool(tileNode, "bottlefiller");
		m_BottleFillerSettings.m_FillColour = (cGem.eGemColour)ReadInt(tileNode, "fillcolour", 0);

		m_ImpSettings = new cImpSettings();
		m_ImpSettings.m_ImpSpawner = ReadBool(tileNode, "impspawner");
		m_ImpSettings.m_ImpCollector = ReadBool(tileNode, "impcollector");

		m_MagicMirrorSettings = new cMagicMirrorSettings();
		// Absent mirror attributes keep a fresh cMagicMirrorSettings' values: Blue, Standard and 3
		// matches.
		m_MagicMirrorSettings.m_GemColour = (cGem.eGemColour)ReadInt(tileNode, "mirrorcolour", (int)m_MagicMirrorSettings.m_GemColour);
		m_MagicMirrorSettings.m_GemType = (cGem.eGemTypes)ReadInt(tileNode, "mirrortype", (int)m_MagicMirrorSettings.m_GemType);
		m_MagicMirrorSettings.m_MatchesRequired = ReadInt(tileNode, "mirrormatches", m_MagicMirrorSettings.m_MatchesRequired);

		m_bBossBlocker = ReadBool(tileNode, "bossblocker");
		m_bNeverSpawnBossBlocker = ReadBool(tileNode, "nobossblocker");

		m_Vines = new List<cVineManager.eVinePosition>();
		if (tileNode.Attributes["vines"] != null)
		{
			string[] vines = tileNode.Attributes["vines"].InnerText.Split(',');
			for (int i = 0; i < vines.Length; ++i)
			{
				// Vines are a comma-separated list of enum names with spaces trimmed, so "A, B"
				// gives two entries; a name not in the enum makes Enum.Parse throw.
				m_Vines.Add((cVineManager.eVinePosition)System.Enum.Parse(typeof(cVineManager.eVinePosition), vines[i].Trim()));
			}
		}

		m_SpawnableGems = new List<cSpawnSetting>();
		XmlNodeList spawnNodes = tileNode.SelectNodes("spawnsetting");
		for (int i = 0; i < spawnNodes.Count; ++i)
		{
			// Each setting starts from the constructor values shown here and takes whatever its
			// node supplies.
			cSpawnSetting setting = new cSpawnSetting("Blue Gem", cGem.eGemColour.Blue, cGem.eGemTypes.Standard, 10);
			setting.LevelImport(spawnNodes[i]);
			m_SpawnableGems.Add(setting);
		}

		// Chest setups are not read from the tile node; LevelExport writes them as separate
		// treasureChest elements on the root.
		m_TreasureChestSetup = new List<cPossibleTreasureChest>();
	}

	public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
	{
		XmlNode tileNode = xmlData.CreateElement("tile");

		// Attribute names match those LevelImport reads, so an exported tile imports back to the
		// same settings.
		Write(xmlData, tileNode, "type", (int)m_StartType);
		Write(xmlData, tileNode, "initialgem", (int)m_InitialGem);
		Write(xmlData, tileNode, "colour", (int)m_InitialGemColour);
		Write(xmlData, tileNode, "spawner", m_SpawnerTile);
		Write(xmlData, tileNode, "ice", m_Ice);
		Write(xmlData, tileNode, "collect", m_CollectTile);
		Write(xmlData, tileNode, "sand", m_bSandTile);
		Write(xmlData, tileNode, "teleport", (int)m_Teleport);
		Write(xmlData, tileNode, "teleportnumber", m_TeleportNumber);
		Write(xmlData, tileNode, "spellslide", m_SpellSlideNumber);
		Write(xmlData, tileNode, "spellslideentrance", m_bSpellSlideEntrance);
		Write(xmlData, tileNode, "spellslideexit", m_bSpellSlideExit);
		Write(xmlData, tileNode, "spellslidedirection", (int)m_SpellSlideMoveDirection);
		Write(xmlData, tileNode, "bottlefiller", m_BottleFillerSettings.m_BottleFiller);
		Write(xmlData, tileNode, "fillcolour", (int)m_BottleFillerSettings.m_FillColour);
		Write(xmlData, tileNode, "impspawner", m_ImpSettings.m_ImpSpawner);
		Write(xmlData, tileNode, "impcollector", m_ImpSettings.m_ImpCollector);
		Write(xmlData, tileNode, "mirrorcolour", (int)m_MagicMirrorSettings.m_GemColour);
		Write(xmlData, tileNode, "mirrortype", (int)m_MagicMirrorSettings.m_GemType);
		Write(xmlData, tileNode, "mirrormatches", m_MagicMirrorSettings.m_MatchesRequired);
		Write(xmlData, tileNode, "bossblocker", m_bBossBlocker);
		Write(xmlData, tileNode, "nobossblocker", m_bNeverSpawnBossBlocker);

		// Vines are written only when present, as comma-joined enum names that LevelImport parses
		// back.
		if (m_Vines.Count > 0)
		{
			string vines = m_Vines[0].ToString();
			for (int i = 1; i < m_Vines.Count; ++i)
			{
				vines += "," + m_Vines[i];
			}
			Write(xmlData, tileNode, "vines", vines);
		}

		for (int i = 0; i < m_SpawnableGems.Count; ++i)
		{
			m_SpawnableGems[i].LevelExport(xmlData, tileNode);
		}

		// The tile element is appended before its chest elements, which are siblings on the root
		// carrying row and column rather than children of the tile.
		rootNode.AppendChild(tileNode);

		for (int i = 0; i < m_TreasureChestSetup.Count; ++i)
		{
			XmlNode chestNode = xmlData.CreateElement("treasureChest");
			Write(xmlData, chestNode, "row", m_Row);
			Write(xmlData, chestNode, "column", m_Column);
			Write(xmlData, chestNode, "number", m_TreasureChestSetup[i].m_ChestNumber);
			Write(xmlData, chestNode, "type", (int)m_TreasureChestSetup[i].m_ChestType);
			Write(xmlData, chestNode, "orientation", (int)m_TreasureChestSetup[i].m_ChestOrientation);
			rootNode.AppendChild(chestNode);
		}
	}

	private static int ReadInt(XmlNode node, string name, int defaultValue)
	{
		// A missing attribute gives defaultValue; a non-numeric one makes int.Parse throw.
		return node.Attributes[name] != null ? int.Parse(node.Attributes[name].InnerText) : defaultValue;
	}

	private static bool ReadBool(XmlNode node, string name)
	{
		// A missing attribute means false; otherwise the text must be "true" or "false" in any
		// letter case for bool.Parse.
		return node.Attributes[name] != null && bool.Parse(node.Attributes[name].InnerText);
	}

	private static void Write(XmlDocument xmlData, XmlNode node, string name, object value)
	{
		XmlAttribute attribute = xmlData.CreateAttribute(name);
		// Values go through ToString, so booleans become "True" or "False" and enums are cast to
		// int at the call sites to store numbers.
		attribute.Value = value.ToString();
		node.Attributes.Append(attribute);
	}

	#endregion
}
