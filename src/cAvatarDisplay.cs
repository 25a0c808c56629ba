/*
 * Shows a social player's avatar in a UI image. ResetToDefault drops the player, shows the
 * manager's default texture and clears both name texts. UpdateAvatar swaps the sprite only when
 * the player yields a texture for the given social type; otherwise the current sprite stays.
 * Subclasses write the names.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ElneRex.ZendeNor;

public class cAvatarDisplay : MonoBehaviour
{
	public Image m_Avatar;
	public TextMeshProUGUI m_PlayerName;
	public TextMeshProUGUI m_AlternateFontText;
	public eNameType m_NameType = eNameType.FIRST_NAME;
	public string m_MyName = string.Empty;

	protected cSocialPlayer m_SocialPlayer;
	protected Texture2D m_Texture;

	// the social type is passed to each update, so nothing is kept
	public void ChangeSocialType(eSocialType socialType)
	{
	}

	public void ResetToDefault()
	{
		m_SocialPlayer = null;
		m_Texture = cSocialPlayerManager.GetInstance().GetDefaultTexture();
		SetAvatarSprite();
		if (m_PlayerName != null)
		{
			m_PlayerName.text = string.Empty;
		}
		if (m_AlternateFontText != null)
		{
			m_AlternateFontText.text = string.Empty;
		}
	}

	public virtual void UpdateAvatar(eSocialType socialType)
	{
		if (m_SocialPlayer != null && m_SocialPlayer.GetAvatar(socialType, ref m_Texture))
		{
			SetAvatarSprite();
		}
	}

	// each display writes its own name text
	public virtual void UpdateName(eSocialType socialType)
	{
	}

	void SetAvatarSprite()
	{
		if (m_Avatar != null)
		{
			// Creates a new sprite each call, covering the whole texture with the pivot at its
			// centre; a null texture clears the image.
			m_Avatar.sprite = m_Texture == null ? null : Sprite.Create(m_Texture, new Rect(0f, 0f, m_Texture.width, m_Texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
