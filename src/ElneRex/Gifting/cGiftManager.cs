// Stand-in: Facebook gifting is not in this build; this manager has no friends and no gifts, and records what the game sends.
using System;
using System.Collections.Generic;
using UnityEngine;
using ElneRex.ZendeNor;

namespace ElneRex.Gifting
{
	public class cGiftManager : MonoBehaviour
	{
		public enum eGiftType
		{
			SEND,
			REQUEST,
			Request = REQUEST,
		}

		public static Action OnGiftsDownloaded;
		public static Action<string, int> OnGiftSentSocialInteraction;

		static cGiftManager m_Instance = null;

		void Awake()
		{
			m_Instance = this;
		}

		public static cGiftManager GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("cGiftManager").AddComponent<cGiftManager>();
			}
			return m_Instance;
		}

		public bool AreThereGiftsToShow()
		{
			return false;
		}

		public int GetNumberOfUnprocessedGifts(eGiftType giftType, string giftItemId)
		{
			return 0;
		}

		public string GetGiftIdAtIndex(int index, eGiftType giftType)
		{
			return null;
		}

		public cSocialPlayer GetPlayerAtIndex(int index, eGiftType giftType)
		{
			return null;
		}

		public List<cSocialPlayer> GetAvailableFriendsToSendGiftsTo(string giftItemId, bool excludeAlreadySent, eGiftType giftType)
		{
			return new List<cSocialPlayer>();
		}

		public bool ProcessGift(string giftId)
		{
			return false;
		}

		public void SendGift(List<string> playerIds, string giftItemId, int amount, string title, string body, eGiftType giftType)
		{
			Debug.Log("Facebook stand-in: send gift " + giftItemId + " x" + amount + " (" + giftType + ") to " + string.Join(",", playerIds.ToArray()) + " \"" + title + "\" \"" + body + "\"; not logged in, not sent");
		}

		public void DeleteRequestFromFB(string giftId)
		{
			Debug.Log("Facebook stand-in: delete request " + giftId);
		}

		public void AskFriendsForHelp(string title, string body, bool translate)
		{
			Debug.Log("Facebook stand-in: ask friends for help \"" + title + "\" \"" + body + "\"; not logged in, not sent");
		}

		public void InviteFriendsToGame(string title, string body, bool translate)
		{
			InviteFriendsToGame(title, body, new string[0], translate);
		}

		public void InviteFriendsToGame(string title, string body, string[] inviteTokens, bool translate)
		{
			Debug.Log("Facebook stand-in: invite friends [" + string.Join(",", inviteTokens) + "] \"" + title + "\" \"" + body + "\"; not logged in, not sent");
		}

		protected virtual bool ShouldDeleteGiftImmediatly(string soomlaItemID, eGiftType giftType, string senderId)
		{
			return false;
		}

		protected virtual void SaveGiftToPlayerData(string soomlaItemID, eGiftType giftType, string senderId)
		{
		}
	}
}
