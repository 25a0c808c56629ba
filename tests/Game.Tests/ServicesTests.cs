/*
 * Checks how the scene joins analytics, audio, effects, layout and platform calls. Each test
 * starts from the scene made in the constructor. Console is pointed at m_Output before the shell
 * starts, so logged lines and shell output land in one writer that Lines filters by prefix.
 * Dispose puts the old console back; without that, later output would keep going into this writer.
 * Played drains the clips each audio source recorded, so each call sees only what played since the
 * previous one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using ElneRex.EasyUI.Effects;
using ElneRex.Store;
using Host;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Analytics, audio, visual effects and the app's platform services as the scene joins them.
	[Collection("Scene")]
	public class ServicesTests : IDisposable
	{
		private StringWriter m_Output = new StringWriter();
		/// <summary>
		/// Saved before the constructor redirects Console, so that Dispose can restore it.
		/// </summary>
		private TextWriter m_Console = Console.Out;
		private Shell m_Shell;

		public ServicesTests()
		{
			// The game's Debug.Log lines (the analytics stand-in prints its events) go to the same output as the shell's.
			Console.SetOut(m_Output);
			m_Shell = TestScene.Start(m_Output);
		}

		public void Dispose()
		{
			Console.SetOut(m_Console);
		}

		private string Lines(params string[] prefixes)
		{
			// Lines matching any prefix come back joined by '|', so tests split on it. An empty
			// string means none matched.
			return TestScene.Lines(m_Output, prefixes);
		}

		private static string Label(string name)
		{
			// FindActive gives null for an inactive object, so reading the label of a hidden
			// control throws.
			return Shell.FindActive(name).GetComponentInChildren<TMPro.TextMeshProUGUI>().text;
		}

		private static AudioSource Music()
		{
			return cLevelMusicSetter.GetInstance().GetComponent<AudioSource>();
		}

		// The clips the scene's audio sources played since the last call.
		private static string Played()
		{
			List<string> names = new List<string>();
			AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
			for (int i = 0; i < sources.Length; ++i)
			{
				sources[i].played.ForEach(delegate(AudioClip clip) { names.Add(clip.name); });
				// Clearing each source's list after reading it means a second call with no new
				// sound returns an empty string.
				sources[i].played.Clear();
			}
			return string.Join(" ", names);
		}

		[Fact]
		public void AWonLevelLogsItsResultsProgressionAndCollect()
		{
			TestScene.WinLevel87(m_Shell);
			Assert.NotNull(Shell.FindActive("LevelComplete(Clone)"));
			string results = Lines("Analytics: Results - 087");
			// A first win logs attempts and "Already Passed=No" plus one progression line, and the
			// bonus track plays. Collecting logs the stars and marks 87 as played.
			Assert.StartsWith("Analytics: Results - 087 Obj Remaining=0 Stars Earned=3 ", results);
			Assert.Contains(" Attempts=1 Time Taken=< 15 seconds ", results);
			Assert.EndsWith(" Already Passed=No", results);
			Assert.Equal("Analytics: Progression Level=87 Time=< 15 seconds", Lines("Analytics: Progression"));
			Assert.Equal("music_bonus", Music().clip.name);
			m_Shell.Execute("press CollectButton");
			Assert.Equal("Analytics: Stars Collect Type=Clicked Level=87 Time=15-30 seconds", Lines("Analytics: Stars Collect"));
			Assert.True(Main.Get<cBackupManager>().RestoreLevelPlayed(87));
		}

		[Fact]
		public void AWonLevelPlayedAgainLogsItsResultsAsAlreadyPassedWithoutProgression()
		{
			TestScene.WinLevel87(m_Shell);
			m_Shell.Execute("press CollectButton");
			TestScene.WinLevel87(m_Shell);
			string[] results = Lines("Analytics: Results - 087").Split('|');
			// Two wins give two results lines. The second has no attempts and reads "Already
			// Passed=Yes", and there is still only one progression line.
			Assert.Equal(2, results.Length);
			Assert.DoesNotContain("Attempts=", results[1]);
			Assert.EndsWith(" Already Passed=Yes", results[1]);
			Assert.Single(Lines("Analytics: Progression").Split('|'));
		}

		[Fact]
		public void QuittingLogsQuitLevelAndALevelsFtueStageIsLoggedOnce()
		{
			m_Shell.Execute("level 1");
			m_Shell.Execute("press QuitButton");
			m_Shell.Execute("level 1");
			cEasyEventList list = new cEasyEventList();
			cEasyEvent log = new cEasyEvent();
			log.m_Type = eEasyEventType.LogEvent;
			log.m_Index = (int)eLogEvent.QuitLevel;
			list.m_Events.Add(log);
			// The quit button logs one quit line. Invoking a list with a QuitLevel log event by
			// hand logs an identical second line while the context stays Puzzle. The FTUE stage
			// appears once despite two starts of level 1.
			list.Invoke(Shell.FindActive("QuitButton").transform);
			Assert.Equal("Analytics: FTUE Stage=lvl1 - start", Lines("Analytics: FTUE"));
			Assert.Equal("Analytics: Quit Level Level=1 Moves Remaining=20 Time=< 15 seconds|Analytics: Quit Level Level=1 Moves Remaining=20 Time=< 15 seconds", Lines("Analytics: Quit Level"));
			Assert.Equal("Puzzle", Scene.ContextNames[Main.Get<cContextManager>().GetContext()]);
		}

		// Level 87 lost: its last move matches none of the blue gems it asks for.
		private void LoseLevel87()
		{
			TestScene.Level(m_Shell, 87);
			// With one move left the swipe is the last. The 200 frames let the out-of-moves popup
			// appear.
			Main.Get<cLevelObjective>().m_MovesRemaining = 1;
			m_Shell.Execute("swipe 2 2 down");
			m_Shell.Execute("settle");
			m_Shell.Execute("frames 200");
		}

		[Fact]
		public void TheAttemptsAddUpOverQuitsAndLossesUntilTheFirstWin()
		{
			TestScene.Level(m_Shell, 87);
			m_Shell.Execute("press QuitButton");
			LoseLevel87();
			m_Shell.Execute("press MapButton");
			TestScene.WinLevel87(m_Shell);
			// A quit, a loss and then a win add up to three attempts on the results line.
			Assert.Contains(" Attempts=3 ", Lines("Analytics: Results - 087 Obj Remaining=0"));
		}

		[Fact]
		public void TheOutOfMovesPopupsMapButtonLogsResultsAndGoesToTheMap()
		{
			LoseLevel87();
			m_Shell.Execute("press MapButton");
			// The map button on the lost level logs results with 3 objectives left and no stars,
			// then switches the context to Map.
			Assert.StartsWith("Analytics: Results - 087 Obj Remaining=3 Stars Earned=0", Lines("Analytics: Results"));
			Assert.Equal("Map", Scene.ContextNames[Main.Get<cContextManager>().GetContext()]);
		}

		[Fact]
		public void ALostLevelGivenUpLogsResultsWithTheObjectivesLeftAndNoStars()
		{
			LoseLevel87();
			Assert.NotNull(Shell.FindActive("OutOfMoves(Clone)"));
			// No results line appears while the popup is up. Declining logs results, no
			// progression line and a quit line with 0 moves, and 87 stays unplayed.
			Assert.Equal(string.Empty, Lines("Analytics: Results"));
			m_Shell.Execute("press DeclineButton");
			Assert.StartsWith("Analytics: Results - 087 Obj Remaining=3 Stars Earned=0 Boost 1 Used=0", Lines("Analytics: Results"));
			Assert.Equal(string.Empty, Lines("Analytics: Progression"));
			Assert.StartsWith("Analytics: Quit Level Level=87 Moves Remaining=0", Lines("Analytics: Quit Level"));
			Assert.False(Main.Get<cBackupManager>().RestoreLevelPlayed(87));
		}

		[Theory]
		[InlineData(15, "15-30 seconds")]
		[InlineData(259200, "3+ days")]
		public void ThePlayTimeBucketComesFromTheSavedTotalPlayTime(int seconds, string bucket)
		{
			PlayerPrefs.SetInt("TotalPlayTime", seconds);
			// The bucket comes from the saved total: 15 seconds gives "15-30 seconds", and 259200
			// seconds (three days) gives "3+ days".
			Assert.Equal(bucket, Main.Get<cAnalyticsManager>().GetTimePlayedCategory());
		}

		[Fact]
		public void StoreEventsAndFreeGiftsAreLogged()
		{
			StoreInventory.BuyItem(FatStore.IAP_SMALL_PACK.ItemId);
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.COINS_CURRENCY_ITEM_ID, 5, "Daily Gift", false);
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.COINS_CURRENCY_ITEM_ID, 5, "Silent", true);
			// Buying the small pack logs a validation start and a cancel.
			Assert.Contains("Analytics: Soomla Validation Type=STARTED STARTED=" + FatStore.IAP_SMALL_PACK.ItemId, Lines("Analytics: Soomla"));
			Assert.Contains("Analytics: Soomla Validation Type=CANCELLED CANCELLED=" + FatStore.IAP_SMALL_PACK.ItemId, Lines("Analytics: Soomla"));
			Assert.Contains("Analytics (Countly): Free IGC - currency_coins count=1 sum=5 Type=Daily Gift", Lines("Analytics (Countly)"));
			Assert.Contains("Analytics (Countly): Recieved IGC - currency_coins count=1 sum=5 Type=Daily Gift", Lines("Analytics (Countly)"));
			// A gift whose last argument is false is logged as both free and received. The one
			// passing true logs nothing, not even its type text.
			Assert.DoesNotContain("Silent", m_Output.ToString());
		}

		[Fact]
		public void SocialAndGiftEventsAreLoggedWithTheHighestLevel()
		{
			// The high level saved as 4 shows in each social line.
			Main.Get<cBackupManager>().BackupHighLevel(4);
			ElneRex.ZendeNor.cFacebookManager.OnFBFirstEverLoginSuccess();
			cNativeSocialManager.OnFirstEverAuthenticatedSuccess();
			ElneRex.ZendeNor.cFacebookManager.OnShareStorySuccess();
			ElneRex.Gifting.cGiftManager.OnGiftSentSocialInteraction("gift_lives", 2);
			string social = Lines("Analytics: Social", "Analytics (Countly): Social");
			Assert.Contains("Analytics: Social Type=Facebook Highest Level - Facebook=4 Time=< 15 seconds", social);
			Assert.Contains("Analytics: Social Type=Native Social Highest Level - Native Social=4 Time=< 15 seconds", social);
			Assert.Contains("Analytics: Social Facebook Interaction=Share Time=< 15 seconds", social);
			Assert.Contains("Analytics (Countly): Social Interaction count=1 sum=2 Facebook Interaction=gift_lives Location=Map Time=< 15 seconds", social);
		}

		[Fact]
		public void EachLevelStartPicksTheTrackForItsObjectives()
		{
			m_Shell.Execute("level 1");
			// Level 1 plays the normal track and level 7 the ingredient track.
			Assert.Equal("music_normal", Played());
			m_Shell.Execute("press QuitButton");
			TestScene.Level(m_Shell, 7);
			Assert.Equal("music_ingredient", Played());
		}

		[Fact]
		public void TheBossLevelPicksTheBossTrackAndAMutedTrackPlaysNothing()
		{
			m_Shell.Execute("press SettingsButton");
			m_Shell.Execute("press MusicToggle");
			Assert.Equal("Off", Label("MusicToggle"));
			m_Shell.Execute("press CloseButton");
			// Drains the settings clicks so that only the level's sounds are checked. The boss
			// track is set on the music source, but it is muted and nothing plays.
			Played();
			TestScene.Level(m_Shell, 10);
			Assert.Equal("music_boss", Music().clip.name);
			Assert.True(Music().mute);
			Assert.Equal(string.Empty, Played());
		}

		[Fact]
		public void AMutedSoundPlaysNothingAndStaysMutedAfterARestart()
		{
			m_Shell.Execute("press SettingsButton");
			// The first Settings press plays the click. After Sound is turned off, no click plays
			// and the off setting is saved.
			Assert.Equal("click_1", Played());
			Assert.Equal("On", Label("SoundToggle"));
			m_Shell.Execute("press SoundToggle");
			m_Shell.Execute("press CloseButton");
			m_Shell.Execute("press SettingsButton");
			Assert.Equal(string.Empty, Played());
			Assert.Equal("Off", Label("SoundToggle"));
			Assert.False(Main.Get<cBackupManager>().GetAudioTrack((int)cAudioToggleController.Type.Sound));

			// The off setting survives a restart, while Music stays On.
			m_Shell = TestScene.Restart(m_Output);
			m_Shell.Execute("press SettingsButton");
			Assert.Equal(string.Empty, Played());
			Assert.Equal("Off", Label("SoundToggle"));
			Assert.Equal("On", Label("MusicToggle"));
		}

		[Fact]
		public void APoolPlaysItsClipsInSequenceUntilTheSequenceIsReset()
		{
			cEventContainer button = Scene.Button(Shell.FindActive("Map(Clone)"), "Sounds", Scene.Event(eEventType.Audio_PlaySound, ServicesScene.CLICK_SOUND));
			cEventContainer reset = Scene.Button(Shell.FindActive("Map(Clone)"), "Reset", Scene.Event(eEventType.Audio_ResetSequence, ServicesScene.CLICK_SOUND));
			button.Invoke(0);
			button.Invoke(0);
			button.Invoke(0);
			reset.Invoke(0);
			button.Invoke(0);
			// The third call wraps back to click_1, and the reset starts the sequence again at
			// click_1.
			Assert.Equal("click_1 click_2 click_1 click_1", Played());
		}

		[Fact]
		public void AnimationEventsPlayTheirSoundAndVoiceOver()
		{
			GameObject animated = new GameObject("Animated");
			cSfxAnimTrigger sfx = animated.AddComponent<cSfxAnimTrigger>();
			sfx.m_SoundList.Add(ServicesScene.CLICK_SOUND);
			cVOAnimTrigger vo = animated.AddComponent<cVOAnimTrigger>();
			vo.m_VOList.Add(0);
			sfx.PlaySound(0);
			sfx.PlaySound(1);
			vo.PlayVoiceOver(0);
			vo.PlayVoiceOver(-1);
			// Index 1 is past the one-entry sound list and -1 is below the voice list, so only the
			// two valid calls sound.
			Assert.Equal("click_1 vo_well_done", Played());
		}

		[Fact]
		public void APoolEntryHonoursItsRepeatDelayItsChanceAndARandomOrder()
		{
			AudioClip clip = new AudioClip();
			cSfxAudioClip delayed = new cSfxAudioClip();
			delayed.m_AudioClips.Add(clip);
			delayed.m_repeatDelay = 60f;
			// A 60-second repeat delay yields no clip even on the first call.
			Assert.Null(delayed.GetAudioClip());
			cSfxAudioClip rare = new cSfxAudioClip();
			rare.m_AudioClips.Add(clip);
			rare.m_ChanceToPlay = 1000000;
			int played = 0;
			for (int i = 0; i < 20; ++i)
			{
				played += rare.GetAudioClip() != null ? 1 : 0;
			}
			// With a chance value of 1000000, none of the 20 calls gives a clip.
			Assert.Equal(0, played);
			cSfxAudioClip random = new cSfxAudioClip();
			random.m_RandomPlayOrder = true;
			for (int i = 0; i < 4; ++i)
			{
				AudioClip other = new AudioClip();
				other.name = "clip" + i;
				random.m_AudioClips.Add(other);
			}
			HashSet<string> heard = new HashSet<string>();
			for (int i = 0; i < 40; ++i)
			{
				heard.Add(random.GetAudioClip().name);
			}
			// Random order over four clips must name more than one in 40 calls.
			Assert.True(heard.Count > 1);
		}

		[Fact]
		public void AMatchRaisesItsEffectWhichIsReleasedOnceItsParticlesHaveFinished()
		{
			m_Shell.Execute("level 1");
			m_Shell.Execute("swipe 2 4 down");
			m_Shell.Execute("settle");
			// After one match, every raised effect has been released and no container is left.
			Assert.True(EffectProbe.s_Raised > 0);
			Assert.Equal(EffectProbe.s_Raised, EffectProbe.s_Released);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<cVfxContainer>());
		}

		[Fact]
		public void EffectsFromATemplateAreMadeOnlyForTheQualityLevel()
		{
			cVfxVisualRoot root = UnityEngine.Object.FindObjectOfType<cVfxVisualRoot>();
			cVfxContainer template = root.GetTemplate(0);
			Transform at = Shell.FindActive("Map(Clone)").transform;
			GameObject triggers = new GameObject("Triggers");
			cVfxTriggerTemplateGroup group = triggers.AddComponent<cVfxTriggerTemplateGroup>();
			group.m_Triggers = new List<cVfxTriggerTemplate>();
			group.m_Triggers.Add(triggers.AddComponent<cVfxTriggerTemplate>());
			group.m_Triggers[0].m_Template = template;
			group.AnimationTriggerVfx(0);
			// Index 1 is past the single trigger, so only one container appears.
			group.AnimationTriggerVfx(1);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<cVfxContainer>());

			template.m_QualityLevel = 0;
			group.AnimationTriggerVfx(0);
			cEvent feedback = Scene.Event(eEventType.General_TriggerEffect, 0);
			Scene.Button(at.gameObject, "Feedback", feedback).Invoke(0);
			// With the template's quality level at 0, the trigger and the feedback event make
			// nothing and TriggerEffectFeedback returns null. The earlier container is gone two
			// frames later.
			Assert.Null(Main.Get<cFxManager>().TriggerEffectFeedback(0, at));
			m_Shell.Execute("frames 2");
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<cVfxContainer>());

			template.m_QualityLevel = 1;
			Scene.Button(at.gameObject, "Feedback", feedback).Invoke(0);
			triggers.AddComponent<cVfxTrigger>().TriggerVfx(eEffects.Matched);
			// At quality level 1, the feedback and a Matched trigger make two containers. Two
			// frames release both, bringing releases to 3.
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<cVfxContainer>().Length);
			m_Shell.Execute("frames 2");
			Assert.Equal(3, EffectProbe.s_Released);
		}

		[Fact]
		public void AnAnimatorSetToAStateIsSwitchedOffAfterTwiceItsTime()
		{
			GameObject target = new GameObject("Animated");
			Animator animator = target.AddComponent<Animator>();
			animator.enabled = false;
			cEvent state = Scene.Event(eEventType.Visual_SetAnimatorState, 0);
			state.m_Target = new GameObject[] { target };
			state.m_StringValue = "Open";
			state.m_Switch = 1;
			state.m_FloatValue = 0.5f;
			Scene.Button(target, "Open", state).Invoke(0);
			// Switch 1 with a time of 0.5 turns the animator on. It is still on after 25 frames
			// and off after 35, a range that brings twice 0.5 seconds at the 30 frame rate the
			// scene sets.
			Assert.True(animator.enabled);
			m_Shell.Execute("frames 25");
			Assert.True(animator.enabled);
			m_Shell.Execute("frames 10");
			Assert.False(animator.enabled);
		}

		[Fact]
		public void RalsaTroReadsTheVersionAndTheLayoutFollowsTheTurnedScreen()
		{
			RalsaTro app = RalsaTro.GetInstance();
			Assert.Equal(1042, app.GetP4Version());
			Assert.Equal("1.4.2.0", app.GetBundleVersion());
			Assert.Equal(1, QualitySettings.GetQualityLevel());
			Assert.Equal(501, Shader.globalMaximumLOD);
			Assert.Equal(30, Application.targetFrameRate);
			cLayoutSwitcher layout = UnityEngine.Object.FindObjectOfType<cLayoutSwitcher>();
			Transform panel = UnityEngine.Object.FindObjectOfType<cEasyCanvasScaler>().transform;
			Assert.True(layout._PortraitLayout.gameObject.activeSelf);
			// In portrait the panel is scaled to 0.5625 on x. Turning moves the shared items under
			// the landscape layout with scale 1, and turning back returns them to portrait.
			Assert.Equal(0.5625f, panel.localScale.x, 3);

			m_Shell.Execute("turn");
			Assert.True(layout._LandscapeLayout.gameObject.activeSelf);
			Assert.False(layout._PortraitLayout.gameObject.activeSelf);
			Assert.Same(layout._LandscapeLayout, layout.m_SharedItems[0].m_Target.transform.parent);
			Assert.Equal(1f, panel.localScale.x, 3);
			m_Shell.Execute("turn");
			Assert.Same(layout._PortraitLayout, layout.m_SharedItems[0].m_Target.transform.parent);
		}

		[Fact]
		public void AMissingLevelFileIsLoggedWithTheGameVersion()
		{
			Main.Get<cLevelManager>().SetLevelToLoadID(999);
			Main.Get<cLevelManager>().ImportLevel();
			string logged = Lines("Analytics: Level ");
			// Loading level 999 logs the missing file with its level name and the bundle version.
			Assert.Contains("Level999", logged);
			Assert.Contains("Level file not found", logged);
			Assert.EndsWith("Game Version 1.4.2.0", logged);
		}

		[Fact]
		public void ANativeAlertTheNativeSideRefusesFallsBackToThePluginsJavaClass()
		{
			RalsaTro app = RalsaTro.GetInstance();
			app.ShowVersionUpdate();
			Assert.True(app.IsShowingNativeMessage());
			Assert.Equal(RalsaTro.eNativeMessageType.NATIVE_MESSAGE_SUGGEST_UPDATE_VERSION, app.GetLastShownNativeMessage());
			// Suggesting an update logs the plugin's showAlert with two buttons. After one frame,
			// error code 1 is logged as an exception. The forced update's alert has OK and an
			// empty second button.
			Assert.Equal("com/elnerex/android/RalsaTro.showAlert(New Version, A new version is available. Update now?, Not Now, OK)", Lines("com/elnerex"));
			m_Shell.Execute("frames 1");
			Assert.Equal("Exception: System.InvalidOperationException: _ShowNativeAlert returned error code 1", Lines("Exception:"));
			app.ShowVersionForceUpdate();
			Assert.EndsWith("|com/elnerex/android/RalsaTro.showAlert(New Version, A new version is available. Please update., OK, )", Lines("com/elnerex"));
		}

		[Fact]
		public void TheSettingsPanelLoadsItsBackgroundWhileShownAndHidesItsReplayButtonOnAndroid()
		{
			m_Shell.Execute("press SettingsButton");
			UnityEngine.UI.Image background = Shell.FindActive("Background").GetComponent<UnityEngine.UI.Image>();
			// The background sprite is set while Settings is shown and cleared on close, and
			// ReplayButton isn't active.
			Assert.NotNull(background.sprite);
			Assert.Null(Shell.FindActive("ReplayButton"));
			// The version label gives the P4 version and the bundle version on two lines, with
			// carriage returns stripped before comparing.
			Assert.Equal("P4-1042\n1.4.2.0", Label("Version").Replace("\r", string.Empty));
			m_Shell.Execute("press CloseButton");
			Assert.Null(background.sprite);
		}
	}
}
