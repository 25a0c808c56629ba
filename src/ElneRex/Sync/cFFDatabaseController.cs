// Stand-in: the game's backend database is not in this build; nothing is downloaded, so the events never fire.
using System;
using UnityEngine;

namespace ElneRex.Sync
{
	public class cFFDatabaseController : MonoBehaviour
	{
		public static Action OnDownloadedFriendData;
		public static Action OnDownloadedStoreData;

		static cFFDatabaseController m_Instance = null;

		void Awake()
		{
			m_Instance = this;
		}

		public static cFFDatabaseController GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("cFFDatabaseController").AddComponent<cFFDatabaseController>();
			}
			return m_Instance;
		}
	}
}
