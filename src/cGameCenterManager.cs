// Stand-in: Game Center is not in this build; signed in or not as the social stand-in's data file (Social.SocialData) says.
using UnityEngine;
using Social;

public class cGameCenterManager : MonoBehaviour
{
	static cGameCenterManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static cGameCenterManager GetInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new GameObject("cGameCenterManager").AddComponent<cGameCenterManager>();
		}
		return m_Instance;
	}

	public bool IsLoggedIn()
	{
		return SocialData.GameCenterSignedIn;
	}
}
