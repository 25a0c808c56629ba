/*
 * Runs the game's social features in a started test scene and checks what they print: friends,
 * gifts, the mailbox, invites, links, leaderboards and the Google Play login. Start injects the
 * social services' answers as a JSON string through TestScene.SetSocialData before the scene
 * starts, and points Console at a shared StringWriter so the shell's and the game's lines land
 * together. Run clears that writer, runs a batch of shell commands and returns only the lines with
 * the given prefixes, so each assertion sees just its own batch. Dispose puts the console back and
 * resets the social data, and the Scene collection keeps these tests from running in parallel with
 * the others in it.
 */
using System;
using System.IO;
using ElneRex;
using ElneRex.Gifting;
using ElneRex.Store;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The social jobs, with the social services' answers from a data file of the test's own.
	[Collection("Scene")]
	public class SocialTests : IDisposable
	{
		// Signed in; Ann plays with Bea (level 3), Cid (level 7) and Dee (level 40, past the last map node); Eve and Fay can be
		// invited. Waiting: two lives from Bea, one from Cid, and Dee asking for one.
		const string SIGNED_IN = "{'signedIn':true,'player':{'id':'100','name':'Ann Player','scores':{'Score':3000}},"
			+ "'friends':[{'id':'201','name':'Bea Smith','highestLevel':3,'scores':{'Score':5200}},"
			+ "{'id':'202','name':'Cid Jones','highestLevel':7,'scores':{'Score':1500}},{'id':'203','name':'Dee Brown','highestLevel':40}],"
			+ "'invitable':[{'id':'tok-301','name':'Eve White'},{'id':'tok-302','name':'Fay Green'}],"
			+ "'received':[" + LIFE + "'g1','sender':'201'}," + LIFE + "'g2','sender':'201'}," + LIFE + "'g3','sender':'202'},"
			+ "{'id':'r1','sender':'203','item':'energy_gift_01','type':'REQUEST'}]}";
		/// <summary>
		/// Each use completes the object by appending an id, a sender and a closing brace, e.g.
		/// LIFE + "'g1','sender':'201'}"; being const, LIFE and TOKEN can be used in SIGNED_IN
		/// above their declaration.
		/// </summary>
		const string LIFE = "{'type':'SEND','item':'energy_gift_01','id':";
		const string TOKEN = "{'type':'SEND','item':'friends_pet_09_currency','id':";

		/// <summary>
		/// Receives everything printed while the scene runs; Run empties it before each batch.
		/// </summary>
		StringWriter m_Output = new StringWriter();
		/// <summary>
		/// Null until Start runs, which is how Dispose knows whether there is a console writer to
		/// put back.
		/// </summary>
		TextWriter m_Console;

		Shell Start(string json)
		{
			// Must come before TestScene.Start so the scene starts with these answers.
			TestScene.SetSocialData(json);
			m_Console = Console.Out;
			// Redirected before the scene starts so its start-up lines are captured too.
			Console.SetOut(m_Output);
			Shell shell = TestScene.Start(m_Output);
			// Deletes the player's save data after start-up, so each test works on an empty player
			// save.
			cSaveDataComponent_Player.GetInstance().Delete();
			return shell;
		}

		public void Dispose()
		{
			// A test that never called Start has no writer to restore.
			if (m_Console != null)
			{
				Console.SetOut(m_Console);
			}
			// Runs whether or not Start was called, so data set directly through SetSocialData is
			// cleared as well.
			TestScene.ResetSocialData();
		}

		// What the commands printed (the shell's and the game's lines) that start with one of the prefixes.
		string Run(Shell shell, string commands, params string[] prefixes)
		{
			// Only the lines of this batch are matched; later m_Output.ToString() checks also see
			// only this batch and what follows.
			m_Output.GetStringBuilder().Clear();
			// Commands are split on ';' and run in order, e.g. "tick 1;social" unticks row 1 and
			// then prints the rows.
			foreach (string command in commands.Split(';'))
			{
				shell.Execute(command);
			}
			// Matching lines come back in printed order joined by '|', or as an empty string when
			// none match.
			return TestScene.Lines(m_Output, prefixes);
		}

		[Fact]
		public void SendLivesListsEveryFriendTickedAndSendsToTheTickedOnes()
		{
			Shell shell = Start(SIGNED_IN);
			// All three friends are listed and ticked by default, Dee included although level 40
			// is past the map.
			Assert.Equal("send row 0: Bea [x]|send row 1: Cid [x]|send row 2: Dee [x]", Run(shell, "press SendLivesButton;social", "send row"));
			Assert.Equal("send row 1: Cid [ ]", Run(shell, "tick 1;social", "send row 1"));
			// With Cid unticked only 201 and 203 get the life; achievements are not reported while
			// signed out of the native service.
			Assert.Equal("Facebook stand-in: app request to 201,203 \"Free Gift\" \"Here is a free life for you!\" data energy_gift_01 x1 SEND"
				+ "|Achievements stand-in: gave life; not signed in, not reported", Run(shell, "press SendButton", "Facebook stand-in", "Achievements"));
			// sum=2 is the two friends the life went to.
			Assert.Contains("Analytics (Countly): Social Interaction count=1 sum=2 Facebook Interaction=energy_gift_01", m_Output.ToString());
			// Sending closes the screen and leaves only the map.
			Assert.Equal("screens: Map", Run(shell, "show", "screens"));
			// Those sent a life today are left out until tomorrow.
			Assert.Equal("send row 0: Cid [x]", Run(shell, "press SendLivesButton;social", "send row"));
		}

		[Fact]
		public void MailboxGroupsGiftsPerIdAndAcceptingAddsLivesAndAnswersRequests()
		{
			Shell shell = Start(SIGNED_IN);
			// Takes LIVES_CAP lives off so the accepted lives can be read off the map total, which
			// goes from 0 to 3 below.
			Main.Get<cCurrencyManager>().ModifyValue(MapScene.LIVES, -MapScene.LIVES_CAP);
			// Four mails are waiting, so the badge animates.
			Assert.Equal("mail badge: animating, on", Run(shell, "social", "mail badge"));
			// Bea's two lives and Cid's one share one tile named after the first sender, "Bea and
			// 2 friends", with a count of 3; Dee's request has its own tile.
			Assert.Equal("Badge/MailCount: 4|LivesTile(Clone)/Text: Bea and 2 friends sent you lives!|LivesTile(Clone)/Count: 3"
				+ "|LivesRequestTile(Clone)/Text: Dee asked you for a life.|LivesRequestTile(Clone)/Count: 1",
				Run(shell, "press MailButton;show", "Badge", "Lives"));
			// Accepting deletes the three gift requests in their order and adds one life each; the
			// badge drops from 4 to 1, the request that is left.
			Assert.Equal("Facebook stand-in: app request g1 deleted|Facebook stand-in: app request g2 deleted|Facebook stand-in: app request g3 deleted"
				+ "|Map(Clone)/Lives: 3|Badge/MailCount: 1", Run(shell, "press AcceptLives;show", "Facebook stand-in", "Map(Clone)/Lives:", "Badge"));
			// Answering sends a life back to 203 and deletes r1, so the badge reaches 0 and the
			// lives stay at 3.
			Assert.Equal("Facebook stand-in: app request to 203 \"Free Gift\" \"Here is a free life for you!\" data energy_gift_01 x1 SEND"
				+ "|Facebook stand-in: app request r1 deleted|Map(Clone)/Lives: 3|Badge/MailCount: 0",
				Run(shell, "press AnswerLives;show", "Facebook stand-in", "Map(Clone)/Lives:", "Badge"));
			// Closed with no mail left: the badge goes off, and stops at its next check.
			Assert.Equal("mail badge: still, off", Run(shell, "press CloseMailbox;frames 300;social", "mail badge"));
		}

		[Fact]
		public void ATileHoldsAtMostFiveGifts()
		{
			// Six lives from Bea and one from an id not in the friends list.
			Shell shell = Start("{'signedIn':true,'friends':[{'id':'201','name':'Bea Smith'}],'received':[" + LIFE + "'1','sender':'201'},"
				+ LIFE + "'2','sender':'201'}," + LIFE + "'3','sender':'201'}," + LIFE + "'4','sender':'201'}," + LIFE + "'5','sender':'201'},"
				+ LIFE + "'6','sender':'201'}," + LIFE + "'7','sender':'999'}]}");
			// The gift from someone who is not a friend is not counted on its tile.
			Assert.Equal("LivesTile(Clone)/Count: 5|LivesTile(Clone)/Count: 1", Run(shell, "press MailButton;show", "LivesTile(Clone)/Count"));
			// After accepting, the map shows 5 lives.
			Assert.Equal("Map(Clone)/Lives: 5", Run(shell, "press AcceptLives;show", "Map(Clone)/Lives:"));
		}

		[Fact]
		public void EachGiftKindKeepsItsOwnTilesWhenMoreGiftsArrive()
		{
			// One life and one pet token from the same friend go to tiles of their own kinds.
			Shell shell = Start("{'signedIn':true,'friends':[{'id':'201','name':'Bea Smith'}],'received':[" + LIFE + "'1','sender':'201'}," + TOKEN + "'t1','sender':'201'}]}");
			Assert.Equal("LivesTile(Clone)/Count: 1|TokensTile(Clone)/Count: 1", Run(shell, "press MailButton;show;press CloseMailbox", "LivesTile(Clone)/Count", "TokensTile(Clone)/Count"));
			// Six lives now: the lives need a second tile, which is a lives tile and not the tokens' one.
			TestScene.SetSocialData("{'signedIn':true,'friends':[{'id':'201','name':'Bea Smith'}],'received':[" + LIFE + "'2','sender':'201'}," + LIFE + "'3','sender':'201'},"
				+ LIFE + "'4','sender':'201'}," + LIFE + "'5','sender':'201'}," + LIFE + "'6','sender':'201'}," + LIFE + "'7','sender':'201'}," + TOKEN + "'t1','sender':'201'}]}");
			// Reads the data set just above without restarting the scene.
			cGiftManager.GetInstance().DownloadGifts();
			// The first lives tile now says "Bea and 4 friends" although all five are from Bea, so
			// the text counts gifts past the first, not people; the sixth life opens a new lives
			// tile after the tokens tile.
			Assert.Equal("LivesTile(Clone)/Text: Bea and 4 friends sent you lives!|TokensTile(Clone)/Text: Bea sent you a pet token!|LivesTile(Clone)/Text: Bea sent you a life!",
				Run(shell, "press MailButton;show", "LivesTile(Clone)/Text", "TokensTile(Clone)/Text"));
		}

		[Fact]
		public void SignedOutTheMailboxShowsTheLoginItemAndNothingIsListedOrSent()
		{
			// Friends, invitables and a gift are present, but the player is signed out.
			Shell shell = Start("{'signedIn':false,'friends':[{'id':'201','name':'Bea Smith','highestLevel':3}],'invitable':[{'id':'tok-301','name':'Eve White'}],"
				+ "'received':[" + LIFE + "'g1','sender':'201'}]}");
			// The frames let the state indicator update; the badge stays at 0 although a gift is
			// waiting.
			Assert.Equal("FacebookState/LoggedOut: Facebook: log in|Badge/MailCount: 0", Run(shell, "frames 20;show", "FacebookState", "Badge"));
			// The friend is not listed because the player is signed out.
			Assert.Equal("SendLives(Clone)/NoFriends: No friends to send lives to", Run(shell, "press SendLivesButton;show", "SendLives", "LivesRow"));
			// The send screen is closed first; the mailbox then shows only the login item and no
			// lives tile.
			Assert.Equal("Mailbox/LoginItem: Log in to Facebook to get lives from friends", Run(shell, "press CloseButton;press MailButton;show", "Mailbox", "Lives"));
			// The request is refused before anything is sent.
			Assert.Equal("Facebook stand-in: app request \"Please send me a life!\" not sent; not logged in", Run(shell, "press AskForHelpButton", "Facebook stand-in"));
			// The social dump prints no friend lines at all while signed out.
			Assert.Equal(string.Empty, Run(shell, "social", "friend"));
		}

		[Fact]
		public void FacebookStateLikePageAndSocialLinks()
		{
			Shell shell = Start(SIGNED_IN);
			// The indicator shows the logged-in state after the frames.
			Assert.Equal("FacebookState/LoggedIn: Facebook: logged in", Run(shell, "frames 20;show", "FacebookState"));
			// The login fork passes while signed in; a fresh object is made just to call it.
			Assert.True(new GameObject("Fork").AddComponent<cFacebookLoginForkable>().SolveCondition());
			// The like button and the page link open the same page; the last button opens the
			// other network's page.
			Assert.Equal("OpenURL: https://www.facebook.com/elnerexgames|OpenURL: https://www.facebook.com/elnerexgames|OpenURL: https://twitter.com/ElneRexGames",
				Run(shell, "press LikeButton;press ElneRexFacebook;press ElneRexTwitter", "OpenURL"));
			// Pressing like stores the flag in the player save.
			Assert.True(cSaveDataComponent_Player.GetInstance().GetSaveData().m_LikedFBPage);
			// once liked, the map no longer shows the like button
			Assert.Equal("no button shown named LikeButton", Run(shell, "press RefreshMapNodes;press LikeButton", "no button"));
		}

		[Fact]
		public void AskingForHelpAndInvitingSendRequests()
		{
			Shell shell = Start(SIGNED_IN);
			// Asking for help goes to every friend (201, 202, 203) and never to the invitable
			// entries.
			Assert.Equal("Facebook stand-in: app request to 201,202,203 \"Please send me a life!\" \"I need a life to keep playing.\" data help REQUEST",
				Run(shell, "press AskForHelpButton", "Facebook stand-in"));
			// Invitable people are listed ticked by default.
			Assert.Equal("invite row 0: Eve White [x]|invite row 1: Fay Green [x]", Run(shell, "press InviteButton;social", "invite row"));
			// tickall flips every row; both were ticked, so both end unticked.
			Assert.Equal("invite row 0: Eve White [ ]|invite row 1: Fay Green [ ]", Run(shell, "tickall;social", "invite row"));
			// Ticking row 1 again sends the invite to Fay only, addressed by her token id rather
			// than a player id.
			Assert.Equal("Facebook stand-in: app request to tok-302 \"Join me!\" \"Come and play with me!\" data invite|Analytics: Invite Friend Action=Sent",
				Run(shell, "tick 1;press InviteSendButton", "Facebook stand-in", "Analytics: Invite"));
		}

		[Fact]
		public void TheInviteEncouragementNeedsLevelBootsAndTimeAndTheTextRotates()
		{
			// The popup is found directly, so the shell is not needed.
			Start(SIGNED_IN);
			cShowInviteFriendsEncouragePopup popup = UnityEngine.Object.FindObjectOfType<cShowInviteFriendsEncouragePopup>();
			// Seconds since the Unix epoch, the unit of the InviteSuggest timestamps stored below.
			int now = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			PlayerPrefs.SetInt("LastLevelPlayed", 10);
			PlayerPrefs.SetInt("InviteSuggest_timesBooted", 5);
			// Level and boot count are high enough, yet the check fails.
			Assert.False(popup.SolveCondition());
			// Awake alone does not make the check pass either.
			popup.Awake();
			Assert.False(popup.SolveCondition());
			PlayerPrefs.SetInt("InviteSuggest_firstBoot", now - 259300);
			// With the first boot moved 259300 seconds back, the check passes.
			Assert.True(popup.SolveCondition());
			// Right after a pass the next check fails, so a pass blocks the one that follows.
			Assert.False(popup.SolveCondition());
			PlayerPrefs.SetInt("LastLevelPlayed", 9);
			PlayerPrefs.SetInt("InviteSuggest_lastShown", now - 259300);
			// The last-shown time is moved back as well, so the remaining difference from the
			// passing case is the level: 9 fails where 10 passed.
			Assert.False(popup.SolveCondition());

			GameObject text = new GameObject("Text");
			// Created inactive so each SetActive(true) below runs the rotation's enable hook once.
			text.SetActive(false);
			cInviteFriendsTextRotation rotation = text.AddComponent<cInviteFriendsTextRotation>();
			rotation.m_TextToChange = text.AddComponent<TMPro.TextMeshProUGUI>();
			rotation.m_TextOptions = new string[] { "FRD_INV_FB_HEADING_02", "FRD_INV_FB_TEXT_01" };
			// With no saved index the rotation starts at the first option.
			PlayerPrefs.DeleteKey("InviteFriends_LastEncText_Key");
			string shown = string.Empty;
			for (int i = 0; i < 3; ++i)
			{
				// Each activation shows the next option's localized text and wraps after the last,
				// so the three activations show 0, 1 and 0.
				text.SetActive(true);
				shown += rotation.m_TextToChange.text + "|";
				text.SetActive(false);
			}
			Assert.Equal("Join me!|Come and play with me!|Join me!|", shown);
		}

		[Fact]
		public void TheMapOpensTheInvitePopupOnceTheEncouragementsSavedRulesPass()
		{
			Start(SIGNED_IN);
			// Right after start the map has not opened the invite popup.
			Assert.Null(Shell.FindActive("Invite(Clone)"));
			PlayerPrefs.SetInt("LastLevelPlayed", 10);
			PlayerPrefs.SetInt("InviteSuggest_timesBooted", 5);
			// Moves the first-boot time stored during start 259300 seconds earlier.
			PlayerPrefs.SetInt("InviteSuggest_firstBoot", PlayerPrefs.GetInt("InviteSuggest_firstBoot") - 259300);
			// The map checks again on restart and now opens the popup.
			TestScene.Restart(m_Output);
			Assert.NotNull(Shell.FindActive("Invite(Clone)"));
		}

		[Fact]
		public void PetNineTokensAreTakenOncePerFriendAndOpenTheStickerBookAtPetNine()
		{
			Shell shell = Start("{'signedIn':true,'friends':[{'id':'201','name':'Bea Smith'},{'id':'202','name':'Cid Jones'}],'received':["
				+ TOKEN + "'t1','sender':'201'}," + TOKEN + "'t2','sender':'201'}," + TOKEN + "'t3','sender':'202'}]}");
			cGiftManager gifts = cGiftManager.GetInstance();
			// The scene uses the cGiftManager_MMU subclass, whose token rules are tested here.
			Assert.IsType<cGiftManager_MMU>(gifts);
			// All three tokens count before any is taken.
			Assert.Equal(3, gifts.GetNumberOfUnprocessedGifts(cGiftManager.eGiftType.SEND, "friends_pet_09_currency"));
			Assert.True(gifts.ProcessGift("t1"));
			// t2 is refused because t1 from the same sender was already taken.
			Assert.False(gifts.ProcessGift("t2"));
			// A null item counts every item; only Cid's t3 is left, so t2 was dropped as well.
			Assert.Equal(1, gifts.GetNumberOfUnprocessedGifts(cGiftManager.eGiftType.SEND, null));
			// Accepting Cid's token opens the sticker book at pet_09 and the map count goes from 0
			// to 1.
			Assert.Equal("Map(Clone)/PetNineTokens: 0|TokensTile(Clone)/Text: Cid sent you a pet token!|sticker book opens at pet_09|Map(Clone)/PetNineTokens: 1",
				Run(shell, "press MailButton;show;press AcceptTokens;social;show", "TokensTile(Clone)/Text", "sticker", "Map(Clone)/PetNineTokens"));

			// New tokens: Bea's is dropped at once (one was taken from her), Fay's too once pet 9 is owned.
			TestScene.SetSocialData("{'signedIn':true,'received':[" + TOKEN + "'t4','sender':'201'}," + TOKEN + "'t5','sender':'205'}]}");
			// Bea's t4 is dropped on download, so t5 is the only gift at index 0.
			gifts.DownloadGifts();
			Assert.Equal("t5", gifts.GetGiftIdAtIndex(0, cGiftManager.eGiftType.SEND));
			Assert.Equal(1, gifts.GetNumberOfUnprocessedGifts(cGiftManager.eGiftType.SEND, null));
			// Once pet_09 is owned, the next download drops t5 as well and nothing is left to
			// show.
			cFatStoreManager.GetInstance().GiveItemForFree("pet_09", 1, "test", true);
			gifts.DownloadGifts();
			Assert.False(gifts.AreThereGiftsToShow());
		}

		[Fact]
		public void FriendsStandOnTheNodeOfTheirHighestLevelAndLeaderboardsAreSorted()
		{
			Shell shell = Start(SIGNED_IN);
			// Sets the player's highest level to 4.
			Main.Get<cBackupManager>().BackupHighLevel(4);
			// Dee at level 40 gets no node; the leaderboard includes the player and sorts by
			// score, highest first, with Dee's missing score shown as 0.
			Assert.Equal("friend Bea Smith: on the map at level 3|friend Cid Jones: on the map at level 7|friend Dee Brown: not on the map"
				+ "|leaderboard 1: Bea Smith 5200|leaderboard 2: Ann Player 3000|leaderboard 3: Cid Jones 1500|leaderboard 4: Dee Brown 0",
				Run(shell, "social", "friend", "leaderboard"));
			shell.Execute("press SaveLeaderboardPosition");
			// The value saved under LeaderboardPosition is 4 here.
			Assert.Equal(4, PlayerPrefs.GetInt("LeaderboardPosition", 0));
		}

		[Fact]
		public void GooglePlayLogsInAndOutAndAchievementsAreReportedWhileSignedIn()
		{
			// The native game service is on while the player is signed out of the friends service.
			Shell shell = Start("{'signedIn':false,'gameCenter':true}");
			// Before login the status reads Open and the button art offers Login.
			Assert.Equal("Map(Clone)/GameCenterStatus: Open|GooglePlayButton/GooglePlayButtonArt(Clone): Login", Run(shell, "frames 20;show", "Map(Clone)/GameCenter", "GooglePlay"));
			// The frames let the login finish and the button art switch to Logout.
			Assert.Equal("Google Play stand-in: logged in|GooglePlayButton/GooglePlayButtonArt(Clone): Logout", Run(shell, "press GooglePlayButton;frames 70;show", "Google"));
			// The social type is logged once the login succeeds.
			Assert.Contains("Analytics: Social Type=Native Social", m_Output.ToString());
			// Only the first login ever is logged.
			Assert.Equal("Google Play stand-in: logged out|Google Play stand-in: logged in|Achievements stand-in: check pets; reported|Native social stand-in: show achievements",
				Run(shell, "press GooglePlayButton;press GooglePlayButton;press CheckPetsAchievement;press AchievementsButton", "Google", "Analytics: Social", "Achievements", "Native"));
		}
	}
}
