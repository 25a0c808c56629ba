// Stand-in for the OS notification service (no native plugin in this build): the OS grants the permission once the player
// allows notifications in the game's request and the rules pass, and refuses it after a denial; kept in PlayerPrefs as the OS keeps it.
using ElneRex;
using UnityEngine;

public class cUserNotificationManager : MonoBehaviour
{
	const string m_PermissionKey = "UserNotificationPermission";

	static cUserNotificationManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	void Start()
	{
		cLocalNotificationManagerRules rules = GetComponent<cLocalNotificationManagerRules>();
		if (rules != null)
		{
			rules.SetupRules();
		}
	}

	public static cUserNotificationManager GetInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new GameObject("cUserNotificationManager").AddComponent<cUserNotificationManager>();
		}
		return m_Instance;
	}

	public bool ArePermissionsGranted()
	{
		return PlayerPrefs.GetInt(m_PermissionKey, 0) == 1;
	}

	public void PlayerResponse_AllowNotifications()
	{
		cLocalNotificationManagerRules rules = GetComponent<cLocalNotificationManagerRules>();
		bool firstRequest = !PlayerPrefs.HasKey(m_PermissionKey);
		if (rules != null && !(firstRequest ? rules.PassRulesForFirstRequest() : rules.PassRulesForReRequest()))
		{
			Debug.Log("Notifications stand-in: the rules hold the OS request back on this platform");
			return;
		}
		PlayerPrefs.SetInt(m_PermissionKey, 1);
		Debug.Log("Notifications stand-in: the OS grants the permission");
	}

	public void PlayerResponse_DenyNotifications()
	{
		PlayerPrefs.SetInt(m_PermissionKey, 0);
		Debug.Log("Notifications stand-in: permission refused");
	}
}
