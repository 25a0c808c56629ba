/*
 * An avatar entry for a gift list that can be ticked on or off and shows a caption built from a
 * template, with the friend's name in place of [player]. The list controllers set its player and
 * tick it, then read IsTicked and GetPlayerID when sending.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using ElneRex;
using I2.Loc;
using ElneRex.ZendeNor;

namespace ElneRex.Gifting
{
	public class cSendLivesAvatar : cAvatarDisplay
	{
		[Tooltip("For detecting the touch for turning the tick on and off")]
		public RectTransform m_TickRect = null;

		[Tooltip("The actual tick image")]
		public GameObject m_TickIcon = null;

		public string m_DisplayText = "MENU_SEND_LIVES_04";
		public bool m_TranslateText = true;

		/// <summary>
		/// Starts ticked; UpdateTickIcon keeps m_TickIcon's active state equal to this value.
		/// </summary>
		bool m_IsTicked = true;

        public void ChangeSocialPlayer(cSocialPlayer socialPlayer, eSocialType socialType)
        {
            m_SocialPlayer = socialPlayer;

            // A null player takes the ResetToDefault path and skips the name and avatar updates.
            if (m_SocialPlayer == null)
            {
                ResetToDefault();
            }
            else
            {
                UpdateName(socialType);
                ChangeSocialType(socialType);
                UpdateAvatar(socialType);
                // The name is written both before and after the type and avatar changes, so the
                // final text reflects whatever those calls set.
                UpdateName(socialType);
            }
        }

        public override void UpdateName(eSocialType socialType)
		{
			if (m_SocialPlayer != null && m_PlayerName != null)
			{
				string textToDisplay = m_DisplayText;

				if (m_TranslateText)
				{
					textToDisplay = cGiftManager.Translate(m_DisplayText, true);
				}

				// The local player's own entry uses m_MyName when that is set, and otherwise falls
				// through to the name-type switch like any friend.
				if (m_SocialPlayer == cSocialPlayerManager.GetInstance().GetMe() && !System.String.IsNullOrEmpty(m_MyName))
				{
					textToDisplay = textToDisplay.Replace("[player]", m_MyName);
				}
				else
				{
					// An m_NameType outside these three cases leaves [player] in the text.
					switch (m_NameType)
					{
					case eNameType.FIRST_NAME:
						textToDisplay = textToDisplay.Replace("[player]", m_SocialPlayer.GetFirstName(socialType));
						break;
					case eNameType.LAST_NAME:
						textToDisplay = textToDisplay.Replace("[player]", m_SocialPlayer.GetLastName(socialType));
						break;
					case eNameType.FULL_NAME:
						textToDisplay = textToDisplay.Replace("[player]", m_SocialPlayer.GetFullName(socialType));
						break;
					}
				}

				m_PlayerName.text = textToDisplay;
			}

			if (m_AlternateFontText != null && m_PlayerName != null)
			{
				// The mesh is rebuilt first so textInfo reflects the new text; if the font lacks
				// glyphs the text moves to m_AlternateFontText and the main label is blanked,
				// otherwise the alternate label is cleared.
				m_PlayerName.ForceMeshUpdate();
                // Does the text contain missing characters?
                if (m_PlayerName.textInfo.containsMissingCharacters)
				{
					m_AlternateFontText.text = m_PlayerName.text;
					m_PlayerName.text = String.Empty;
				}
				else
				{
					m_AlternateFontText.text = String.Empty;
				}
			}

			// fix for weird bug where we find empty waiting to name things
			if(m_PlayerName != null && m_PlayerName.text.StartsWith("WaitingForName"))
			{
				m_PlayerName.text = "Waiting For Name";
				m_PlayerName.ForceMeshUpdate();
			}
		}

		public string GetPlayerID()
		{
            // Needs a non-null player, as set by ChangeSocialPlayer, and asks for the Facebook id
            // to match the social type the controllers pass in.
            return m_SocialPlayer.GetId(eSocialType.SOCIAL_FACEBOOK);
		}

		public bool IsTicked()
		{
			return m_IsTicked;
		}

		public void ToggleTick()
		{
			m_IsTicked = !m_IsTicked;

			UpdateTickIcon();
		}

		public void SetTicked(bool ticked)
		{
			m_IsTicked = ticked;

			UpdateTickIcon();
		}

		void UpdateTickIcon()
		{
			if (m_TickIcon != null && m_TickIcon.activeSelf != m_IsTicked)
			{
				m_TickIcon.SetActive(m_IsTicked);
			}
		}
	}
}
