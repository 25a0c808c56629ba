// Stand-in for Soomla's Level (the Soomla SDK is not in this build); see README.
// Its counts are kept in PlayerPrefs, as Soomla keeps them in its local storage, with the list of levels known.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Levelup
{
	public class Level
	{
		const string LevelsKey = "soomla.levelup.levels";
		const string Key = "soomla.levelup.";
		static Dictionary<string, Level> s_Levels = new Dictionary<string, Level>();

		string m_Id;
		bool m_Running;

		public int TimesStarted { get { return Count("started"); } set { SetCount("started", value); } }
		public int TimesPlayed { get { return Count("played"); } set { SetCount("played", value); } }
		public int TimesCompleted { get { return Count("completed"); } set { SetCount("completed", value); } }

		public static Level Get(string levelId)
		{
			Level level;
			if (!s_Levels.TryGetValue(levelId, out level))
			{
				level = new Level();
				level.m_Id = levelId;
				s_Levels[levelId] = level;
			}
			return level;
		}

		int Count(string count)
		{
			return PlayerPrefs.GetInt(Key + m_Id + "." + count);
		}

		void SetCount(string count, int value)
		{
			List<string> ids = GetIds();
			if (!ids.Contains(m_Id))
			{
				ids.Add(m_Id);
				PlayerPrefs.SetString(LevelsKey, string.Join(",", ids));
			}
			PlayerPrefs.SetInt(Key + m_Id + "." + count, value);
		}

		public void Start()
		{
			m_Running = true;
			TimesStarted++;
		}

		public void End(bool completed)
		{
			if (!m_Running)
			{
				return;
			}
			m_Running = false;
			TimesPlayed++;
			if (completed)
			{
				TimesCompleted++;
			}
		}

		// the ids of the levels that have counts
		internal static List<string> GetIds()
		{
			string ids = PlayerPrefs.GetString(LevelsKey);
			return string.IsNullOrEmpty(ids) ? new List<string>() : new List<string>(ids.Split(','));
		}

		internal static void ResetAll()
		{
			foreach (string id in GetIds())
			{
				Level level = Get(id);
				level.TimesStarted = 0;
				level.TimesPlayed = 0;
				level.TimesCompleted = 0;
			}
			s_Levels.Clear();
		}
	}
}
