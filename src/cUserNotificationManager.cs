// Stand-in: the OS notification service is not in this build; permissions are never granted and the player's answer is recorded.
using UnityEngine;

public class cUserNotificationManager : MonoBehaviour
{
	static cUserNotificationManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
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
		return false;
	}

	public void PlayerResponse_AllowNotifications()
	{
		Debug.Log("Notifications stand-in: player allowed notifications; no OS service, permission not granted");
	}

	public void PlayerResponse_DenyNotifications()
	{
		Debug.Log("Notifications stand-in: player denied notifications");
	}
}
