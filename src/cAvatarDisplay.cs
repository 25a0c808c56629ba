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
	protected eSocialType m_SocialType = eSocialType.SOCIAL_FACEBOOK;
	protected Texture2D m_Texture;

	public void ChangeSocialType(eSocialType socialType)
	{
		m_SocialType = socialType;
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

	public virtual void UpdateName(eSocialType socialType)
	{
		if (m_SocialPlayer == null || m_PlayerName == null)
		{
			return;
		}
		switch (m_NameType)
		{
			case eNameType.FIRST_NAME:
				m_PlayerName.text = m_SocialPlayer.GetFirstName(socialType);
				break;
			case eNameType.LAST_NAME:
				m_PlayerName.text = m_SocialPlayer.GetLastName(socialType);
				break;
			case eNameType.FULL_NAME:
				m_PlayerName.text = m_SocialPlayer.GetFullName(socialType);
				break;
		}
	}

	void SetAvatarSprite()
	{
		if (m_Avatar != null)
		{
			m_Avatar.sprite = m_Texture == null ? null : Sprite.Create(m_Texture, new Rect(0f, 0f, m_Texture.width, m_Texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
