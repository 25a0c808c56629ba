// The game's gifting on top of Facebook app requests: the friends a gift can go to, what was sent, the received gifts and
// requests and what the player does with them. Facebook itself is the stand-in cFacebookManager.
using System;
using System.Collections.Generic;
using UnityEngine;
using ElneRex.ZendeNor;
using I2.Loc;
using Social;

namespace ElneRex.Gifting
{
	/// <summary>
	/// Keeps received gifts and requests in memory, refilled by DownloadGifts (run from Start) from
	/// the Facebook manager's app requests. The index lookups filter that list, so an index counts
	/// only gifts of the requested type and item. Send times are saved in PlayerPrefs for each
	/// item, type and friend. Subclasses decide, through the two virtual methods, which gifts are
	/// dropped and what accepting one gives.
	/// </summary>
	public class cGiftManager : MonoBehaviour
	{
		public enum eGiftType
		{
			SEND,
			REQUEST,
		}

		class cReceivedGift
		{
			public string m_Id;
			public string m_SenderId;
			public string m_GiftItemId;
			public eGiftType m_GiftType;
		}

		/// <summary>
		/// Raised after every DownloadGifts, even when no gifts came in.
		/// </summary>
		public static Action OnGiftsDownloaded;
		/// <summary>
		/// Receives the item id and the total sent, which is the amount times the number of
		/// recipients.
		/// </summary>
		public static Action<string, int> OnGiftSentSocialInteraction;

		/// <summary>
		/// 86400 seconds is one day. It is compared with differences of Now() values, which are
		/// also in seconds.
		/// </summary>
		[Tooltip("Seconds before the same gift can be sent to the same friend again")]
		public int m_ResendDelay = 86400;

		const string m_SentKey = "GiftManager_Sent_";

		/// <summary>
		/// Awake sets this. GetInstance creates a new GameObject with this component when it is
		/// still null.
		/// </summary>
		static cGiftManager m_Instance = null;
		List<cReceivedGift> m_Gifts = new List<cReceivedGift>();

		void Awake()
		{
			m_Instance = this;
		}

		void Start()
		{
			DownloadGifts();
		}

		public static cGiftManager GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("cGiftManager").AddComponent<cGiftManager>();
			}
			return m_Instance;
		}

		// The app requests received on Facebook become the unprocessed gifts; those the rules drop are deleted at once.
		public void DownloadGifts()
		{
			// Clearing first keeps the list a mirror of the current Facebook requests, so
			// downloading twice does not duplicate gifts.
			m_Gifts.Clear();
			List<SocialData.Request> requests = cFacebookManager.GetInstance().GetAppRequests();
			for (int i = 0; i < requests.Count; ++i)
			{
				cReceivedGift gift = new cReceivedGift();
				gift.m_Id = requests[i].Id;
				gift.m_SenderId = requests[i].Sender;
				gift.m_GiftItemId = requests[i].Item;
				// Any type string other than exactly "REQUEST" counts as SEND.
				gift.m_GiftType = requests[i].Type == "REQUEST" ? eGiftType.REQUEST : eGiftType.SEND;
				// Dropped gifts are deleted on Facebook and never reach m_Gifts.
				if (ShouldDeleteGiftImmediatly(gift.m_GiftItemId, gift.m_GiftType, gift.m_SenderId))
				{
					cFacebookManager.GetInstance().DeleteAppRequest(gift.m_Id);
					continue;
				}
				m_Gifts.Add(gift);
			}

			if (OnGiftsDownloaded != null)
			{
				OnGiftsDownloaded();
			}
		}

		public bool AreThereGiftsToShow()
		{
			return m_Gifts.Count > 0;
		}

		public int GetNumberOfUnprocessedGifts(eGiftType giftType, string giftItemId)
		{
			return GetGifts(giftType, giftItemId).Count;
		}

		public string GetGiftIdAtIndex(int index, eGiftType giftType, string giftItemId = null)
		{
			List<cReceivedGift> gifts = GetGifts(giftType, giftItemId);
			// An out-of-range index gives null instead of throwing. Index 1 with SEND and an item
			// id is the second sent gift of that item.
			return index >= 0 && index < gifts.Count ? gifts[index].m_Id : null;
		}

		public cSocialPlayer GetPlayerAtIndex(int index, eGiftType giftType, string giftItemId = null)
		{
			List<cReceivedGift> gifts = GetGifts(giftType, giftItemId);
			return index >= 0 && index < gifts.Count ? cSocialPlayerManager.GetInstance().GetFriend(gifts[index].m_SenderId) : null;
		}

		List<cReceivedGift> GetGifts(eGiftType giftType, string giftItemId)
		{
			// A null item id matches every item of the given type.
			return m_Gifts.FindAll(x => x.m_GiftType == giftType && (giftItemId == null || x.m_GiftItemId == giftItemId));
		}

		// Friends who can be sent this gift; those sent it within m_ResendDelay are left out when asked.
		public List<cSocialPlayer> GetAvailableFriendsToSendGiftsTo(string giftItemId, bool excludeAlreadySent, eGiftType giftType)
		{
			List<cSocialPlayer> friends = new List<cSocialPlayer>();
			int now = Now();
			foreach (cSocialPlayer friend in cSocialPlayerManager.GetInstance().GetFriends())
			{
				string key = GetSentKey(giftItemId, giftType, friend.GetId(eSocialType.SOCIAL_FACEBOOK));
				// A friend is kept when exclusion is off, when this gift was never sent to them,
				// or when the saved time is at least m_ResendDelay old. For example, if it was
				// sent at 1000 and now is 87399, the gap of 86399 excludes them; one second later
				// they are included.
				if (excludeAlreadySent == false || PlayerPrefs.HasKey(key) == false || now - PlayerPrefs.GetInt(key) >= m_ResendDelay)
				{
					friends.Add(friend);
				}
			}
			return friends;
		}

		// When this gift was last sent to this player is saved under this key.
		static string GetSentKey(string giftItemId, eGiftType giftType, string playerId)
		{
			// The enum adds its name, so an item "x" sent as SEND to friend 123 gives
			// "GiftManager_Sent_x_SEND_123".
			return m_SentKey + giftItemId + "_" + giftType + "_" + playerId;
		}

		public void SendGift(List<string> playerIds, string giftItemId, int amount, string title, string body, eGiftType giftType)
		{
			// Nothing is saved or raised when there are no ids or the Facebook manager reports
			// failure. The request data reads "item xamount type", for example "x x3 SEND".
			if (playerIds.Count == 0 || cFacebookManager.GetInstance().SendAppRequest(playerIds.ToArray(), title, body, giftItemId + " x" + amount + " " + giftType) == false)
			{
				return;
			}

			int now = Now();
			for (int i = 0; i < playerIds.Count; ++i)
			{
				// Every recipient gets the same timestamp, which GetAvailableFriendsToSendGiftsTo
				// later compares.
				PlayerPrefs.SetInt(GetSentKey(giftItemId, giftType, playerIds[i]), now);
			}

			if (OnGiftSentSocialInteraction != null)
			{
				OnGiftSentSocialInteraction(giftItemId, amount * playerIds.Count);
			}
		}

		// Accepts a received gift: true when it gives its item (a gift the rules now drop is only deleted).
		public bool ProcessGift(string giftId)
		{
			cReceivedGift gift = m_Gifts.Find(x => x.m_Id == giftId);
			if (gift == null)
			{
				return false;
			}

			// The rules are checked again here, so a gift that was kept at download but is dropped
			// now is deleted without being given.
			bool give = ShouldDeleteGiftImmediatly(gift.m_GiftItemId, gift.m_GiftType, gift.m_SenderId) == false;
			if (give)
			{
				SaveGiftToPlayerData(gift.m_GiftItemId, gift.m_GiftType, gift.m_SenderId);
			}
			// The gift is deleted whether or not it was given. An unknown id has already returned
			// false without touching Facebook.
			DeleteRequestFromFB(giftId);
			return give;
		}

		public void DeleteRequestFromFB(string giftId)
		{
			m_Gifts.RemoveAll(x => x.m_Id == giftId);
			cFacebookManager.GetInstance().DeleteAppRequest(giftId);
		}

		// A request to all friends (Facebook's dialog would let the player pick them).
		public void AskFriendsForHelp(string title, string body, bool translate)
		{
			List<string> ids = new List<string>();
			foreach (cSocialPlayer friend in cSocialPlayerManager.GetInstance().GetFriends())
			{
				ids.Add(friend.GetId(eSocialType.SOCIAL_FACEBOOK));
			}
			// Every friend gets one request, whose data ends with the REQUEST type name.
			cFacebookManager.GetInstance().SendAppRequest(ids.ToArray(), Translate(title, translate), Translate(body, translate), "help " + eGiftType.REQUEST);
		}

		public void InviteFriendsToGame(string title, string body, bool translate)
		{
			List<string> tokens = new List<string>();
			for (int i = 0; i < cFacebookManager.GetInstance().GetNumberOfInvitableFriends(); ++i)
			{
				tokens.Add(cFacebookManager.GetInstance().GetInvitableFriendByIndex(i).m_Id);
			}
			InviteFriendsToGame(title, body, tokens.ToArray(), translate);
		}

		public void InviteFriendsToGame(string title, string body, string[] inviteTokens, bool translate)
		{
			cFacebookManager.GetInstance().SendAppRequest(inviteTokens, Translate(title, translate), Translate(body, translate), "invite");
		}

		public static string Translate(string term, bool translate)
		{
			string translation;
			// Returns the term unchanged when translate is false or the localization has no
			// translation for it.
			return translate && LocalizationManager.TryGetTermTranslation(term, out translation, false) ? translation : term;
		}

		static int Now()
		{
			// Whole seconds since the Unix epoch in UTC, truncated to int.
			return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}

		protected virtual bool ShouldDeleteGiftImmediatly(string soomlaItemID, eGiftType giftType, string senderId)
		{
			// The base class drops nothing and saves nothing; subclasses give these two methods
			// their rules.
			return false;
		}

		protected virtual void SaveGiftToPlayerData(string soomlaItemID, eGiftType giftType, string senderId)
		{
		}
	}
}
