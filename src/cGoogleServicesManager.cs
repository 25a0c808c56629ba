// Stand-in: Google Play Games is not in this build; signed in or out as the social stand-in's data file (Social.SocialData) says,
// until the game asks to log in or out.
using UnityEngine;
using Social;

public class cGoogleServicesManager : MonoBehaviour
{
	static cGoogleServicesManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static cGoogleServicesManager GetInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new GameObject("cGoogleServicesManager").AddComponent<cGoogleServicesManager>();
		}
		return m_Instance;
	}

	const string m_FirstLoginKey = "GooglePlay_LoggedInBefore";

	public bool IsLoggedIn()
	{
		return SocialData.GooglePlaySignedIn;
	}

	public void DoLogInButtonAction()
	{
		SocialData.GooglePlaySignedIn = true;
		Debug.Log("Google Play stand-in: logged in");
		if (PlayerPrefs.GetInt(m_FirstLoginKey, 0) == 0)
		{
			PlayerPrefs.SetInt(m_FirstLoginKey, 1);
			if (cNativeSocialManager.OnFirstEverAuthenticatedSuccess != null)
			{
				cNativeSocialManager.OnFirstEverAuthenticatedSuccess();
			}
		}
	}

	public void DoLogOutButtonAction()
	{
		SocialData.GooglePlaySignedIn = false;
		Debug.Log("Google Play stand-in: logged out");
	}
}
