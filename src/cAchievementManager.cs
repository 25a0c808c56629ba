// Stand-in: Game Center / Google Play achievements are not in this build; this wrapper records what the game reports.
using UnityEngine;

/// <summary>
/// Singleton like the other managers. Each public method passes a label to Report, which only logs
/// it, as reported when Google Play or Game Center says the player is signed in.
/// </summary>
public class cAchievementManager : MonoBehaviour
{
	static cAchievementManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static cAchievementManager GetInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new GameObject("cAchievementManager").AddComponent<cAchievementManager>();
		}
		return m_Instance;
	}

	public void CheckPets()
	{
		Report("check pets");
	}

	public void CheckAreas()
	{
		Report("check areas");
	}

	public void UsedLifeline()
	{
		Report("used lifeline");
	}

	public void UsedBoost()
	{
		Report("used boost");
	}

	public void PoppedBubble()
	{
		Report("popped bubble");
	}

	public void GiveLife()
	{
		Report("gave life");
	}

	void Report(string what)
	{
		if (cGoogleServicesManager.GetInstance().IsLoggedIn() || cGameCenterManager.GetInstance().IsLoggedIn())
		{
			Debug.Log("Achievements stand-in: " + what + "; reported");
		}
		else
		{
			Debug.Log("Achievements stand-in: " + what + "; not signed in, not reported");
		}
	}
}
