// Stand-in: the game's backend database is not in this build; the players' game data (highest level, scores) is read
// from the social stand-in's data file (Social.SocialData), and the friend data counts as downloaded at start.
using System;
using System.Collections.Generic;
using UnityEngine;
using Social;
using ElneRex.ZendeNor;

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

		void Start()
		{
			if (cFacebookManager.GetInstance().IsLoggedIn() && OnDownloadedFriendData != null)
			{
				OnDownloadedFriendData();
			}
		}

		public static cFFDatabaseController GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("cFFDatabaseController").AddComponent<cFFDatabaseController>();
			}
			return m_Instance;
		}

		// The highest level and leaderboard scores the backend holds for a player.
		public void GetPlayerGameData(cSocialPlayer player, string id)
		{
			SocialData.Person person = SocialData.Player.Id == id ? SocialData.Player : SocialData.Friends.Find(x => x.Id == id);
			if (person == null)
			{
				return;
			}
			player.GetPlayerGameData().UpdateHighestLevel(person.HighestLevel, cSocialPlayerGameData.eUpdateDataRules.ALWAYS);
			foreach (KeyValuePair<string, int> score in person.Scores)
			{
				player.SetScoreFromExternalSource(score.Value, score.Key);
			}
		}
	}
}
