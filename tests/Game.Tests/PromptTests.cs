/*
 * Checks the rate-me popup and the notification request reached from free gifts. Results are read
 * from which popups are active, from PlayerPrefs keys and from logged analytics lines. RateMeShown
 * wins level 87 and collects, the path that shows the rate-me, so tests that start from it share
 * that state. The notification tests count FreeGift presses against the saved gift counter and
 * index.
 */
using System.IO;
using ElneRex;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Scene")]
	public class PromptTests
	{
		private static bool Shown(string name)
		{
			// Only active objects are found, so a popup that has been deactivated reads as not
			// shown.
			return Shell.FindActive(name) != null;
		}

		// A won level queues the rate-me; back on the map, its on-show events show it if the rules pass.
		private static void WinAndCollect(Shell shell)
		{
			TestScene.WinLevel87(shell);
			shell.Execute("press CollectButton");
		}

		private static Shell RateMeShown()
		{
			Shell shell = TestScene.Start(new StringWriter());
			WinAndCollect(shell);
			// Failing here stops a test early when the popup never appeared, rather than later
			// with a less clear assertion.
			Assert.True(Shown("RateMePopup"));
			return shell;
		}

		[Fact]
		public void RatingOpensTheStorePageAndIsNeverAskedAgain()
		{
			Shell shell = RateMeShown();
			// Showing the popup saves a positive last-asked value.
			Assert.True(PlayerPrefs.GetInt("RateMeLastAsked") > 0);
			string log = TestScene.Console(shell, "press RateButton");
			Assert.Contains("OpenURL: market://details?id=" + RalsaTro.GetInstance().m_AndroidPackage, log);
			Assert.Contains("Analytics: Rate Me Action=Rate", log);
			Assert.False(Shown("RateMePopup"));
			// RATED is saved, and a later win and collect doesn't bring the popup back.
			Assert.Equal((int)cRateMeManager.eRateMeStatus.RATED, PlayerPrefs.GetInt("RateMeStatus"));
			WinAndCollect(shell);
			Assert.False(Shown("RateMePopup"));
		}

		[Fact]
		public void ADenialIsSavedAndAskedAgainOnlyWhenQueued()
		{
			Shell shell = RateMeShown();
			shell.Execute("press NotNowButton");
			Assert.False(Shown("RateMePopup"));
			Assert.Equal((int)cRateMeManager.eRateMeStatus.DENIED, PlayerPrefs.GetInt("RateMeStatus"));
			Assert.True(cRateMeManager.GetInstance().HasRatingBeenDenied());
			TestScene.Level(shell, 87);
			// Starting level 87 and quitting it doesn't show the popup. Only another win does, so
			// a denial still leaves it askable.
			shell.Execute("press QuitButton");
			Assert.False(Shown("RateMePopup"));
			WinAndCollect(shell);
			Assert.True(Shown("RateMePopup"));
		}

		[Fact]
		public void ANewVersionAsksAgainAfterARating()
		{
			Shell shell = RateMeShown();
			shell.Execute("press RateButton");
			// The next start runs a new version: RalsaTro reads its version XML, then the rate-me manager sets itself up.
			RalsaTro.GetInstance().m_VersionXML = new TextAsset("<Version><P4>" + (RalsaTro.GetInstance().GetP4Version() + 1) + "</P4></Version>");
			RalsaTro.GetInstance().ReadVersionXML();
			GameObject rateMe = cRateMeManager.GetInstance().gameObject;
			Object.DestroyImmediate(cRateMeManager.GetInstance());
			// Destroying the manager and adding a new one on the same object makes it set itself
			// up again. The single frame gives it time to do so.
			rateMe.AddComponent<cRateMeManager>();
			shell.Execute("frames 1");
			Assert.True(cRateMeManager.GetInstance().IsWaitingToBeAsked());
			// The higher version resets the saved status to NOT_ASKED. Showing the popup again
			// then saves the current version.
			Assert.Equal((int)cRateMeManager.eRateMeStatus.NOT_ASKED, PlayerPrefs.GetInt("RateMeStatus"));
			WinAndCollect(shell);
			Assert.True(Shown("RateMePopup"));
			Assert.Equal(RalsaTro.GetInstance().GetP4Version(), PlayerPrefs.GetInt("RateMeP4Version"));
		}

		[Fact]
		public void TheFreeGiftLeadsToTheNotificationRequestAtItsStepAndAllowingGrantsIt()
		{
			Shell shell = TestScene.Start(new StringWriter());
			shell.Execute("press FreeGift");
			Assert.False(Shown("NotificationRequest(Clone)"));
			// The first press only raises the counter to 1. The second shows the request, resets
			// the counter to 0 and moves the index to 1.
			Assert.Equal(1, PlayerPrefs.GetInt("playerpref_notif_giftcounter"));
			shell.Execute("press FreeGift");
			Assert.True(Shown("NotificationRequest(Clone)"));
			Assert.Equal(0, PlayerPrefs.GetInt("playerpref_notif_giftcounter"));
			Assert.Equal(1, PlayerPrefs.GetInt("playerpref_notif_giftindex"));
			string log = TestScene.Console(shell, "press AllowButton");
			Assert.Contains("Analytics: LocalNotification Action=Accepted", log);
			Assert.False(Shown("NotificationRequest(Clone)"));
			Assert.True(cUserNotificationManager.GetInstance().ArePermissionsGranted());
			// After Allow, five more presses show nothing.
			for (int i = 0; i < 5; ++i)
			{
				shell.Execute("press FreeGift");
				Assert.False(Shown("NotificationRequest(Clone)"));
			}
		}

		[Fact]
		public void ADenialIsRefusedAndAskedAgainAfterTheNextStepOfFreeGifts()
		{
			Shell shell = TestScene.Start(new StringWriter());
			shell.Execute("press FreeGift");
			shell.Execute("press FreeGift");
			string log = TestScene.Console(shell, "press DenyButton");
			Assert.Contains("Analytics: LocalNotification Action=Declined", log);
			Assert.False(cUserNotificationManager.GetInstance().ArePermissionsGranted());
			// After a denial, three more presses don't ask and the fourth does.
			for (int i = 0; i < 3; ++i)
			{
				shell.Execute("press FreeGift");
				Assert.False(Shown("NotificationRequest(Clone)"));
			}
			shell.Execute("press FreeGift");
			Assert.True(Shown("NotificationRequest(Clone)"));
			// Only the bubble screen entered from the free gift asks: the fork alone does not.
			shell.Execute("press DenyButton");
			for (int i = 0; i < 6; ++i)
			{
				// SolveCondition is checked six times with no free gift pressed, and must stay
				// false each time.
				Assert.False(Object.FindObjectOfType<cShowNotificationRequestPopup>().SolveCondition());
			}
		}
	}
}
