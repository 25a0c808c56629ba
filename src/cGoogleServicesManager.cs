// Stand-in: Google Play Games is not in this build; this wrapper answers "not logged in" and records the button presses.
using UnityEngine;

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

	public bool IsLoggedIn()
	{
		return false;
	}

	public void DoLogInButtonAction()
	{
		Debug.Log("Google Play stand-in: log in requested; service not available, still logged out");
	}

	public void DoLogOutButtonAction()
	{
		Debug.Log("Google Play stand-in: log out requested");
	}
}
