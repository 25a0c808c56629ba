/*
 * Shows one tickable avatar per friend who can currently be sent the configured gift, and sends
 * that gift to the ticked ones. Refresh runs on every enable, and also whenever friend data
 * finishes downloading if m_RefreshScreenOnSuccessfulDownload is set. It grows a pool of avatar
 * items cloned from m_ItemTemplate but never shrinks it, hiding the surplus. SendGifts reads back
 * the active, ticked avatars, so it relies on Refresh having filled them.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ElneRex;
using I2.Loc;
using ElneRex.ZendeNor;
using ElneRex.FFMiniJSON;

namespace ElneRex.Gifting
{
	public class cSendGiftsController : MonoBehaviour
	{
		public GameObject m_ItemTemplate = null;
		public GameObject m_NoFriendsTemplate = null;

		public Transform m_AddItemsToObject = null;

		public GameObject m_SendButtonObject = null;

		public cGiftManager.eGiftType m_GiftType;

		public bool m_UseTranslation = true;
		public string m_SendMessageTitle = "MENU_FREE_GIFT_01";
		public string m_SendMessageBody = "MENU_FREE_GIFT_02";

		public string m_GiftIDToSend = "energy_gift_01"; // Could be "energy_gift_01", or some other ID depending on what's in the gifts json
		public int m_GiftAmountToSend = 1;

		public bool m_RefreshScreenOnSuccessfulDownload = false;

		/// <summary>
		/// Pool of avatar items; entries are only added, and index i shows the i-th friend from the
		/// latest Refresh while i is below that friend count.
		/// </summary>
		List<cSendLivesAvatar> m_AvatarItems = new List<cSendLivesAvatar>();

		void Start()
		{
			// OnDestroy removes the handler under the same flag, so changing the flag after Start
			// leaves this object attached to the static event.
			if (m_RefreshScreenOnSuccessfulDownload == true)
			{
				ElneRex.Sync.cFFDatabaseController.OnDownloadedFriendData += Refresh;
			}
		}

		void OnDestroy()
		{
			if (m_RefreshScreenOnSuccessfulDownload == true)
			{
				ElneRex.Sync.cFFDatabaseController.OnDownloadedFriendData -= Refresh;
			}
		}

		void OnEnable()
		{
			Refresh();
		}

		public void Refresh()
		{
			// Without the manager, the template or the parent there is nothing to build, so the
			// screen is left as it was.
			if (cGiftManager.GetInstance() == null || m_ItemTemplate == null || m_AddItemsToObject == null)
			{
				return;
			}

			// We need to get all the friends that we want to send gifts to
			List<cSocialPlayer> friendsWithoutGift = new List<cSocialPlayer>();
			friendsWithoutGift = cGiftManager.GetInstance().GetAvailableFriendsToSendGiftsTo(m_GiftIDToSend, true, m_GiftType);

			int numberOfFriendsWithoutGift = friendsWithoutGift.Count;
			int numberOfAvatars = m_AvatarItems.Count;

			// We may need more items in our list of avatars
			if(numberOfFriendsWithoutGift == 0)
			{
				for(int avatarIndex = 0; avatarIndex < numberOfAvatars; avatarIndex++)
				{
					m_AvatarItems[avatarIndex].gameObject.SetActive(false);
				}

				if (m_NoFriendsTemplate != null)
				{
					m_NoFriendsTemplate.SetActive(true);
				}

				if (m_SendButtonObject != null)
				{
					m_SendButtonObject.SetActive(false);
				}
			}
			else
			{
				if (m_NoFriendsTemplate != null)
				{
					m_NoFriendsTemplate.SetActive(false);
				}

				if (m_SendButtonObject != null)
				{
					m_SendButtonObject.SetActive(true);
				}

				// Example: 3 pooled avatars and 5 friends clone two more; with 5 pooled and 3
				// friends none are cloned, and avatars 3 and 4 are hidden below.
				while(numberOfAvatars < numberOfFriendsWithoutGift)
				{
					GameObject newItemAsObject = GameObject.Instantiate(m_ItemTemplate) as GameObject;

					RectTransform newItemAsRect = newItemAsObject.GetComponent<RectTransform>();
					// Passing false keeps the template's local layout under the new parent instead
					// of its world position.
					newItemAsRect.SetParent(m_AddItemsToObject, false);

					cSendLivesAvatar newItemAsAvatar = newItemAsObject.GetComponent<cSendLivesAvatar>();

					m_AvatarItems.Add(newItemAsAvatar);

					// Re-reading the count ends the loop once the pool matches the friend count.
					numberOfAvatars = m_AvatarItems.Count;
				}

				for(int avatarIndex = 0; avatarIndex < numberOfAvatars; avatarIndex++)
				{
					if (avatarIndex < numberOfFriendsWithoutGift)
					{
						m_AvatarItems[avatarIndex].gameObject.SetActive(true);
                        m_AvatarItems[avatarIndex].ChangeSocialPlayer(friendsWithoutGift[avatarIndex], eSocialType.SOCIAL_FACEBOOK);
						// Every shown friend starts ticked, so a refresh discards any ticks the
						// player had cleared.
						m_AvatarItems[avatarIndex].SetTicked(true);
					}
					else
					{
						// Deactivate the remainder of them
						m_AvatarItems[avatarIndex].gameObject.SetActive(false);
					}
				}
			}
		}

		public void SendGifts()
		{
			List<string> friendsToSendGiftTo = new List<string>();

			int numberOfAvatars = m_AvatarItems.Count;

			for(int avatarIndex = 0; avatarIndex < numberOfAvatars; avatarIndex++)
			{
				// Hidden pool items still hold their previous player, so the activeSelf check
				// keeps them from being sent a gift.
				if (m_AvatarItems[avatarIndex].gameObject.activeSelf == true && m_AvatarItems[avatarIndex].IsTicked() == true)
				{
					friendsToSendGiftTo.Add(m_AvatarItems[avatarIndex].GetPlayerID());
				}
			}

			// With nobody ticked nothing is sent; the title and body are the configured strings or
			// their translations.
			if (friendsToSendGiftTo.Count > 0)
			{
				string sendMessageTitle = m_SendMessageTitle;
				string sendMessageBody = m_SendMessageBody;

				if (m_UseTranslation)
				{
					sendMessageTitle = cGiftManager.Translate(m_SendMessageTitle, true);
					sendMessageBody = cGiftManager.Translate(m_SendMessageBody, true);
				}

				if (cGiftManager.GetInstance() != null)
				{
					cGiftManager.GetInstance().SendGift(friendsToSendGiftTo, m_GiftIDToSend, m_GiftAmountToSend, sendMessageTitle, sendMessageBody, m_GiftType);
				}
			}
		}
	}
}
