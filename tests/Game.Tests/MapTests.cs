/*
 * Exercises the world map, saved progress, lives and debug buttons through the host Shell. xUnit
 * builds a new instance per test, so the constructor gives each test its own output and a freshly
 * started scene. Tests that need saved state write it through cBackupManager and then Restart, so
 * the map is rebuilt from it; the helpers read a level's node for its lock (button interactable),
 * its stars and whether the avatar stands on it.
 */
using System;
using System.IO;
using System.Linq;
using ElneRex;
using ElneRex.Store;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The map, saved progress, lives and the debug tools, played through the host.
	[Collection("Scene")]
	public class MapTests
	{
		private readonly StringWriter m_Output = new StringWriter();
		private Shell m_Shell;

		public MapTests()
		{
			m_Shell = TestScene.Start(m_Output);
		}

		private static cMapNode Node(int level)
		{
			// First throws if no node has the level number.
			return UnityEngine.Object.FindObjectsOfType<cMapNode>().First(n => n.m_LevelNum == level);
		}

		private static bool Open(int level)
		{
			return Node(level).m_EasyButtonContainer.IsInteractable();
		}

		private static int Stars(int level)
		{
			return Node(level).m_StarContainer.m_CurrentStarsCount;
		}

		private static bool AvatarAt(int level)
		{
			cPlayerPosition avatar = UnityEngine.Object.FindObjectOfType<cPlayerPosition>();
			// The avatar counts as at a node when within 0.01 units of the node's button.
			return Vector3.Distance(avatar.transform.position, Node(level).m_EasyButtonContainer.transform.position) < 0.01f;
		}

		private static int Context()
		{
			return Main.Get<cContextManager>().GetContext();
		}

		[Fact]
		public void LocksAndStarsComeFromTheSavedProgressAndALockedNodeDoesNothing()
		{
			Main.Get<cBackupManager>().BackupStars(1, 2);
			Main.Get<cBackupManager>().BackupHighLevel(1);
			m_Shell = TestScene.Restart(m_Output);
			// With high level 1, levels 1 and 2 are open, 3 stays locked and the avatar waits on
			// 2.
			Assert.True(Open(1) && Open(2));
			Assert.False(Open(3));
			Assert.Equal(2, Stars(1));
			Assert.Equal(0, Stars(2));
			Assert.True(AvatarAt(2));
			// Asking for a locked level leaves the context on the map.
			m_Shell.Execute("level 3");
			Assert.Equal(Scene.MAP, Context());
			m_Shell.Execute("level 2");
			Assert.Equal(Scene.PUZZLE, Context());
			Assert.Equal("Level 2", TestScene.Label("Level"));
		}

		[Fact]
		public void AWinShowsItsStarsOnItsNodeOpensTheNextAndTheAvatarWalksThere()
		{
			TestScene.Level(m_Shell, 89);
			m_Shell.Execute("swipe 0 1 down");
			m_Shell.Execute("settle");
			// 200 frames give the win time to show the LevelComplete popup.
			m_Shell.Execute("frames 200");
			Assert.NotNull(Shell.FindActive("LevelComplete(Clone)"));
			Assert.Equal(89, Main.Get<cBackupManager>().GetLastLevelPlayed());
			m_Shell.Execute("press MapButton");
			m_Shell.Execute("frames 30");
			Assert.Equal(Scene.MAP, Context());
			Assert.Equal(2, Stars(89));
			Assert.True(AvatarAt(90));
			Assert.True(Open(90));
			Assert.False(Open(91));
		}

		[Fact]
		public void ALockedNodeOpensOnlyOnceTheAvatarHasReachedIt()
		{
			Main.Get<cBackupManager>().BackupHighLevel(1);
			// After this refresh node 2 stays locked with the avatar on 1; RefreshMapNodes then
			// moves the avatar and opens it.
			Main.Get<cMapManager>().RefreshLevelLock(false, false);
			Assert.False(Open(2));
			Assert.True(AvatarAt(1));
			m_Shell.Execute("press RefreshMapNodes");
			Assert.True(Open(2));
			Assert.True(AvatarAt(2));
		}

		[Fact]
		public void ASpentLifeComesBackAfterTheSpanAndTheLivesLabelSaysSo()
		{
			// a span of a minute, so that the checks do not race the clock; it and the next span then pass as the timer's start moves back by them
			cCurrencyManager.CurrencyData lives = Main.Get<cCurrencyManager>().m_CurrencyData[MapScene.LIVES];
			lives.m_TimerSpan = 60;
			m_Shell.Execute("level 1");
			m_Shell.Execute("press MapButton");
			// Playing level 1 spends one of the five lives.
			Assert.Equal("4", TestScene.Label("Lives"));
			// With a 60-second span the timer reads between 00:00 and 01:59.
			Assert.Matches("^0[01]:[0-9]{2}$", TestScene.Label("LivesTimer"));
			int increased = 0;
			UnityEngine.Object.FindObjectOfType<cLivesIncreasedEvent>().RegisterListener(delegate { increased++; });
			lives.m_TimerSecs -= lives.m_TimerSpan + MapScene.LIVES_SPAN + 1;
			m_Shell.Execute("frames 30");
			Assert.Equal("5", TestScene.Label("Lives"));
			Assert.Equal("Full", TestScene.Label("LivesTimer"));
			// Only one life was missing, so the cap is reached after one increase and the event
			// fires once.
			Assert.Equal(1, increased);
		}

		[Fact]
		public void ResettingTheLivesValueFillsThemAgain()
		{
			m_Shell.Execute("level 1");
			m_Shell.Execute("press MapButton");
			Assert.Equal("4", TestScene.Label("Lives"));
			m_Shell.Execute("press RefillLives");
			m_Shell.Execute("frames 20");
			Assert.Equal("5", TestScene.Label("Lives"));
		}

		[Fact]
		public void LivesRefillWhileAwayOnlyUpToTheCapThenTheTimerFreezes()
		{
			long now = Main.Get<cCurrencyManager>().GetSecondTotal();
			Main.Get<cBackupManager>().BackupCurrencyValue("Lives", 2);
			// Ten spans have passed since the saved time, but only 3 are needed to take 2 lives to
			// 5, so the saved time moves forward by 3 spans, to now minus 7 spans, and the rest
			// are dropped.
			Main.Get<cBackupManager>().BackupCurrencyTimerLastTime("Lives", now - 10 * MapScene.LIVES_SPAN);
			m_Shell = TestScene.Restart(m_Output);
			m_Shell.Execute("frames 30");
			Assert.Equal("5", TestScene.Label("Lives"));
			Assert.Equal(now - 7 * MapScene.LIVES_SPAN, Main.Get<cBackupManager>().RestoreCurrencyTimerLastTime("Lives"));
			// A timer of -1 marks full lives.
			Assert.Equal(-1f, Main.Get<cCurrencyManager>().GetTimer(MapScene.LIVES));
			Assert.Equal("Full", TestScene.Label("LivesTimer"));
		}

		[Fact]
		public void UnlockAllOpensEveryNode()
		{
			m_Shell.Execute("press UnlockAllLevels");
			Assert.True(UnityEngine.Object.FindObjectsOfType<cMapNode>().All(n => n.m_EasyButtonContainer.IsInteractable()));
			m_Shell.Execute("level 5");
			Assert.Equal("Level 5", TestScene.Label("Level"));
		}

		[Fact]
		public void GiveCoinsGivesThemThroughTheStoreAndTheyAreKept()
		{
			m_Shell.Execute("press GiveCoins");
			// GiveCoins adds 1000 to the starting 20; the restart shows the store kept the
			// balance.
			Assert.Equal("1020", TestScene.Label("Coins"));
			m_Shell = TestScene.Restart(m_Output);
			Assert.Equal(1020, cFatStoreManager.GetInstance().GetItemBalance(FatStore.COINS_CURRENCY_ITEM_ID));
		}

		[Fact]
		public void ResetProgressLeavesOnlyLevelOneOpenNoStarsTheAudioFlagsAndTheStartingCoins()
		{
			Main.Get<cBackupManager>().BackupStars(1, 3);
			Main.Get<cBackupManager>().BackupHighLevel(2);
			Main.Get<cBackupManager>().SetAudioTrack(1, false);
			m_Shell.Execute("press GiveCoins");
			m_Shell.Execute("level 3");
			m_Shell.Execute("press MapButton");
			m_Shell.Execute("press ResetProgress");
			m_Shell.Execute("frames 30");
			Assert.True(Open(1));
			Assert.False(Open(2));
			Assert.Equal(0, Stars(1));
			Assert.True(AvatarAt(1));
			Assert.Equal("5", TestScene.Label("Lives"));
			// Coins read 0 straight after the reset; the 20 starting coins reappear only after a
			// restart.
			Assert.Equal("0", TestScene.Label("Coins"));
			// Audio flags survive the reset: track 1 stays off and track 0 is on.
			Assert.False(Main.Get<cBackupManager>().GetAudioTrack(1));
			Assert.True(Main.Get<cBackupManager>().GetAudioTrack(0));
			m_Shell = TestScene.Restart(m_Output);
			Assert.Equal("20", TestScene.Label("Coins"));
			Assert.False(Open(2));
		}

		[Fact]
		public void TheAreaUnlockedPopupShowsOncePerUnlockPoint()
		{
			// The last level played is set just below the first unlock point, so the next start
			// shows the popup; after OK, a further restart does not.
			Main.Get<cBackupManager>().SetLastLevelPlayed(MapScene.UnlockPoints[0] - 1);
			m_Shell = TestScene.Restart(m_Output);
			Assert.NotNull(Shell.FindActive("AreaUnlocked(Clone)"));
			m_Shell.Execute("press OkButton");
			Assert.Null(Shell.FindActive("AreaUnlocked(Clone)"));
			m_Shell = TestScene.Restart(m_Output);
			Assert.Null(Shell.FindActive("AreaUnlocked(Clone)"));
		}

		[Fact]
		public void ThePreLevelScreenDescribesThePreparedLevel()
		{
			TestScene.Level(m_Shell, 10);
			Assert.Equal("Defeat the dragon", TestScene.Label("Description"));
			m_Shell.Execute("press MapButton");
			m_Shell.Execute("level 2");
			Assert.Equal("Collect the objectives", TestScene.Label("Description"));
		}
	}
}
