using System.Collections.Generic;
using System.IO;
using ElneRex;
using Host;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Joins the serial Scene collection because these tests drive the same static scene as the
	/// others.
	/// </summary>
	[Collection("Scene")]
	public class TutorialTests
	{
		// Level 1 (collect 10 blue); its tutorial highlights the orange gem at 2,4, the purple under it and the two orange at 3,2 3,3:
		//    0  1  2  3  4  5
		// 0  G  P  G  B  O  P
		// 1  G  O  O  G  B  P
		// 2  B  B  P  P  O  G
		// 3  P  G  O  O  P  B
		private static string Highlighted()
		{
			List<string> gems = new List<string>();
			cGameBoard board = Main.Get<cGameBoard>();
			for (int r = 0; r < board.m_Rows; ++r)
			{
				for (int c = 0; c < board.m_Columns; ++c)
				{
					cGem gem = board.GetTile(r, c).GetGem();
					// Only gems in the Show state count; the list comes out in row-major order.
					if (gem != null && gem.m_TutorialHighlight == cBaseManager.VisibilityState.Show)
					{
						gems.Add(r + "," + c);
					}
				}
			}
			return string.Join(" ", gems);
		}

		private static int Active()
		{
			cTutorialManager tutorials = Main.Get<cTutorialManager>();
			// 0 means no tutorial is active.
			return tutorials.IsAnyTutorialActive() ? tutorials.m_ActiveTutorial.m_TutorialID : 0;
		}

		[Fact]
		public void Level1TutorialRunsOnceAndLetsOnlyTheHighlightedGemsSwap()
		{
			Shell shell = TestScene.StartFirstTime(new StringWriter());
			// The console is caught from the first entry so the FTUE start line can be counted
			// over both plays.
			string log = TestScene.Console(shell, "level 1");
			Assert.Equal(TutorialScene.LEVEL_1, Active());
			Assert.NotNull(Shell.FindActive("LockControllers"));
			Assert.NotNull(Shell.FindActive("HelpingHand"));
			Assert.Equal("Swap the orange gem down to line up three of a kind!", TestScene.Label("Description"));
			// 3,4 is the purple under the orange at 2,4.
			Assert.Equal("2,4 3,2 3,3 3,4", Highlighted());

			// A swap away from the highlighted gems meets the overlay: nothing moves.
			string board = TestScene.Board();
			// 0,0 is outside the highlight: the board and the move count (20) must stay as they
			// were.
			shell.Execute("swipe 0 0 right");
			shell.Execute("settle");
			Assert.Equal(board, TestScene.Board());
			Assert.Equal("20", TestScene.Label("Moves"));
			Assert.Equal(TutorialScene.LEVEL_1, Active());

			// The taught swap matches; the overlay and hand go, the popup says well done, its OK ends the tutorial.
			shell.Execute("swipe 2 4 down");
			shell.Execute("settle");
			Assert.Equal("19", TestScene.Label("Moves"));
			Assert.Equal("", Highlighted());
			Assert.Null(Shell.FindActive("LockControllers"));
			Assert.Null(Shell.FindActive("HelpingHand"));
			Assert.Equal("Well done! Collect 10 blue gems to win the level.", TestScene.Label("TutorialPopup(Clone)"));
			// The tutorial is saved as done only after OK is pressed, not when the swap matches.
			Assert.False(Main.Get<cBackupManager>().RestoreTutorial(TutorialScene.LEVEL_1));
			shell.Execute("press TutorialOkButton");
			Assert.Equal(0, Active());
			Assert.Null(Shell.FindActive("DescriptionFrame"));
			Assert.True(Main.Get<cBackupManager>().RestoreTutorial(TutorialScene.LEVEL_1));

			// Played again: no tutorial, any swap goes, and the FTUE stage was logged the first time only.
			log += TestScene.Console(shell, "press MapButton", "level 1");
			Assert.Equal(0, Active());
			Assert.Null(Shell.FindActive("LockControllers"));
			shell.Execute("swipe 2 4 down");
			shell.Execute("settle");
			Assert.Equal("19", TestScene.Label("Moves"));
			// Single: across both plays, exactly one start line may appear.
			Assert.Single(log.Split('\n'), l => l.Trim() == "Analytics: FTUE Stage=lvl1 - start");
		}

		[Fact]
		public void LeavingTheLevelMidTutorialShowsNoTutorialPopup()
		{
			Shell shell = TestScene.StartFirstTime(new StringWriter());
			shell.Execute("level 1");
			Assert.Equal(TutorialScene.LEVEL_1, Active());
			shell.Execute("press MapButton");
			shell.Execute("level 1");
			shell.Execute("press HomeButton");
			Assert.Equal(0, Active());
			Assert.Null(Shell.FindActive("TutorialPopup(Clone)"));
		}

		[Fact]
		public void TheBroomsTutorialShowsOnItsFirstPressAndEndsOnATap()
		{
			Shell shell = TestScene.StartFirstTime(new StringWriter());
			// Level 1's tutorial is marked done so that it doesn't run; the Active() check that
			// follows confirms it.
			Main.Get<cBackupManager>().BackupTutorial(TutorialScene.LEVEL_1);
			shell.Execute("level 1");
			Assert.Equal(0, Active());
			shell.Execute("press RowClearButton");
			Assert.Equal(TutorialScene.ROW_CLEAR, Active());
			Assert.Equal("Tap a gem: the broom sweeps its whole row.", TestScene.Label("Description"));
			Assert.NotNull(Shell.FindActive("HelpingHand"));
			shell.Execute("tap 4 0");
			Assert.Equal(0, Active());
			Assert.True(Main.Get<cBackupManager>().RestoreTutorial(TutorialScene.ROW_CLEAR));
			// The brooms tutorial is now saved, so a second press starts none.
			shell.Execute("press RowClearButton");
			Assert.Equal(0, Active());
		}

		[Fact]
		public void PetSpecialsAreHeldBackWhileTheTutorialRunsAndReleasedAtItsEnd()
		{
			Shell shell = TestScene.StartFirstTime(new StringWriter());
			// The equipped pet (pet_01, given at the start) with a perk that puts two specials on the board at the start of a level.
			cBooster perk = Main.Get<cPetManager>().m_PetList[0].GetComponent<cBoosterContainer>().m_Events[0];
			perk.m_Type = eBoosterType.PetSpecialsOnBoard;
			// With m_Index 2 the perk should place two specials, the count checked once the
			// tutorial ends.
			perk.m_Index = 2;
			Assert.Equal(0, Main.Get<cPetManager>().GetActivePetIndex());

			shell.Execute("level 1");
			// While the tutorial runs, every gem is still standard.
			Assert.Equal(0, TestScene.Count(g => g.m_Type != cGem.eGemTypes.Standard));
			shell.Execute("swipe 2 4 down");
			shell.Execute("settle");
			shell.Execute("press TutorialOkButton");
			shell.Execute("settle");
			Assert.Equal(2, TestScene.Count(g => g.m_Type != cGem.eGemTypes.Standard));
		}
	}
}
