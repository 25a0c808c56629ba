/*
 * Plays the core match-three rules through the shell. Level here sets no seed of its own, so tests
 * that need a move search the current board for one. Grid copies the board's first character per
 * cell, FindSwap tries every right and down swap on that copy, Run and Lines test whether a cell
 * ends in a line of three, and Play repeats found swaps. Other tests read labels, the board text
 * and saved progress to check scoring, refused swaps, specials, winning, losing, hints and
 * shuffles.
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
	[Collection("Scene")]
	public class PuzzleTests
	{
		private StringWriter m_Output = new StringWriter();
		private Shell m_Shell;

		private void Level(int level)
		{
			m_Shell = TestScene.Start(m_Output);
			TestScene.Level(m_Shell, level);
		}

		private static char[,] Grid()
		{
			cGameBoard board = Main.Get<cGameBoard>();
			char[,] grid = new char[board.m_Rows, board.m_Columns];
			for (int r = 0; r < board.m_Rows; ++r)
			{
				for (int c = 0; c < board.m_Columns; ++c)
				{
					// Keeps only the first character of each cell: a colour letter (lower case
					// when hinted) or another symbol such as ' ' for a gap.
					grid[r, c] = Shell.Cell(board.GetTile(r, c))[0];
				}
			}
			return grid;
		}

		private static string Row(int row)
		{
			cGameBoard board = Main.Get<cGameBoard>();
			string text = string.Empty;
			for (int c = 0; c < board.m_Columns; ++c)
			{
				// Cells are two characters each, so column c starts at index 2c. For example,
				// Substring(10, 2) is column 5.
				text += Shell.Cell(board.GetTile(row, c));
			}
			return text;
		}

		private static int Run(char[,] g, int r, int c, int dr, int dc)
		{
			int n = 0;
			// Hint case is ignored through ToUpper. The start cell isn't counted, so for a line of
			// three with (r, c) in the middle, each side gives 1.
			char colour = char.ToUpper(g[r, c]);
			for (int i = r + dr, j = c + dc; i >= 0 && j >= 0 && i < g.GetLength(0) && j < g.GetLength(1) && char.ToUpper(g[i, j]) == colour; i += dr, j += dc)
			{
				n++;
			}
			return n;
		}

		private static bool Lines(char[,] g, int r, int c)
		{
			// Counts as a line only for a letter in Shell.COLOURS, when both sides add to 2 or
			// more in the row or the column: three with the cell itself. For example, 1 left and 1
			// right gives 2.
			return Shell.COLOURS.IndexOf(char.ToUpper(g[r, c])) >= 0 && (Run(g, r, c, 0, 1) + Run(g, r, c, 0, -1) >= 2 || Run(g, r, c, 1, 0) + Run(g, r, c, -1, 0) >= 2);
		}

		// A swap (row, column, "right"|"down") that makes a line of the wanted colour, or of another when none.
		private static string FindSwap(bool wanted, char colour)
		{
			char[,] g = Grid();
			string other = null;
			for (int r = 0; r < g.GetLength(0); ++r)
			{
				for (int c = 0; c < g.GetLength(1); ++c)
				{
					for (int d = 0; d < 2; ++d)
					{
						// d 0 pairs (r, c) with (r, c+1) ("right") and d 1 pairs it with (r+1, c)
						// ("down"). Pairs past the last row or column are skipped.
						int r2 = r + d, c2 = c + 1 - d;
						if (r2 >= g.GetLength(0) || c2 >= g.GetLength(1))
						{
							continue;
						}
						char a = g[r, c];
						g[r, c] = g[r2, c2];
						g[r2, c2] = a;
						bool hit = Lines(g, r, c) || Lines(g, r2, c2);
						bool isColour = (Lines(g, r, c) && char.ToUpper(g[r, c]) == colour) || (Lines(g, r2, c2) && char.ToUpper(g[r2, c2]) == colour);
						// The swap is undone at once, so the copy stays equal to the board for the
						// next try.
						g[r2, c2] = g[r, c];
						g[r, c] = a;
						string swap = r + " " + c + (d == 0 ? " right" : " down");
						// Returns the first swap whose line matches the wanted colour test. When
						// wanted is false, that is the first line of any other colour.
						if (hit && isColour == wanted)
						{
							return swap;
						}
						// Keeps the first line-making swap that failed the colour test as the
						// fallback. The method returns null only when no swap makes any line.
						other = hit ? other ?? swap : other;
					}
				}
			}
			return other;
		}

		private void Play(int moves, bool wanted, char colour)
		{
			// Stops early on a win or when the Moves label reads 0. The 200 frames give the end
			// popup time to appear.
			for (int i = 0; i < moves && Shell.FindActive("LevelComplete(Clone)") == null && TestScene.Label("Moves") != "0"; ++i)
			{
				m_Shell.Execute("swipe " + FindSwap(wanted, colour));
				m_Shell.Execute("settle");
			}
			m_Shell.Execute("frames 200");
		}

		[Fact]
		public void StartingALevelImportsItsBoardMovesObjectivesAndColours()
		{
			Level(2);
			Assert.Equal("Level 2", TestScene.Label("Level"));
			Assert.Equal("8", TestScene.Label("Moves"));
			Assert.Equal("25", Object.FindObjectOfType<cObjectiveText>().m_Text.text);
			Assert.Equal(7, Grid().GetLength(0));
			// The blanks at both ends of row 6 are gaps in the layout.
			Assert.Equal("  ", Row(6).Substring(0, 2));
			Assert.Equal("  ", Row(6).Substring(10, 2));
			char[,] g = Grid();
			for (int r = 0; r < 7; ++r)
			{
				for (int c = 0; c < 6; ++c)
				{
					Assert.Contains(g[r, c], "BGOPR ");
					// Each cell in columns 0 to 5 must be one of the five colours or a gap, and
					// none may already sit in a line.
					Assert.False(g[r, c] != ' ' && Lines(g, r, c), "a ready-made match at " + r + "," + c);
				}
			}
		}

		[Fact]
		public void ASwipeThatMatchesClearsRefillsScoresAndCostsAMove()
		{
			Level(1);
			string before = TestScene.Board();
			m_Shell.Execute("swipe 2 4 down");
			m_Shell.Execute("settle");
			// One matching swipe takes Moves from 20 to 19 and scores 450. The refill leaves no
			// empty '.' cell.
			Assert.Equal("19", TestScene.Label("Moves"));
			Assert.Equal("450", TestScene.Label("Score"));
			Assert.NotEqual(before, TestScene.Board());
			Assert.DoesNotContain('.', TestScene.Board());
		}

		[Fact]
		public void TwoTapsOnNeighboursSwapThem()
		{
			Level(1);
			m_Shell.Execute("tap 2 4");
			Assert.Equal(eGemStates.Pressed, Main.Get<cGameBoard>().GetTile(2, 4).GetGem().m_State);
			m_Shell.Execute("tap 3 4");
			m_Shell.Execute("settle");
			Assert.Equal("19", TestScene.Label("Moves"));
		}

		[Fact]
		public void ASwapThatMakesNoMatchIsRefusedAndChangesNothing()
		{
			Level(1);
			string before = TestScene.Board();
			m_Shell.Execute("swipe 0 0 right");
			m_Shell.Execute("settle");
			// A refused swap keeps the board, the moves and the score at their start values.
			Assert.Equal(before, TestScene.Board());
			Assert.Equal("20", TestScene.Label("Moves"));
			Assert.Equal("0", TestScene.Label("Score"));
		}

		[Fact]
		public void MatchShapesMakeTheirSpecials()
		{
			// Levels 90 to 93 pair each swipe, by index, with the special its match shape must
			// leave on the board.
			string[] swaps = { "1 1 up", "2 1 left", "1 2 up", "3 0 up" };
			string[] specials = { "B-", "B|", "@ ", "B*" };
			for (int i = 0; i < swaps.Length; ++i)
			{
				Level(90 + i);
				m_Shell.Execute("swipe " + swaps[i]);
				m_Shell.Execute("settle");
				Assert.Contains(specials[i], TestScene.Board());
			}
		}

		[Fact]
		public void AMatchedRowClearClearsItsWholeRow()
		{
			Level(94);
			m_Shell.Execute("swipe 1 1 down");
			m_Shell.Execute("settle");
			Assert.DoesNotContain("B-", TestScene.Board());
			// Firing the row clear removes it and leaves at least five empty cells right after
			// settling. Moves then reads 9.
			Assert.True(TestScene.Board().Count(ch => ch == '.') >= 5);
			Assert.Equal("9", TestScene.Label("Moves"));
		}

		[Fact]
		public void MeetingTheObjectivesWinsTheLevelWithStarsThatAreSaved()
		{
			Level(1);
			// Up to 20 swaps, making blue lines where one exists, must win level 1, save its stars
			// and its high level, and show the same stars on screen.
			Play(20, true, 'B');
			Assert.NotNull(Shell.FindActive("LevelComplete(Clone)"));
			Assert.Equal(cLevelObjective.ObjectiveState.ObjectiveFullfiled, Main.Get<cLevelObjective>().GetState());
			int stars = Main.Get<cBackupManager>().RestoreStars(1);
			Assert.True(stars > 0);
			Assert.Equal(stars, Object.FindObjectOfType<cStarContainer>().m_CurrentStarsCount);
			Assert.Equal(1, Main.Get<cBackupManager>().RestoreHighLevel());
		}

		[Fact]
		public void TheWinsBonusFiresEachSpecialItMakesOfTheMovesLeft()
		{
			// level 87 is won with 2 moves left: the bonus turns them into specials, then fires them one by one
			Level(87);
			m_Shell.Execute("swipe 0 2 right");
			cMatchManager matches = Main.Get<cPuzzleManager>().MatchManager;
			List<cGem> specials = null;
			// Steps one frame at a time until cClearSpecials appears, records the active
			// non-standard gems then, and goes on until it is gone. The loop is bounded at 600
			// frames.
			for (int i = 0; i < 600 && (specials == null || Object.FindObjectOfType<cClearSpecials>() != null); ++i)
			{
				m_Shell.Execute("frames 1");
				if (specials == null && Object.FindObjectOfType<cClearSpecials>() != null)
				{
					specials = Object.FindObjectsOfType<cGem>().Where(g => g.gameObject.activeSelf && g.m_Type != cGem.eGemTypes.Standard).ToList();
				}
			}
			Assert.Equal(2, specials.Count);
			// Each recorded special must by then be inactive, back to standard, or in a match.
			Assert.All(specials, g => Assert.True(!g.gameObject.activeSelf || g.m_Type == cGem.eGemTypes.Standard || matches.IsGemInAnyMatch(g)));
		}

		[Fact]
		public void RunningOutOfMovesLosesTheLevelAndRetryStartsItAgain()
		{
			Level(2);
			// Avoiding red lines where it can, eight moves run out and the level is lost with no
			// stars saved. Retry restores 8 moves and the count of 25.
			Play(8, false, 'R');
			Assert.NotNull(Shell.FindActive("OutOfMoves(Clone)"));
			Assert.Equal(0, Main.Get<cBackupManager>().RestoreStars(2));
			m_Shell.Execute("press RetryButton");
			m_Shell.Execute("settle");
			Assert.Null(Shell.FindActive("OutOfMoves(Clone)"));
			Assert.Equal("8", TestScene.Label("Moves"));
			Assert.Equal("25", Object.FindObjectOfType<cObjectiveText>().m_Text.text);
		}

		[Fact]
		public void AHintShowsAPossibleMatchUnlessSuggestedMovesAreOff()
		{
			Level(1);
			m_Shell.Execute("frames 45");
			string hinted = new string(TestScene.Board().Where(char.IsLower).ToArray());
			// After 45 idle frames the hint shows as lower-case letters: at least three, all the
			// same letter.
			Assert.True(hinted.Length >= 3);
			Assert.Single(hinted.Distinct());

			// With the preference off and a fresh shell loading level 1, no letter turns lower
			// case.
			PlayerPrefs.SetInt("SuggestedMovesEnabled", 0);
			m_Shell = new Shell(m_Output);
			m_Shell.Execute("level 1");
			m_Shell.Execute("frames 45");
			Assert.DoesNotContain(TestScene.Board(), char.IsLower);
		}

		[Fact]
		public void ABoardWithNoPossibleMoveIsShuffled()
		{
			Level(95);
			string before = TestScene.Board();
			// A null result means no swap on level 95 makes any line. Settle shuffles the board,
			// changing it but keeping the same sorted letters.
			Assert.Null(FindSwap(true, 'B'));
			m_Shell.Execute("settle");
			Assert.NotEqual(before, TestScene.Board());
			Assert.Equal(before.Where(char.IsLetter).OrderBy(ch => ch), TestScene.Board().Where(char.IsLetter).OrderBy(ch => ch));
		}
	}
}
