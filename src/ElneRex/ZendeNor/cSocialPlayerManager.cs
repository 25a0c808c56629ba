// Stand-in: the social services (Facebook, Game Center, Google Play, the game's backend) are not in this build; this manager knows only the local player.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ElneRex.ZendeNor
{
	public class cSocialPlayerManager : MonoBehaviour
	{
		public enum eEqualResult
		{
			ME_FIRST,
			ME_LAST,
		}

		public class cSimplerAES
		{
			public string Encrypt(string text)
			{
				return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
			}
		}

		public Texture2D m_DefaultTexture;
		public List<cLeaderboardModes> m_LeaderboardModes = new List<cLeaderboardModes>();

		static cSocialPlayerManager m_Instance = null;
		cSocialPlayer m_Me;
		cSimplerAES m_Encryption = new cSimplerAES();

		void Awake()
		{
			m_Instance = this;
		}

		public static cSocialPlayerManager GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("cSocialPlayerManager").AddComponent<cSocialPlayerManager>();
			}
			return m_Instance;
		}

		public cSocialPlayer GetMe()
		{
			if (m_Me == null)
			{
				m_Me = new cSocialPlayer(eSocialType.SOCIAL_SELF, "self", string.Empty, string.Empty, null);
			}
			return m_Me;
		}

		public bool IsConnetedToFacebook()
		{
			return false;
		}

		public bool HasDefaultTexture()
		{
			return m_DefaultTexture != null;
		}

		public Texture2D GetDefaultTexture()
		{
			return m_DefaultTexture;
		}

		public cSimplerAES GetSimplerAESEncryption()
		{
			return m_Encryption;
		}

		public cLeaderboardModes GetLeaderboardMode(string leaderboardName)
		{
			return m_LeaderboardModes.Find(x => x.Name == leaderboardName);
		}

		public void BuildLeaderboards(ref Dictionary<string, List<cSocialPlayerScores>> scores, ref Dictionary<string, cSocialPlayerScores> highscores)
		{
			foreach (cLeaderboardModes mode in m_LeaderboardModes)
			{
				List<cSocialPlayerScores> history = new List<cSocialPlayerScores>();
				for (int i = 0; i < mode.HistoryLength; i++)
				{
					history.Add(new cSocialPlayerScores());
				}
				scores[mode.Name] = history;
				highscores[mode.Name] = new cSocialPlayerScores();
			}
		}

		public void SetHasReceivedNewWeeklyHighscore(cSocialPlayer player, int score)
		{
			Debug.Log("Social stand-in: new weekly highscore " + score);
		}

		public void RequestDatabaseUpload()
		{
			StringBuilder data = new StringBuilder();
			foreach (KeyValuePair<string, object> entry in GetMe().GetPlayerGameData().GetDataForSync())
			{
				data.Append(' ').Append(entry.Key).Append('=').Append(entry.Value);
			}
			Debug.Log("Backend stand-in: database upload of the player's data" + data + "; not connected, not sent");
		}
	}
}
