// Stand-in: the social services (Facebook, Game Center, Google Play, the game's backend) are not in this build; the player and
// friends come from the Facebook and backend stand-ins (cFacebookManager, cFFDatabaseController), which read Social.SocialData.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Social;
using ElneRex.Sync;

namespace ElneRex.ZendeNor
{
	/// <summary>
	/// Singleton: Awake records the scene's instance, and GetInstance adds the component to a new
	/// GameObject when none exists yet. The self player and the friend list are built on first use
	/// and cached in the fields below.
	/// </summary>
	public class cSocialPlayerManager : MonoBehaviour
	{
		/// <summary>
		/// Tie option handed to cSocialPlayer.SortByLeaderboardScore; GetLeaderboard passes
		/// ME_FIRST.
		/// </summary>
		public enum eEqualResult
		{
			ME_FIRST,
			ME_LAST,
		}

		public class cSimplerAES
		{
			/// <summary>
			/// Returns the Base64 form of the text's UTF-8 bytes, for example "ab" becomes "YWI=".
			/// </summary>
			public string Encrypt(string text)
			{
				return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
			}
		}

		public Texture2D m_DefaultTexture;
		public List<cLeaderboardModes> m_LeaderboardModes = new List<cLeaderboardModes>();

		static cSocialPlayerManager m_Instance = null;
		/// <summary>
		/// Created on the first GetMe call and kept for the manager's lifetime.
		/// </summary>
		cSocialPlayer m_Me;
		/// <summary>
		/// Filled by the first GetFriends call made while logged in and never rebuilt, so later
		/// changes to the friend data are not picked up.
		/// </summary>
		List<cSocialPlayer> m_Friends;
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
			// The Facebook account is attached only once, on the first call that finds the player
			// logged in and not yet connected; that same call loads the player's highest level and
			// scores through GetPlayerGameData.
			if (IsConnetedToFacebook() && !m_Me.IsConnectedToSocialService(eSocialType.SOCIAL_FACEBOOK))
			{
				string firstName;
				string lastName;
				SplitName(SocialData.Player.Name, out firstName, out lastName);
				m_Me.AddSocialAccount(eSocialType.SOCIAL_FACEBOOK, SocialData.Player.Id, firstName, lastName, null);
				cFFDatabaseController.GetInstance().GetPlayerGameData(m_Me, SocialData.Player.Id);
			}
			return m_Me;
		}

		// The Facebook friends who play, with their game data from the backend; none while logged out.
		public List<cSocialPlayer> GetFriends()
		{
			// While logged out, each call gets a fresh empty list and the cache stays null, so a
			// later login still builds it.
			if (!IsConnetedToFacebook())
			{
				return new List<cSocialPlayer>();
			}
			if (m_Friends == null)
			{
				m_Friends = new List<cSocialPlayer>();
				foreach (SocialData.Person person in SocialData.Friends)
				{
					string firstName;
					string lastName;
					SplitName(person.Name, out firstName, out lastName);
					cSocialPlayer friend = new cSocialPlayer(eSocialType.SOCIAL_FACEBOOK, person.Id, firstName, lastName, null);
					cFFDatabaseController.GetInstance().GetPlayerGameData(friend, person.Id);
					m_Friends.Add(friend);
				}
			}
			return m_Friends;
		}

		public cSocialPlayer GetFriend(string id)
		{
			return GetFriends().Find(x => x.CheckForID(id));
		}

		/// <summary>
		/// Splits at the first space. "Ann Marie Lee" gives "Ann" and "Marie Lee", a name with no
		/// space is all first name, and null gives two empty strings.
		/// </summary>
		static void SplitName(string name, out string firstName, out string lastName)
		{
			name = name == null ? string.Empty : name;
			int space = name.IndexOf(' ');
			firstName = space < 0 ? name : name.Substring(0, space);
			lastName = space < 0 ? string.Empty : name.Substring(space + 1);
		}

		// The player and friends sorted by their score on a leaderboard, best first.
		public List<cSocialPlayer> GetLeaderboard(string leaderboardName, int historyIndex)
		{
			// Copies the list so that adding the player and sorting leave the cached friend list
			// unchanged.
			List<cSocialPlayer> players = new List<cSocialPlayer>(GetFriends());
			players.Add(GetMe());
			players.Sort(cSocialPlayer.SortByLeaderboardScore(leaderboardName, historyIndex, eEqualResult.ME_FIRST));
			return players;
		}

		public bool IsConnetedToFacebook()
		{
			return cFacebookManager.GetInstance().IsLoggedIn();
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

		/// <summary>
		/// For each mode, sets the entry under the mode's name to a history of HistoryLength empty
		/// score objects plus one empty highscore, replacing any existing entry; keys of other
		/// names are left alone.
		/// </summary>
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
			// Builds " key=value" pairs for the log line, so {level: 3} gives " level=3"; nothing
			// is sent.
			foreach (KeyValuePair<string, object> entry in GetMe().GetPlayerGameData().GetDataForSync())
			{
				data.Append(' ').Append(entry.Key).Append('=').Append(entry.Value);
			}
			Debug.Log("Backend stand-in: database upload of the player's data" + data + "; not connected, not sent");
		}
	}
}
