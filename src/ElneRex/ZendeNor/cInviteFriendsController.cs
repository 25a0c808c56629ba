/*
 * Fills a panel with one pooled avatar item per invitable Facebook friend and sends invites to the
 * ticked ones. Refresh picks one of three states: waiting while the friend list downloads, no
 * friends, or the list. While waiting it sets a flag that Update polls, so Refresh runs again once
 * the download ends. The item pool only grows, and surplus items are hidden rather than destroyed.
 * SendInvite gathers the ids of active, ticked items and passes them with the title and body keys
 * to the gift manager.
 */
using UnityEngine;
using ElneRex.Gifting;
using System.Collections.Generic;

namespace ElneRex.ZendeNor
{
	public class cInviteFriendsController : MonoBehaviour
	{
		public GameObject m_ItemTemplate;
		public GameObject m_NoFriendsTemplate;
		public GameObject m_PleaseWaitTemplate;
		public Transform m_AddItemsToObject;

		public GameObject m_SendButtonObject;

		public string m_SendMessageTitle = "FRD_INV_FB_HEADING_02";
		public string m_SendMessageBody  = "FRD_INV_FB_TEXT_01";

		/// <summary>
		/// Set only in the waiting branch of Refresh; Update clears it and calls Refresh once the
		/// download has finished.
		/// </summary>
		private bool m_WaitingForUpdate = false;

		public bool m_TickAllByDefault  = true;

		/// <summary>
		/// State of the tick-all box; ticking items one by one does not change it.
		/// </summary>
		private bool m_TickAll = false;
		public GameObject m_TickAllBox;
		public GameObject m_TickAllIcon;

		private List<cInviteFriendsAvatarDisaply> m_AvatarItems = new List<cInviteFriendsAvatarDisaply>();

		void OnEnable()
		{
			// Refresh gives items m_TickAllByDefault directly, and the box state is then reset to
			// match.
			Refresh();

			m_TickAll = m_TickAllByDefault;
			SetTickAllStatus();
        }

		void Update()
		{
			if (m_WaitingForUpdate == true)
			{
				if (cFacebookManager.GetInstance().IsDownloadingInvitableFriends() == false)
				{
					m_WaitingForUpdate = false;
					Refresh();
				}
			}
		}

		public void Refresh()
		{
			// Without a manager, template or parent the panel is left as it is and no retry is
			// scheduled.
			if (( cFacebookManager.GetInstance() == null) ||
			    ( m_ItemTemplate == null) ||
			    ( m_AddItemsToObject == null))
			{
				return;
			}

			if (cFacebookManager.GetInstance().IsDownloadingInvitableFriends() == true)
			{
				m_WaitingForUpdate = true;
				
				if ( m_PleaseWaitTemplate != null)
				{
					m_PleaseWaitTemplate.SetActive(true);
				}
				
				if ( m_NoFriendsTemplate != null)
				{
					m_NoFriendsTemplate.SetActive(false);
				}
				
				if ( m_SendButtonObject != null)
				{
					m_SendButtonObject.SetActive(false);
				}

				ShowTickAllBox(false);
				
				// Make all avatars disabled...
				int iAvatars = m_AvatarItems.Count;

				// Items are hidden, not destroyed, so the next Refresh can reuse them.
				for (int t = 0; t < iAvatars; t++)
				{
					m_AvatarItems[t].gameObject.SetActive(false);
				}
				return;
			}

			int iRequiredItems = cFacebookManager.GetInstance().GetNumberOfInvitableFriends();
			int iCurrentItems  = m_AvatarItems.Count;

			if (iRequiredItems == 0)
			{
				for ( int t = 0; t < iCurrentItems ; t++)
				{
					m_AvatarItems[t].gameObject.SetActive(false);
				}

				if ( m_PleaseWaitTemplate!=null)
				{
					m_PleaseWaitTemplate.SetActive(false);
                }

				if ( m_NoFriendsTemplate != null)
				{
					m_NoFriendsTemplate.SetActive(true);
				}

				if ( m_SendButtonObject != null)
				{
					m_SendButtonObject.SetActive(false);
				}

				ShowTickAllBox(false);
			}

			else
			{
				if (m_PleaseWaitTemplate!=null)
				{
					m_PleaseWaitTemplate.SetActive(false);
				}
				
				if ( m_NoFriendsTemplate != null)
				{
					m_NoFriendsTemplate.SetActive(false);
				}

				if ( m_SendButtonObject != null)
				{
					m_SendButtonObject.SetActive(true);
				}

				ShowTickAllBox(true);

				// Instantiate more items to meet the minimum requirement
				for (/**/; iCurrentItems < iRequiredItems; iCurrentItems++)
				{
					// Only the shortfall is created: with a pool of 5 and 8 friends, three items
					// become indices 5–7. Passing false to SetParent keeps the template's local
					// layout.
					GameObject newItemObject     = (GameObject)Object.Instantiate(m_ItemTemplate);
					RectTransform rectTransform = newItemObject.GetComponent<RectTransform>();
					rectTransform.SetParent(m_AddItemsToObject, false);

					cInviteFriendsAvatarDisaply avatar = newItemObject.GetComponent<cInviteFriendsAvatarDisaply>();
					// The pool grows here and never shrinks.
					m_AvatarItems.Add( avatar );
				}

				// Make the required (x) items visible...
				for (int t = 0; t < iCurrentItems; t++)
				{
					// If within the required items...
					if (t < iRequiredItems)
					{
						m_AvatarItems[t].gameObject.SetActive(true);
						// Every refresh rebinds the friend and resets the tick to
						// m_TickAllByDefault, so earlier manual ticks are lost.
						m_AvatarItems[t].ChangeSocialPlayer( cFacebookManager.GetInstance().GetInvitableFriendByIndex(t), eSocialType.SOCIAL_FACEBOOK );
						m_AvatarItems[t].SetTicked(m_TickAllByDefault);
					}
					// Otherwise disable...
					else
					{
						// After growing, iCurrentItems equals the larger of pool and friend count:
						// with a pool of 10 and 6 friends, items 0–5 are shown and 6–9 hidden.
						m_AvatarItems[t].gameObject.SetActive(false);
					}
				}
			}
		}

		public void SendInvite()
		{
			List<string> idsToSendTo = new List<string>();

			// For each player in the list...
			int iPlayers = m_AvatarItems.Count;

			for (int i = 0; i < iPlayers; i++)
			{
				// If the player object is active...
				if ((m_AvatarItems[i].gameObject.activeSelf == true) && (m_AvatarItems[i].gameObject.activeSelf == true))
				{
					// if this player is 'ticked'
					if (m_AvatarItems[i].IsTicked() == true)
					{
						// GetPlayerInviteToken returns the friend's id, or an empty string if no
						// friend is bound.
						idsToSendTo.Add(m_AvatarItems[i].GetPlayerInviteToken());
					}
				}
			}

			// Nothing is sent when no active item is ticked.
			if (idsToSendTo.Count > 0)
			{
				cGiftManager.GetInstance().InviteFriendsToGame(m_SendMessageTitle, m_SendMessageBody, idsToSendTo.ToArray(), true);
			}
		}

		public void ToggleTickAll()
		{
			// The flag is flipped on its own rather than read from the items, and only active
			// items are set; hidden items keep their tick until Refresh rebinds them.
			m_TickAll = !m_TickAll;

			int iAvatarCount = m_AvatarItems.Count;

			for ( int i = 0; i < iAvatarCount; i++ )
			{
				if (m_AvatarItems[i].gameObject.activeSelf == true)
				{
					m_AvatarItems[i].SetTicked(m_TickAll);
				}
			}

			SetTickAllStatus();
		}

		private void SetTickAllStatus()
		{
			if (m_TickAllIcon != null)
			{
				// The icon mirrors m_TickAll, not the actual tick state of the items.
				m_TickAllIcon.gameObject.SetActive(m_TickAll);
			}
        }

		private void ShowTickAllBox(bool show)
		{
			if (m_TickAllBox != null)
			{
				m_TickAllBox.gameObject.SetActive(show);
				// The icon is synced each time the box is shown or hidden.
				SetTickAllStatus();
			}
		}
	}
}
