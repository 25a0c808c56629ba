/*
 * Lazily created singleton holding player save data in PlayerPrefs: a liked-page flag and a list
 * of gift sender keys. GetInstance loads on first use; SetLikedFBPage and SaveGiftSender write
 * both keys back at once, while Delete removes the keys and resets memory.
 */
using System.Collections.Generic;
using UnityEngine;
using ElneRex.Gifting;

public class cSaveDataComponent_Player
{
	public class cPlayerSaveData
	{
		public bool m_LikedFBPage;
		public List<string> m_GiftSenders = new List<string>();

		public bool IsGiftUnique(string giftItemId, cGiftManager.eGiftType giftType, string senderId)
		{
			// The key is item, type as its integer, and sender joined by slashes: item "a", type
			// value 2 and sender "s" give "a/2/s".
			return !m_GiftSenders.Contains(giftItemId + "/" + (int)giftType + "/" + senderId);
		}

		public void SaveGiftSender(string giftItemId, cGiftManager.eGiftType giftType, string senderId)
		{
			if (IsGiftUnique(giftItemId, giftType, senderId))
			{
				m_GiftSenders.Add(giftItemId + "/" + (int)giftType + "/" + senderId);
				// Saving goes through the singleton, so it writes the singleton's data.
				GetInstance().Save();
			}
		}
	}

	const string m_LikedFBPageKey = "SaveData_Player_LikedFBPage";
	const string m_GiftSendersKey = "SaveData_Player_GiftSenders";

	static cSaveDataComponent_Player m_Instance = null;
	cPlayerSaveData m_SaveData = new cPlayerSaveData();

	public static cSaveDataComponent_Player GetInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new cSaveDataComponent_Player();
			m_Instance.Load();
		}
		return m_Instance;
	}

	public cPlayerSaveData GetSaveData()
	{
		return m_SaveData;
	}

	public void SetLikedFBPage()
	{
		m_SaveData.m_LikedFBPage = true;
		Save();
	}

	public void Load()
	{
		m_SaveData = new cPlayerSaveData();
		// A missing key reads as 0, meaning not liked.
		m_SaveData.m_LikedFBPage = PlayerPrefs.GetInt(m_LikedFBPageKey, 0) == 1;
		string senders = PlayerPrefs.GetString(m_GiftSendersKey, string.Empty);
		if (senders.Length > 0)
		{
			// Entries are newline-joined on save; an empty string is skipped so no blank entry is
			// added.
			m_SaveData.m_GiftSenders.AddRange(senders.Split('\n'));
		}
	}

	public void Delete()
	{
		PlayerPrefs.DeleteKey(m_LikedFBPageKey);
		PlayerPrefs.DeleteKey(m_GiftSendersKey);
		m_SaveData = new cPlayerSaveData();
	}

	void Save()
	{
		// Both keys are written on every save, whichever field changed.
		PlayerPrefs.SetInt(m_LikedFBPageKey, m_SaveData.m_LikedFBPage ? 1 : 0);
		PlayerPrefs.SetString(m_GiftSendersKey, string.Join("\n", m_SaveData.m_GiftSenders.ToArray()));
	}
}
