/*
 * Drives in-game boosters, coins and the out-of-moves lifeline through a Shell of text commands
 * (press, tap, swipe, settle, show, level), checking labels parsed from the shell's output
 * alongside manager state from Main.Get. Bought collects coins, buys a three-booster pack and
 * opens level 1; Used then fires one booster on a cell and compares the result with counts taken
 * from the board beforehand. OutOfMoves plays level 2 dry with Move, which picks a matching swap
 * by simulating it through Lines, Colour and Gem. Show reads the newest labelled line, so it must
 * run after the commands it checks.
 */
using System;
using System.IO;
using System.Linq;
using ElneRex;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xUnit runs the classes of one collection one at a time, which these tests need because they
	/// work through static lookups such as Main.Get and Shell.FindActive.
	/// </summary>
	[Collection("Scene")]
	public class BoosterTests
	{
		// Level 1 (collect 10 blue):
		//    0  1  2  3  4  5
		// 0  G  P  G  B  O  P
		// 1  G  O  O  G  B  P
		// 2  B  B  P  P  O  G
		// 3  P  G  O  O  P  B
		// 4  O  B  P  B  G  B
		// 5  O  P  O  G  G  O
		[Fact]
		public void CoinsAreAwardedAndABoosterPackIsBoughtWithThem()
		{
			StringWriter output = new StringWriter();
			Shell shell = TestScene.Start(output);
			// Coins start at 20 and CollectCoins adds 100; the row-clear pack then costs 40, so
			// 120 falls to 80.
			Assert.Equal(20, Show(shell, output, "Map(Clone)/Coins"));
			shell.Execute("press CollectCoins");
			Assert.Equal(120, Show(shell, output, "Map(Clone)/Coins"));
			shell.Execute("press ChooseRowClear");
			GameObject icon = Shell.FindActive("BoostIcon");
			Assert.Equal("ToggleInGameClearRow", icon.GetComponent<Image>().sprite.name);
			Assert.Equal(new Vector2(103f, 100f), icon.GetComponent<RectTransform>().sizeDelta);
			shell.Execute("press BuyButton");
			Assert.Equal(80, Show(shell, output, "Map(Clone)/Coins"));
			Assert.Equal("screens: Map", TestScene.Screens(shell, output));
			shell.Execute("level 1");
			// One pack holds three of the chosen booster and none of the others.
			Assert.Equal(3, Show(shell, output, "RowClear/Count"));
			Assert.Equal(0, Show(shell, output, "ColumnClear/Count"));
		}

		[Fact]
		public void RowClearClearsTheTappedGemsRowWithoutAMove()
		{
			// Row 4 of the layout above holds blues at columns 1, 3 and 5, so Used's check that
			// the cleared cells contain a blue holds.
			Used(eBoosterType.ToggleInGameClearRow, "RowClear", 4, 0, (r, c) => r == 4);
		}

		[Fact]
		public void ColumnClearClearsTheTappedGemsColumn()
		{
			Used(eBoosterType.ToggleInGameClearColumn, "ColumnClear", 5, 5, (r, c) => c == 5);
		}

		[Fact]
		public void PieceClearClearsTheOneGem()
		{
			Used(eBoosterType.ToggleInGameClearPiece, "PieceClear", 4, 3, (r, c) => r == 4 && c == 3);
		}

		[Fact]
		public void ColourClearClearsEveryGemOfTheTappedColour()
		{
			Used(eBoosterType.ToggleInGameClearColour, "ColourClear", 2, 0, (r, c) => true);
		}

		[Fact]
		public void ADeselectedBoosterIsNotUsedAndKeepsItsCount()
		{
			StringWriter output = new StringWriter();
			Shell shell = Bought(output, "RowClear");
			shell.Execute("press RowClearButton");
			Assert.True(Main.Get<cBoosterManager>().IsBoosterSelected());
			shell.Execute("press DeselectButton");
			Assert.False(Main.Get<cBoosterManager>().IsBoosterSelected());
			string board = TestScene.Board().ToUpper();
			shell.Execute("tap 4 0");
			shell.Execute("settle");
			Assert.Equal(board, TestScene.Board().ToUpper());
			Assert.Equal(3, Show(shell, output, "RowClear/Count"));
			Assert.Equal(0, Show(shell, output, "Puzzle(Clone)/Score"));
		}

		[Fact]
		public void ABoosterNoneOfWhichIsOwnedCannotBeSelected()
		{
			Shell shell = TestScene.Start(new StringWriter());
			shell.Execute("level 1");
			shell.Execute("press ColumnClearButton");
			Assert.False(Main.Get<cBoosterManager>().IsBoosterSelected());
		}

		[Fact]
		public void BuyingWithTooFewCoinsIsRefusedAndTakesNothing()
		{
			StringWriter output = new StringWriter();
			Shell shell = TestScene.Start(output);
			shell.Execute("press ChooseRowClear");
			shell.Execute("press BuyButton");
			// 20 coins are below the 40 the pack costs, so nothing is taken and the NotEnoughCoins
			// popup opens over BuyBooster.
			Assert.Equal(20, Show(shell, output, "Map(Clone)/Coins"));
			Assert.Equal("screens: Map BuyBooster NotEnoughCoins", TestScene.Screens(shell, output));
			Assert.True(Main.Get<cCurrencyManager>().m_OutOfMoney);
			shell.Execute("press OkButton");
			Assert.False(Main.Get<cCurrencyManager>().m_OutOfMoney);
			shell.Execute("level 1");
			Assert.Equal(0, Show(shell, output, "RowClear/Count"));
		}

		[Fact]
		public void TheLifelineBoughtWithCoinsAddsMovesAndPlayGoesOn()
		{
			StringWriter output = new StringWriter();
			Shell shell = OutOfMoves(output);
			Assert.Equal("screens: Puzzle OutOfMoves", TestScene.Screens(shell, output));
			shell.Execute("press BuyLifeline");
			shell.Execute("settle");
			Assert.Equal(Host.BoosterScene.LIFELINE_MOVES, Show(shell, output, "Puzzle(Clone)/Moves"));
			// The first lifeline takes 6 of the starting 20 coins.
			Assert.Equal(20 - 6, Show(shell, output, "Puzzle(Clone)/Coins"));
			Assert.Equal("screens: Puzzle", TestScene.Screens(shell, output));
			Move(shell);
			Assert.Equal(Host.BoosterScene.LIFELINE_MOVES - 1, Show(shell, output, "Puzzle(Clone)/Moves"));
		}

		[Fact]
		public void TheFirstLifelineIsTheDiscountAndTheNextOneCostsMore()
		{
			StringWriter output = new StringWriter();
			Shell shell = OutOfMoves(output);
			shell.Execute("press BuyLifeline");
			shell.Execute("settle");
			for (int i = 0; i < Host.BoosterScene.LIFELINE_MOVES; ++i)
			{
				Move(shell);
			}
			WaitForLifeline(shell);
			Assert.Equal("Offer2", Shell.FindActive("BuyLifeline").transform.parent.name);
			shell.Execute("press BuyLifeline");
			shell.Execute("settle");
			// The second lifeline costs 9, leaving 20 - 6 - 9 = 5 coins.
			Assert.Equal(20 - 6 - 9, Show(shell, output, "Puzzle(Clone)/Coins"));
		}

		[Fact]
		public void DecliningTheLifelineEndsTheLevelLost()
		{
			StringWriter output = new StringWriter();
			Shell shell = OutOfMoves(output);
			Soomla.Levelup.Level level = Soomla.Levelup.Level.Get("00002");
			int played = level.TimesPlayed;
			shell.Execute("press DeclineButton");
			shell.Execute("show");
			// Lines joins every context and screens line printed so far, so only its last two
			// entries describe the state after the decline.
			string[] lines = TestScene.Lines(output, "context", "screens").Split('|');
			// back on the map, where level 3's area-unlocked popup shows after level 2 was played
			Assert.Equal("context: Map|screens: Map AreaUnlocked", lines[lines.Length - 2] + "|" + lines[lines.Length - 1]);
			Assert.Equal(played + 1, level.TimesPlayed);
			Assert.Equal(0, level.TimesCompleted);
			Assert.Equal(1, Main.Get<cBackupManager>().RestoreHighLevel());
			Assert.Equal(20, Show(shell, output, "Map(Clone)/Coins"));
		}

		// Buys the booster, starts level 1, fires it on the gem at (row, column) and checks what it counted.
		private static void Used(eBoosterType type, string name, int row, int column, Func<int, int, bool> cells)
		{
			StringWriter output = new StringWriter();
			Shell shell = Bought(output, name);
			cGem.eGemColour tapped = Gem(row, column).m_GemColour;
			bool colour = type == eBoosterType.ToggleInGameClearColour;
			int blue = 0;
			int gems = 0;
			int blueOnBoard = 0;
			cGameBoard board = Main.Get<cGameBoard>();
			// Before firing, counts the gems the booster should clear, the blues among them and
			// all blues on the board; blank tiles and empty cells are skipped through Gem's null.
			for (int r = 0; r < board.m_Rows; ++r)
			{
				for (int c = 0; c < board.m_Columns; ++c)
				{
					blueOnBoard += Gem(r, c) != null && Gem(r, c).m_GemColour == cGem.eGemColour.Blue ? 1 : 0;
					if (cells(r, c) && Gem(r, c) != null && (!colour || Gem(r, c).m_GemColour == tapped))
					{
						gems++;
						blue += Gem(r, c).m_GemColour == cGem.eGemColour.Blue ? 1 : 0;
					}
				}
			}
			Assert.True(blue > 0);
			shell.Execute("press " + name + "Button");
			shell.Execute("tap " + row + " " + column);
			shell.Execute("settle");
			Assert.Equal(2, Show(shell, output, name + "/Count"));
			Assert.Equal(20, Show(shell, output, "Puzzle(Clone)/Moves"));
			// Each cleared gem scores at least 50 and cascades after settling can only add, hence
			// the lower bound. Example: a row of six gems needs a score of 300 or more.
			Assert.True(Show(shell, output, "Puzzle(Clone)/Score") >= gems * 50);
			int objective = Show(shell, output, "objective BlueGem");
			// The blue objective starts at 10 and drops by at least the blues cleared; cascades
			// may drop it further, hence the <=. With row 4's three blues it must read 7 or less.
			Assert.True(objective <= 10 - blue);
			// Except for the colour clear, some blue must survive, so the objective stays above 10
			// minus all blues on the board.
			Assert.True(colour || objective > 10 - blueOnBoard);
			Assert.False(Main.Get<cBoosterManager>().IsBoosterSelected());
		}

		private static Shell Bought(StringWriter output, string name)
		{
			Shell shell = TestScene.Start(output);
			shell.Execute("press CollectCoins");
			shell.Execute("press Choose" + name);
			shell.Execute("press BuyButton");
			shell.Execute("level 1");
			Assert.Equal(3, Show(shell, output, name + "/Count"));
			return shell;
		}

		// Level 2 played until its 8 moves are gone and the lifeline is offered.
		private static Shell OutOfMoves(StringWriter output)
		{
			Shell shell = TestScene.Start(output);
			TestScene.Level(shell, 2);
			for (int i = 0; i < 8; ++i)
			{
				Move(shell);
			}
			WaitForLifeline(shell);
			shell.Execute("show");
			Assert.Equal(0, Show(shell, output, "Puzzle(Clone)/Moves"));
			return shell;
		}

		private static void WaitForLifeline(Shell shell)
		{
			// Steps one frame at a time, up to 300 frames, until the lifeline offer's button is
			// active, then fails if it never appeared.
			for (int i = 0; i < 300 && Shell.FindActive("BuyLifeline") == null; ++i)
			{
				shell.Frames(1);
			}
			Assert.NotNull(Shell.FindActive("BuyLifeline"));
		}

		// Makes the first swap that lines up three of a colour.
		private static void Move(Shell shell)
		{
			cGameBoard board = Main.Get<cGameBoard>();
			for (int r = 0; r < board.m_Rows; ++r)
			{
				for (int c = 0; c < board.m_Columns; ++c)
				{
					if (Lines(r, c, r, c + 1) || Lines(r, c, r + 1, c))
					{
						// Swipes right when that swap lines up, otherwise down; an off-board right
						// neighbour makes Lines return false, so the last column always swipes
						// down.
						shell.Execute("swipe " + r + " " + c + (Gem(r, c + 1) != null && Lines(r, c, r, c + 1) ? " right" : " down"));
						shell.Execute("settle");
						return;
					}
				}
			}
			Assert.Fail("no move");
		}

		private static bool Lines(int r1, int c1, int r2, int c2)
		{
			if (Colour(r1, c1) < 0 || Colour(r2, c2) < 0)
			{
				return false;
			}
			Func<int, int, int> at = (r, c) => r == r1 && c == c1 ? Colour(r2, c2) : r == r2 && c == c2 ? Colour(r1, c1) : Colour(r, c);
			int[][] cells = { new[] { r1, c1 }, new[] { r2, c2 } };
			foreach (int[] p in cells)
			{
				int colour = at(p[0], p[1]);
				int[][] directions = { new[] { 0, 1 }, new[] { 1, 0 } };
				foreach (int[] d in directions)
				{
					int run = 1;
					// Counts the run through the cell in both directions of the row or column; -1
					// never equals a real colour, so runs stop at the board's edge or at
					// unmatchable cells. Example: swapping a G into the middle of G ? G gives a
					// run of 3.
					for (int k = 1; at(p[0] + d[0] * k, p[1] + d[1] * k) == colour; ++k) run++;
					for (int k = 1; at(p[0] - d[0] * k, p[1] - d[1] * k) == colour; ++k) run++;
					if (run >= 3)
					{
						return true;
					}
				}
			}
			return false;
		}

		private static int Colour(int row, int column)
		{
			cGem gem = Gem(row, column);
			// Returns -1 for an empty cell, a colour at or past Any and a ClearAllOfColour gem, so
			// none of these start or extend a run in Lines.
			return gem == null || gem.m_GemColour >= cGem.eGemColour.Any || gem.m_Type == cGem.eGemTypes.ClearAllOfColour ? -1 : (int)gem.m_GemColour;
		}

		private static cGem Gem(int row, int column)
		{
			cGameBoard board = Main.Get<cGameBoard>();
			if (row < 0 || column < 0 || row >= board.m_Rows || column >= board.m_Columns)
			{
				return null;
			}
			cTile tile = board.GetTile(row, column);
			return tile != null && !tile.IsABlankTile() ? tile.GetGem() : null;
		}

		// Runs show and reads the number on the label line that starts with the prefix.
		private static int Show(Shell shell, StringWriter output, string prefix)
		{
			shell.Execute("show");
			// Output accumulates across commands, so Last takes the newest line with the label; it
			// throws if the label was never shown.
			string line = output.ToString().Split('\n').Select(l => l.Trim()).Last(l => l.StartsWith(prefix + ": "));
			return int.Parse(line.Substring(prefix.Length + 2).Replace(",", ""));
		}
	}
}
