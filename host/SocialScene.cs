using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.Gifting;
using ElneRex.Store;
using ElneRex.Sync;
using ElneRex.ZendeNor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The social part of MainScene: the social managers, the send-lives, mailbox and invite popups, the social buttons on the
	// map, and the map's own root with a node per level where friends' avatars stand (with the sticker book root it needs).
	public static class SocialScene
	{
		public const int SEND_LIVES_POPUP = 31;
		public const int INVITE_POPUP = 32;
		public const string LEADERBOARD = "Score";
		public const string LIVES_GIFT = "energy_gift_01";
		public const string TOKEN_GIFT = "friends_pet_09_currency";
		// The currency index of pet-9 tokens (kept by Soomla), after the currencies the scene already has.
		public static int s_Tokens;

		public static void Build(GameObject root, GameObject map)
		{
			cSocialPlayerManager social = Scene.Add("SocialPlayerManager", root).AddComponent<cSocialPlayerManager>();
			cLeaderboardModes mode = new cLeaderboardModes();
			mode.m_LeaderboardName = LEADERBOARD;
			mode.m_HistoryLength = 1;
			social.m_LeaderboardModes.Add(mode);
			Scene.Add("FacebookManager", root).AddComponent<cFacebookManager>();
			Scene.Add("FFDatabaseController", root).AddComponent<cFFDatabaseController>();

			// The game's gift rules: pet-9 tokens are dropped once pet 9 is owned, and taken once per friend.
			cGiftManager_MMU gifts = Scene.Add("GiftManager", root).AddComponent<cGiftManager_MMU>();
			cGiftManager_MMU.cGiftImmediateRemoval removal = new cGiftManager_MMU.cGiftImmediateRemoval();
			removal.m_GiftType = cGiftManager.eGiftType.SEND;
			removal.m_GiftItemId = TOKEN_GIFT;
			removal.m_StoreItemId = "pet_09";
			gifts.m_ImmediateRemovalRules = new cGiftManager_MMU.cGiftImmediateRemoval[] { removal };
			cGiftManager_MMU.cGiftEnsureUnique unique = new cGiftManager_MMU.cGiftEnsureUnique();
			unique.m_GiftType = cGiftManager.eGiftType.SEND;
			unique.m_GiftItemId = TOKEN_GIFT;
			gifts.m_EnsureUniqueRules = new cGiftManager_MMU.cGiftEnsureUnique[] { unique };

			// Pet-9 tokens: a currency that Soomla keeps, given by friends (pet 9 costs three).
			cCurrencyManager currencies = root.GetComponentInChildren<cCurrencyManager>(true);
			s_Tokens = currencies.m_CurrencyData.Count;
			currencies.m_DataManager.m_Currencies.Add("PetNineTokens");
			cCurrencyManager.CurrencyData tokens = new cCurrencyManager.CurrencyData();
			tokens.m_SpanMultiplier = 1f;
			tokens.m_ManagedBySoomla = true;
			tokens.m_SoomlaItemId = FatStore.FRIENDS_PET_09_CURRENCY_ITEM_ID;
			currencies.m_CurrencyData.Add(tokens);

			// On the map: lives, tokens, the Facebook state, the social buttons.
			Scene.Label(map, "PetNineTokens", cDynamicLabel.eDynamicVariable.CurrencyValue)._VariableIndex = s_Tokens;
			cFacebookLoginToggle toggle = Scene.Add("FacebookState", map).AddComponent<cFacebookLoginToggle>();
			toggle.m_LoggedInObject = Scene.Text(toggle.gameObject, "LoggedIn", "Facebook: logged in");
			toggle.m_LoggedOutObject = Scene.Text(toggle.gameObject, "LoggedOut", "Facebook: log in");
			toggle.m_InviteFriendsObject = Scene.Button(map, "InviteButton", Scene.Show(INVITE_POPUP, true)).gameObject;
			Scene.Button(map, "SendLivesButton", Scene.Show(SEND_LIVES_POPUP, true));
			cEvent ask = Scene.Event(eEventType.Social_SendFBAppRequest, 0);
			ask.m_StringValue = "Please send me a life!";
			ask.m_SecondaryStringValue = "I need a life to keep playing.";
			Scene.Button(map, "AskForHelpButton", ask);
			cEvent like = Scene.Event(eEventType.Social_LikePage, 0);
			like.m_StringValue = "https://www.facebook.com/elnerexgames";
			GameObject likeButton = Scene.Button(map, "LikeButton", like).gameObject;
			likeButton.AddComponent<cRegisterAsFacebookLikeButton>().m_FacebookLikeButton = likeButton;
			Scene.Button(map, "ElneRexFacebook", Scene.Event(eEventType.General_OpenElneRexFacebook, 0));
			Scene.Button(map, "ElneRexTwitter", Scene.Event(eEventType.General_OpenElneRexTwitter, 0));
			Scene.Button(map, "SaveLeaderboardPosition", Scene.Event(eEventType.General_SaveLeaderboardPosition, 0));
			Scene.Button(map, "AchievementsButton", Scene.Event(eEventType.Achievement_ViewAchievements, 0));
			Scene.Button(map, "CheckPetsAchievement", Scene.Event(eEventType.Achievement_CheckPets, 0));
			cShowInviteFriendsEncouragePopup encourage = Scene.Add("InviteEncourage", map).AddComponent<cShowInviteFriendsEncouragePopup>();

			// Google Play: a button that logs in or out and is labelled by it; Game Center's status.
			PressedBy<cGooglePlayLoginOut>(map, "GooglePlayButton", true);
			cGameCenterLoginStatusDisplay gameCenter = Scene.Add("GameCenterStatus", map).AddComponent<cGameCenterLoginStatusDisplay>();
			gameCenter.m_TMProLoginTextComponent = gameCenter.gameObject.AddComponent<TextMeshProUGUI>();

			SendLives(root);
			Mailbox(map, Map(root, map));
			// The map's on-show events open the invite popup when the encouragement's saved rules pass.
			Scene.AddEvents(map.transform.Find("OnMapShown"), Scene.Condition(encourage, Invite(root)));
		}

		// A button (with its art, a template, labelled by the game when asked) that runs the component T.
		static T PressedBy<T>(GameObject parent, string name, bool labelled) where T : InvokableListenerBehaviour
		{
			GameObject art = Scene.Template(name + "Art");
			if (labelled)
			{
				Scene.DynamicLabel(art);
			}
			T pressed = Scene.PressedBy<T>(parent, name);
			pressed.GetComponent<cEasyButtonContainer>().m_ContentTemplate = art;
			return pressed;
		}

		// A row of a friends list: name label and tick.
		static GameObject Row(string name)
		{
			GameObject row = Scene.Template(name);
			row.AddComponent<RectTransform>();
			Scene.Add("Tick", row);
			Scene.Add("Name", row).AddComponent<TextMeshProUGUI>();
			return row;
		}

		static void SendLives(GameObject root)
		{
			GameObject screen = Scene.Template("SendLives");
			cSendGiftsController controller = screen.AddComponent<cSendGiftsController>();
			controller.m_GiftType = cGiftManager.eGiftType.SEND;
			controller.m_RefreshScreenOnSuccessfulDownload = true;
			GameObject row = Row("LivesRow");
			cSendLivesAvatar avatar = row.AddComponent<cSendLivesAvatar>();
			avatar.m_TickIcon = row.transform.Find("Tick").gameObject;
			avatar.m_PlayerName = row.transform.Find("Name").GetComponent<TextMeshProUGUI>();
			controller.m_ItemTemplate = row;
			controller.m_AddItemsToObject = Scene.Add("List", screen).transform;
			controller.m_NoFriendsTemplate = Scene.Text(screen, "NoFriends", "No friends to send lives to");
			cEventContainer sent = Scene.Button(screen, "OnSent", Scene.Event(eEventType.Achievement_GiftLife, 0), Scene.Show(SEND_LIVES_POPUP, false));
			cSendLivesButtonComponent send = PressedBy<cSendLivesButtonComponent>(screen, "SendButton", false);
			send.m_SendGiftsController = controller;
			send.m_EventContainer_SendGifts = sent;
			controller.m_SendButtonObject = send.gameObject;
			Scene.Button(screen, "CloseButton", Scene.Show(SEND_LIVES_POPUP, false));
			Scene.Popup(root, "SendLivesPopup", SEND_LIVES_POPUP, screen, 1 << Scene.MAP);
		}

		// The mailbox, a popup of the map screen: opened by the map's mail button; closing it checks the mail again, so the
		// mail badge goes on or off.
		static void Mailbox(GameObject map, cMapVisualRoot mapRoot)
		{
			GameObject screen = Scene.Inactive("Mailbox", map);
			cGiftDisplayContainer container = screen.AddComponent<cGiftDisplayContainer>();
			container.m_Container = Scene.Add("Tiles", screen);
			container.m_FacebookLoginItem = Scene.Text(screen, "LoginItem", "Log in to Facebook to get lives from friends");
			container.m_InviteFriendsItem = Scene.Button(screen, "InviteFriendsItem", Scene.SetVisible(screen, false), Scene.Show(INVITE_POPUP, true)).gameObject;
			container.m_GiftTypesToProcess = new cGiftDisplaySettings[] { Tiles(LIVES_GIFT, "Lives", MapScene.LIVES), Tiles(TOKEN_GIFT, "Tokens", s_Tokens) };
			mapRoot.m_MailButton.m_EventContainer = Scene.Button(map, "OpenMailbox", Scene.SetVisible(screen, true));

			cMailReadyForkable mailReady = screen.AddComponent<cMailReadyForkable>();
			cEvent check = Scene.Event(eEventType.General_Condition, 0);
			check.m_TargetComponent = new Component[] { mailReady, mapRoot, mapRoot };
			check.m_TargetFieldIndex = new int[] { 0, 2, 3 };
			Scene.Button(screen, "CloseMailbox", Scene.SetVisible(screen, false), check);
		}

		// The tiles for one gift id: received gifts (accepting adds lives, or pet-9 tokens) and requests (accepting sends one back).
		static cGiftDisplaySettings Tiles(string giftId, string name, int currency)
		{
			cGiftDisplaySettings settings = new cGiftDisplaySettings();
			settings.m_GiftTypeId = giftId;
			settings.m_GiftDisplayTemplate = Tile(name + "Tile", "Accept" + name, giftId, currency);
			settings.m_GiftDisplayTemplate_Request = Tile(name + "RequestTile", "Answer" + name, giftId, -1);
			return settings;
		}

		static GameObject Tile(string name, string button, string giftId, int currency)
		{
			GameObject tile = Scene.Template(name);
			tile.AddComponent<RectTransform>();
			cGiftDisplay display = giftId == TOKEN_GIFT ? (cGiftDisplay)tile.AddComponent<cGiftDisplay_PetNineToken>() : tile.AddComponent<cGiftDisplay_Energy>();
			display.m_AcceptRequestSendGiftID = giftId;
			for (int i = 0; i < display.m_MaxItemsToDisplay; ++i)
			{
				display.m_PlayerAvatars.Add(Scene.Add("Avatar" + (i + 1), tile).AddComponent<Image>());
			}
			display.m_PlayerNames = Scene.Add("Text", tile).AddComponent<TextMeshProUGUI>();
			display.m_NumberOfGifts = Scene.Add("Count", tile).AddComponent<TextMeshProUGUI>();
			List<cEvent> accept = new List<cEvent>();
			accept.Add(Scene.Invoke(display, 0));
			if (currency >= 0)
			{
				accept.Add(Scene.ModifyCurrency(currency, display));
			}
			accept.Add(Scene.Invoke(display, 1));
			accept.Add(Scene.SetVisible(tile, false));
			Scene.Button(tile, button, accept.ToArray());
			return tile;
		}

		static ElneRex.EasyUI.cElementContainer Invite(GameObject root)
		{
			GameObject screen = Scene.Template("Invite");
			cInviteFriendsController controller = screen.AddComponent<cInviteFriendsController>();
			GameObject row = Row("InviteRow");
			cInviteFriendsAvatarDisaply avatar = row.AddComponent<cInviteFriendsAvatarDisaply>();
			avatar.m_TickIcon = row.transform.Find("Tick").gameObject;
			avatar.m_PlayerName = row.transform.Find("Name").GetComponent<TextMeshProUGUI>();
			avatar.m_NameType = eNameType.FULL_NAME;
			controller.m_ItemTemplate = row;
			controller.m_AddItemsToObject = Scene.Add("List", screen).transform;
			controller.m_NoFriendsTemplate = Scene.Text(screen, "NoFriends", "No friends to invite");
			controller.m_TickAllBox = Scene.Add("TickAll", screen);
			controller.m_TickAllIcon = Scene.Add("Tick", controller.m_TickAllBox);
			cEventContainer sent = Scene.Button(screen, "OnInvited", Scene.Log(eLogEvent.InviteFriends, "Sent"), Scene.Show(INVITE_POPUP, false));
			cInviteFriendsButtonComponent send = PressedBy<cInviteFriendsButtonComponent>(screen, "InviteSendButton", false);
			send.m_InviteFriendsController = controller;
			send.m_EventContainer_InviteFriends = sent;
			controller.m_SendButtonObject = send.gameObject;
			cInviteFriendsTextRotation rotation = Scene.Add("Encourage", screen).AddComponent<cInviteFriendsTextRotation>();
			rotation.m_TextToChange = rotation.gameObject.AddComponent<TextMeshProUGUI>();
			rotation.m_TextOptions = new string[] { "FRD_INV_FB_HEADING_02", "FRD_INV_FB_TEXT_01" };
			Scene.Button(screen, "CloseButton", Scene.Show(INVITE_POPUP, false));
			return Scene.Popup(root, "InvitePopup", INVITE_POPUP, screen, 1 << Scene.MAP);
		}

		// On the map's root: friends' avatars, the mail badge.
		static cMapVisualRoot Map(GameObject root, GameObject map)
		{
			cMapVisualRoot mapRoot = map.GetComponent<cMapVisualRoot>();
			mapRoot.m_FriendAvatarTemplate = Avatar(Scene.Template("FriendAvatar")).gameObject;
			mapRoot.m_FriendAvatarParent = Scene.Add("FriendAvatars", map);

			// The mail badge: animated while there is mail, with the count of gifts and requests.
			GameObject mailArt = mapRoot.m_MailButton.m_ContentTemplate;
			mailArt.AddComponent<Animation>().clip.isLooping = true;
			mailArt.AddComponent<cMailButtonAnimation>();
			Scene.Label(mailArt.GetComponent<cDynamicObject>()._TargetObject.gameObject, "MailCount", cDynamicLabel.eDynamicVariable.HighlightedMailCount);
			return mapRoot;
		}

		static cPlayerPosition Avatar(GameObject go)
		{
			go.AddComponent<cMapAvatar>();
			return go.AddComponent<cPlayerPosition>();
		}
	}
}
