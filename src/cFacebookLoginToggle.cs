/*
 * Shows or hides the logged-in, logged-out and invite objects by polling the manager's login state
 * every m_CheckFrequency seconds rather than every frame.
 */
using UnityEngine;

using ElneRex.ZendeNor;

using ElneRex. EasyEvent;

public class cFacebookLoginToggle : MonoBehaviour
{
	public GameObject m_LoggedInObject;
	public GameObject m_LoggedOutObject;
	public GameObject m_InviteFriendsObject;

	private bool m_IsLoggedIn = false;

	private float m_Timer = 0f;
	public float m_CheckFrequency = 0.5f;

	void Start()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		DoUpdate();
	}

	/// <summary>
	/// Main update, duh.
	/// </summary>
	private void DoUpdate()
	{
		m_Timer += Time.deltaTime;

		if (m_Timer >= m_CheckFrequency)
		{
			cFacebookManager tFacebookManager = cFacebookManager.GetInstance();

			if (tFacebookManager != null)
			{
				// The timer resets only once a manager exists, so while there is none the check
				// retries every frame.
				m_Timer = 0f;

				if (tFacebookManager.IsLoggedIn())
				{
					m_IsLoggedIn = true;
					UpdateObjects();
					
				}
				else if (!tFacebookManager.IsLoggingIn())
				{
					m_IsLoggedIn = false;
					UpdateObjects();
					
				}

			}

		}
	}

	private void UpdateObjects()
	{
		if (m_LoggedInObject.activeSelf != m_IsLoggedIn)
		{
			m_LoggedInObject.SetActive(m_IsLoggedIn);
		}

		// The logged-out object is shown for the opposite state, and each SetActive call happens
		// only when the state actually differs.
		if (m_LoggedOutObject.activeSelf == m_IsLoggedIn)
		{
			m_LoggedOutObject.SetActive(!m_IsLoggedIn);
		}

		if (m_InviteFriendsObject != null && m_InviteFriendsObject.activeSelf != m_IsLoggedIn)
		{
			m_InviteFriendsObject.SetActive(m_IsLoggedIn);
		}
	}

}
