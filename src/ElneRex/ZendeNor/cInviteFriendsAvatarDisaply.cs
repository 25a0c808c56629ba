/*
 * Shows one invitable Facebook friend as a list item, with their avatar, their name and a tick
 * flag that marks whether to invite them. ChangeSocialPlayer binds the friend and pulls in the
 * avatar and the name. Update then checks the friend's dirty flag every frame, so an avatar that
 * arrives later is redrawn once. The tick changes only through ToggleTick or SetTicked, and both
 * keep the tick icon in step.
 */
using UnityEngine;
using ElneRex.Gifting;

namespace ElneRex.ZendeNor
{
	public class cInviteFriendsAvatarDisaply : cAvatarDisplay
	{
		/// <summary>
		/// Set by ChangeSocialPlayer; while null the item shows defaults, IsPlayerValid is false
		/// and the invite token is empty.
		/// </summary>
		private cFacebookManager.cFBInvitableFriends m_InvitableFriend = null;

		[TooltipAttribute("For detecting the touch for turning the tick on and off")]
		public RectTransform m_TickRect;

		[TooltipAttribute("The actual tick image")]
		public GameObject m_TickIcon;

		/// <summary>
		/// Starts true, but the icon is only synced once SetTicked or ToggleTick runs.
		/// </summary>
		private bool m_IsTicked = true;

		void Update()
		{
			if (m_InvitableFriend != null)
			{
				if (m_InvitableFriend.m_AvatarDirty == true)
				{
					UpdateAvatar(eSocialType.SOCIAL_FACEBOOK);
					// Cleared after redrawing so the sprite is rebuilt once per change rather than
					// every frame.
					m_InvitableFriend.m_AvatarDirty = false;
                }
			}

		}

		public void ChangeSocialPlayer(cFacebookManager.cFBInvitableFriends invitableFriend , eSocialType socialType)
		{
			m_SocialPlayer = null;
			m_InvitableFriend = invitableFriend;
		
			if ( m_InvitableFriend == null )
			{
				// With no friend the item resets to its default look and skips the avatar and name
				// lookups.
				ResetToDefault();
				return;
			}

			ChangeSocialType( socialType );
			UpdateAvatar(socialType);
			UpdateName(socialType);
		}


		public void UpdateName(eSocialType socialType)
		{
			if (m_InvitableFriend != null)
			{
				if (m_PlayerName != null)
				{
					if (m_NameType == eNameType.FIRST_NAME)
					{
						// FIRST_NAME keeps the text before the first space, so "Ann Lee Smith"
						// gives "Ann".
						string[] tokens = m_InvitableFriend.m_Name.Split(' ');
						m_PlayerName.text = tokens[0];
                    }
					else if (m_NameType == eNameType.LAST_NAME)
					{
						string[] tokens = m_InvitableFriend.m_Name.Split(' ');
						int n = tokens.Length;
						// Split always returns at least one token, so n is at least 1; "Ann Lee
						// Smith" gives "Smith".
						m_PlayerName.text = tokens[Mathf.Max(0, n-1)];
                    }
					else
					{
						m_PlayerName.text = m_InvitableFriend.m_Name;
					}
				}
			}

			if ((m_AlternateFontText != null) && (m_PlayerName != null))
			{
				// The mesh is rebuilt first so textInfo reflects the new text before glyphs are
				// checked.
				m_PlayerName.ForceMeshUpdate();
			
				// Only one of the two text fields shows the name: if the main font lacks a glyph,
				// the name moves to the alternate field and the main field is emptied.
				if (m_PlayerName.textInfo.containsMissingCharacters == true)
				{
					m_AlternateFontText.text = m_PlayerName.text;
					m_PlayerName.text        = string.Empty;
				}
				else
				{
					m_AlternateFontText.text = string.Empty;
				}
			}
		}

		public void UpdateAvatar(eSocialType socialType)
		{
			if (m_InvitableFriend != null)
			{
				if ((m_Avatar != null) && (m_InvitableFriend.GetAvatar(socialType, ref m_Texture) == true))
				{
					// The sprite spans the whole texture with a centred pivot and is built only
					// when GetAvatar reports success.
					m_Avatar.sprite = Sprite.Create(m_Texture, new Rect(0f, 0f, (float)m_Texture.width, (float)m_Texture.height), new Vector2(.5f, .5f));
				}
			}
		}

		public bool IsPlayerValid()
		{
			return m_InvitableFriend != null;
		}

		public string GetPlayerInviteToken()
		{
			if (IsPlayerValid() == true)
			{
				return m_InvitableFriend.m_Id;
			}

			return  string.Empty;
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

		private void UpdateTickIcon()
		{
			if (m_TickIcon != null)
			{
				if (m_TickIcon.activeSelf != m_IsTicked)
				{
					m_TickIcon.SetActive(m_IsTicked);
				}
			}
		}
	}

}
