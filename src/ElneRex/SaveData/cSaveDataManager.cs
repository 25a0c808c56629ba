/*
 * Lazy singleton that, on first use, writes the current save-data version to PlayerPrefs if none
 * is stored, reads the stored version back and loads the player save component.
 */
using UnityEngine;

namespace ElneRex.SaveData
{
	public class cSaveDataManager
	{
		const int CURRENT_SAVE_DATA_VERSION = 2;
		const string m_VersionKey = "SaveData_Version";

		static cSaveDataManager m_Instance = null;
		int m_Version;

		public static cSaveDataManager GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new cSaveDataManager();
				m_Instance.LoadSaveGame();
			}
			return m_Instance;
		}

		public void LoadSaveGame()
		{
			// A fresh install gets version 2; only saves that already hold the key keep an older
			// number.
			if (!PlayerPrefs.HasKey(m_VersionKey))
			{
				PlayerPrefs.SetInt(m_VersionKey, CURRENT_SAVE_DATA_VERSION);
			}
			m_Version = PlayerPrefs.GetInt(m_VersionKey);
			cSaveDataComponent_Player.GetInstance().Load();
		}

		public void DeleteSave()
		{
			// m_Version is left as it was until LoadSaveGame runs again.
			PlayerPrefs.DeleteKey(m_VersionKey);
			cSaveDataComponent_Player.GetInstance().Delete();
		}

		public int GetSaveDataVersion()
		{
			return m_Version;
		}
	}
}
