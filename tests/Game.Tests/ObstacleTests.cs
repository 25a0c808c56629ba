/*
 * Plays levels 3 to 11 through the host shell and reads the board back as text. Cell joins the
 * text that Shell.Cell gives for a tile with BoardPieces.Mark, and Objective reads the objective
 * counter labels. Level starts a fresh shell, seeds UnityEngine.Random with the level number and
 * loads the level; Move then swipes, settles and runs 40 frames. Some tests skip the swipe and
 * call tile, boss or chest methods directly to check one rule at a time. The fixed coordinates in
 * the swipes and asserts depend on each level's layout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElneRex;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Board obstacles, collectables and the boss, played through the host on levels 3-11 (see each level file's comment).
	[Collection("Scene")]
	public class ObstacleTests
	{
		/// <summary>
		/// Receives the shell's output and is handed to TestScene.Start on every Level call.
		/// </summary>
		private readonly StringWriter m_Output = new StringWriter();
		private Shell m_Shell;

		private void Level(int level)
		{
			m_Shell = TestScene.Start(m_Output);
			// Seeding with the level number makes later draws from UnityEngine.Random repeat on
			// every run, and the exact cell asserts depend on that.
			UnityEngine.Random.InitState(level);
			TestScene.Level(m_Shell, level);
		}

		// A swipe, the board settling, and time for collected pieces to reach the objectives.
		private void Move(string swipe)
		{
			m_Shell.Execute("swipe " + swipe);
			m_Shell.Execute("settle");
			// Forty frames let collected pieces reach the objectives before their labels are read.
			m_Shell.Frames(40);
		}

		// A cell as the board shows it (gem, special mark, obstacle mark), hint case removed.
		private static string Cell(int row, int column)
		{
			cTile tile = Main.Get<cGameBoard>().GetTile(row, column);
			string cell = Shell.Cell(tile);
			// Only the first character is upper-cased before the mark is added: a tile shown as ".
			// " with mark 'M' reads ". M", as at 5,5 on level 6.
			return char.ToUpper(cell[0]) + cell.Substring(1) + BoardPieces.Mark(tile);
		}

		private static string Cells(int row, params int[] columns)
		{
			// Cells(2, 3, 4, 5) joins three cells with '|', for example "G ~|O ~|P ~".
			return string.Join("|", columns.Select(c => Cell(row, c)));
		}

		private static char Mark(int row, int column)
		{
			return BoardPieces.Mark(Main.Get<cGameBoard>().GetTile(row, column));
		}

		// The objective's count as its label shows it; "done" once the label gives way to the tick.
		private static string Objective(eLevelObjective type)
		{
			// If no cObjectiveText has this type, the objective counts as done.
			cObjectiveText text = Object.FindObjectsOfType<cObjectiveText>().FirstOrDefault(t => t.m_objective == type);
			return text != null ? text.m_Text.text : "done";
		}

		[Fact]
		public void IceUnderMatchedGemsBreaksAndCountsAndIceAMoveMissesStays()
		{
			Level(3);
			// '#' marks ice on 5,0, 5,1 and 5,4.
			Assert.Equal("###", string.Concat(Mark(5, 0), Mark(5, 1), Mark(5, 4)));
			Assert.Equal("3", Objective(eLevelObjective.Ice));
			Move("4 2 down");
			// The match over columns 0 and 1 breaks their ice but misses column 4, so the Ice
			// count drops from 3 to 1.
			Assert.Equal("  ", string.Concat(Mark(5, 0), Mark(5, 1)));
			Assert.Equal('#', Mark(5, 4));
			Assert.Equal("1", Objective(eLevelObjective.Ice));
		}

		[Fact]
		public void CobwebsLoseALayerPerMatchAndCountWhenGone()
		{
			Level(3);
			// The three cobwebs have 1, 2 and 3 layers.
			Assert.Equal("123", string.Concat(Mark(3, 3), Mark(3, 4), Mark(3, 5)));
			Assert.Equal("3", Objective(eLevelObjective.Cobwebs));
			Move("2 5 down");
			// Each web loses one layer (1 to gone, 2 to 1, 3 to 2), and only the cleared one
			// counts: 3 to 2.
			Assert.Equal(" 12", string.Concat(Mark(3, 3), Mark(3, 4), Mark(3, 5)));
			Assert.Equal("2", Objective(eLevelObjective.Cobwebs));
		}

		[Fact]
		public void SandIsUncoveredThenClearedAndTheChestUnderItOpens()
		{
			Level(4);
			// 'C' is a sand-covered chest part and 'S' is sand; after one move they turn lower
			// case, and after two they are gone and the chest opens.
			Assert.Equal("CCS", string.Concat(Mark(5, 0), Mark(5, 1), Mark(5, 2)));
			Assert.Equal("1", Objective(eLevelObjective.TreasureChest));
			Move("4 2 down");
			Assert.Equal("ccs", string.Concat(Mark(5, 0), Mark(5, 1), Mark(5, 2)));
			Assert.Equal("1", Objective(eLevelObjective.TreasureChest));
			Move("4 2 down");
			Assert.Equal("   ", string.Concat(Mark(5, 0), Mark(5, 1), Mark(5, 2)));
			Assert.True(Main.Get<cGameBoard>().GetTreasureChestManager().m_ChestsList[0].m_bOpened);
			Assert.Equal("done", Objective(eLevelObjective.TreasureChest));
		}

		[Fact]
		public void VineBlocksASwapAcrossItAndIsCutByTwoMatchesOverIt()
		{
			Level(4);
			Assert.Equal("VV", string.Concat(Mark(5, 3), Mark(5, 4)));
			// The vine between 5,3 and 5,4 is expected to block a swap between them.
			Assert.False(Main.Get<cPuzzleManager>().VineManager.CanMoveBetweenTiles(Main.Get<cGameBoard>().GetTile(5, 3), Main.Get<cGameBoard>().GetTile(5, 4)));
			Move("4 5 down");
			Assert.Equal("vv", string.Concat(Mark(5, 3), Mark(5, 4)));
			Move("4 5 down");
			Assert.Equal("  ", string.Concat(Mark(5, 3), Mark(5, 4)));
		}

		[Fact]
		public void TeleporterBringsTheEntranceGemOutOfTheExitAndTheSpellSlideTurns()
		{
			Level(5);
			// 'T' at 2,0 is the entrance and 't' at 4,0 the exit; after the move the Y gem from
			// the entrance sits on the exit.
			Assert.Equal("Y T|P t", Cells(2, 0) + "|" + Cells(4, 0));
			Assert.Equal("G ~|O ~|P ~", Cells(2, 3, 4, 5));
			Move("4 2 down");
			Assert.Equal("Y t|P  ", Cells(4, 0) + "|" + Cells(5, 0));
			// The '~' slide shifts its gems by one place: G, O, P becomes P, G, O.
			Assert.Equal("P ~|G ~|O ~", Cells(2, 3, 4, 5));
		}

		[Fact]
		public void MagicMirrorMatchedNextToTurnsFourGemsItsColour()
		{
			Level(6);
			Assert.Equal(". M", Cell(5, 5));
			Assert.Equal(0, TestScene.Count(g => g.m_GemColour == cGem.eGemColour.Yellow));
			Move("3 5 down");
			// Four random picks; a gem picked twice before it is replaced turns once.
			Assert.InRange(TestScene.Count(g => g.m_GemColour == cGem.eGemColour.Yellow), 3, 4);
		}

		[Fact]
		public void IngredientAndBottleFallOntoTheBottomRowAndAreCollected()
		{
			Level(7);
			Assert.Equal("I1 |Bu ", Cells(4, 2, 4));
			Assert.Equal("2|2", Objective(eLevelObjective.Ingredient1) + "|" + Objective(eLevelObjective.BlueGem));
			Move("5 2 left");
			// One move removes both collectables, and each objective drops from 2 to 1.
			Assert.Equal(0, TestScene.Count(g => g.IsAnIngredient() || g.IsAnEmptyBottle()));
			Assert.Equal("1|1", Objective(eLevelObjective.Ingredient1) + "|" + Objective(eLevelObjective.BlueGem));
			Move("3 4 left");
			// The next move is expected to bring a new ingredient onto the board.
			Assert.Equal(1, TestScene.Count(g => g.IsAnIngredient()));
		}

		[Fact]
		public void NaughtyImpClimbsEachMoveIsClearedByAMatchAndRespawns()
		{
			Level(8);
			Assert.Equal("Ri ", Cell(4, 1));
			Move("5 4 right");
			// After one move the imp has climbed from 4,1 to 3,1.
			Assert.Equal("Ri |P  ", Cell(3, 1) + "|" + Cell(4, 1));
			Move("2 3 down");
			Assert.Equal(0, TestScene.Count(g => g.IsANaughtyImp()));
			Move("4 1 right");
			// The next move brings the imp back at its start, 4,1.
			Assert.Equal("Ri ", Cell(4, 1));
		}

		[Fact]
		public void LavaImpIsStunnedByAMatchNextToItAndDisappearsWhenItsTurnsRunOut()
		{
			Level(9);
			Assert.Equal("L  ", Cell(5, 2));
			Move("3 3 down");
			// Mark '1' shows the lava imp stunned after the match next to it.
			Assert.Equal("L1 ", Cell(5, 2));
			Move("4 1 right");
			Assert.Equal(0, TestScene.Count(g => g.IsALavaImp()));
			// The tile the imp left is refilled rather than left empty.
			Assert.NotEqual(". ", Shell.Cell(Main.Get<cGameBoard>().GetTile(5, 2)));
		}

		[Fact]
		public void AnAwakeLavaImpMovesToANeighbouringTileAfterAMove()
		{
			Level(9);
			Move("1 3 left");
			Assert.NotEqual("L  ", Cell(5, 2));
			Assert.Equal(1, TestScene.Count(g => g.IsALavaImp()));
			// The one remaining imp must be on one of 5,2's in-board neighbours: above, left or
			// right.
			Assert.True(Cell(4, 2) == "L  " || Cell(5, 1) == "L  " || Cell(5, 3) == "L  ");
		}

		[Fact]
		public void BossAppearsThrowsARuneStoneLosesHealthToMatchesAndTheLevelIsWon()
		{
			Level(10);
			Assert.NotNull(Object.FindObjectOfType<cBoss>());
			// Two moves take health from 6 to 3 to 0, and a rune stone "Z2" appears at 0,0 after
			// the first.
			Assert.Equal("6", TestScene.Label("BossHealth"));
			Assert.Equal(0, TestScene.Count(g => g.IsARuneStone()));
			Move("4 2 down");
			Assert.Equal("3", TestScene.Label("BossHealth"));
			Assert.Equal("Z2 ", Cell(0, 0));
			Move("2 5 down");
			Assert.Equal("0", TestScene.Label("BossHealth"));
			// 900 frames leave time for the win sequence before the LevelComplete check.
			m_Shell.Frames(900);
			Assert.NotNull(Shell.FindActive("LevelComplete(Clone)"));
		}

		[Fact]
		public void OrbMatchedNextToIsCollectedAndRuneStoneCracks()
		{
			Level(11);
			// 'Q' is an orb at 4,0 and "Z2" a rune stone at 5,3; one match cracks the stone to
			// "Z1" and takes Orbs from 3 to 2.
			Assert.Equal("Q |Z2", Shell.Cell(Main.Get<cGameBoard>().GetTile(4, 0)) + "|" + Shell.Cell(Main.Get<cGameBoard>().GetTile(5, 3)));
			Assert.Equal("3", Objective(eLevelObjective.Orbs));
			Move("4 2 down");
			Assert.Equal("Z1", Shell.Cell(Main.Get<cGameBoard>().GetTile(5, 3)));
			Assert.Equal("2", Objective(eLevelObjective.Orbs));
		}

		[Fact]
		public void ACobwebTileLosesOneLayerPerMatchOnIt()
		{
			Level(3);
			cTile tile = Main.Get<cGameBoard>().GetTile(3, 5);
			// MatchedOn is called directly: layers go from 3 to 2 to 1, and the last call needs 40
			// frames before the web object is gone and Cobwebs reads 2.
			tile.MatchedOn();
			Assert.Equal(cTile.eTileType.TILE_COBWEB_2, tile.m_Type);
			tile.MatchedOn();
			Assert.Equal(cTile.eTileType.TILE_COBWEB_1, tile.m_Type);
			Assert.NotNull(tile.GetComponentInChildren<cCobweb>());
			tile.MatchedOn();
			m_Shell.Frames(40);
			Assert.Equal(cTile.eTileType.TILE_NORMAL, tile.m_Type);
			Assert.Null(tile.GetComponentInChildren<cCobweb>());
			Assert.Equal(2, Main.Get<cLevelObjective>().GetRemainingObjective(eLevelObjective.Cobwebs));
		}

		[Fact]
		public void BossThrowsOnItsTurnsUnlessStunnedAndHitsTakeOneHealthDownToZero()
		{
			Level(10);
			cBoss boss = Object.FindObjectOfType<cBoss>();
			cGemManager gems = Main.Get<cPuzzleManager>().GemManager;
			// The level's start was the boss's first turn: one more, then one every second turn.
			boss.OnMoveFinished();
			// This first turn after the start is expected to throw a blocker, which lands as "Z2"
			// at 0,0 within 40 frames.
			Assert.True(gems.AreAnyBlockersBeingThrown());
			m_Shell.Frames(40);
			Assert.Equal("Z2", Shell.Cell(Main.Get<cGameBoard>().GetTile(0, 0)));
			// Under the stone the column is fed from the side.
			gems.ClearGem(1, 0, cGemManager.eClearGem.Destroy);
			m_Shell.Execute("settle");
			// Tile 1,0, below the stone, must not be left empty after settling.
			Assert.NotEqual(". ", Shell.Cell(Main.Get<cGameBoard>().GetTile(1, 0)));
			boss.OnMoveFinished();
			Assert.False(gems.AreAnyBlockersBeingThrown());
			// The stun threshold is lowered to 2 so that the two hits below stun the boss.
			Main.Get<cLevelObjective>().GetBossSettings().m_ObjectsToStun = 2;
			boss.Hit();
			boss.Hit();
			// Two hits in a turn stun it: that turn passes, and the count starts again.
			boss.OnMoveFinished();
			Assert.False(gems.AreAnyBlockersBeingThrown());
			boss.OnMoveFinished();
			Assert.False(gems.AreAnyBlockersBeingThrown());
			// With the count restarted after the stunned turn, the second turn after it throws
			// again.
			boss.OnMoveFinished();
			Assert.True(gems.AreAnyBlockersBeingThrown());
			// Six hits bring the level's starting health of 6 to 0, which completes the
			// objectives.
			for (int i = 0; i < 6; ++i)
			{
				boss.Hit();
			}
			Assert.Equal(0, boss.GetRemainingHealth());
			Assert.True(Main.Get<cLevelObjective>().HasEverythingBeenCollected());
		}

		[Fact]
		public void EveryStageOfADoubleRuneStoneCountsOnceTowardsTheBossesBlockerLimit()
		{
			Level(10);
			cBoss boss = Object.FindObjectOfType<cBoss>();
			cGemManager gems = Main.Get<cPuzzleManager>().GemManager;
			cBossSettings settings = Main.Get<cLevelObjective>().GetBossSettings();
			// The boss may only throw double rune stones, and at most one blocker may be on the
			// board.
			settings.m_BlockerType = new List<eBossBlockers>() { eBossBlockers.DoubleRuneStone };
			settings.m_MaxBlockers = 1;
			// A double rune stone in a later stage is put on the board before the boss tries to
			// spawn.
			gems.GetGem(cGem.eGemColour.Blue, cGem.eGemTypes.RuneStone_Two_Light_2, true);
			boss.SpawnBlocker();
			// That stone is expected to count as the one blocker allowed, so nothing is thrown.
			Assert.False(gems.AreAnyBlockersBeingThrown());
		}

		[Fact]
		public void AChestOpensOnlyWhenEveryPartIsUncovered()
		{
			Level(4);
			cTreasureChestManager chests = Main.Get<cGameBoard>().GetTreasureChestManager();
			cTreasureChest chest = chests.m_ChestsList[0];
			// The chest spans two tiles; collecting through the first alone must fail and leave
			// the chest closed.
			Assert.Equal(2, chest.m_ChestTiles.Count);
			Assert.False(chests.TryCollectChest(chest.m_ChestTiles[0]));
			Assert.False(chest.m_bOpened);
			// Collecting through the second tile opens the chest and brings the TreasureChest
			// objective to 0.
			Assert.True(chests.TryCollectChest(chest.m_ChestTiles[1]));
			Assert.True(chest.m_bOpened);
			Assert.Equal(0, Main.Get<cLevelObjective>().GetRemainingObjective(eLevelObjective.TreasureChest));
		}

		[Fact]
		public void Level4ExportedAndImportedAgainKeepsItsChests()
		{
			Level(4);
			cGameBoard board = Main.Get<cGameBoard>();
			System.Xml.XmlDocument level = new System.Xml.XmlDocument();
			// The board is written under a new root element and read back from the same document.
			board.LevelExport(level, level.AppendChild(level.CreateElement("root")));
			board.LevelImport(level);
			// Lists every tile's chest setups row by row, then column by column, as "row,column
			// number type orientation"; the two halves of chest 0 must survive the round trip.
			string chests = string.Join("|", Enumerable.Range(0, board.m_Rows).SelectMany(r => Enumerable.Range(0, board.m_Columns).SelectMany(c => board.GetTile(r, c).m_TreasureChestSetup.Select(chest => r + "," + c + " " + chest.m_ChestNumber + " " + chest.m_ChestType + " " + chest.m_ChestOrientation))));
			Assert.Equal("5,0 0 size2x1 HORIZONTAL|5,1 0 size2x1 HORIZONTAL", chests);
		}
	}
}
