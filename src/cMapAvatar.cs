/*
 * Map avatar that remembers which social player it shows, so callers can test identity by
 * reference; the social type argument is ignored.
 */
using UnityEngine;
using ElneRex.ZendeNor;

public class cMapAvatar : MonoBehaviour
{
	private cSocialPlayer m_SocialPlayer;

	public void ChangeSocialPlayer(cSocialPlayer socialPlayer, eSocialType socialType)
	{
		m_SocialPlayer = socialPlayer;
	}

	public bool CheckIsSocialPlayer(cSocialPlayer socialPlayer)
	{
		return m_SocialPlayer == socialPlayer;
	}
}
