/*
 * Holds a flag shared through a static instance. The last Awake wins, and GetInstance creates a
 * new game object when there is none.
 */
using UnityEngine;

public class cDailyPlayEnterTypeCheck : MonoBehaviour
{
	public bool m_EnteredBubbleScreenFromFreeGift = false;

	static cDailyPlayEnterTypeCheck m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static cDailyPlayEnterTypeCheck GetInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new GameObject("cDailyPlayEnterTypeCheck").AddComponent<cDailyPlayEnterTypeCheck>();
		}
		return m_Instance;
	}
}
