// Stand-in for Soomla's Level (the Soomla SDK is not in this build); see README.
using System.Collections.Generic;

namespace Soomla.Levelup
{
	public class Level
	{
		static Dictionary<string, Level> s_Levels = new Dictionary<string, Level>();

		bool m_Running;
		public int TimesStarted;
		public int TimesPlayed;
		public int TimesCompleted;

		public static Level Get(string levelId)
		{
			Level level;
			if (!s_Levels.TryGetValue(levelId, out level))
			{
				level = new Level();
				s_Levels[levelId] = level;
			}
			return level;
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

		internal static Dictionary<string, Level> GetAll()
		{
			return s_Levels;
		}

		internal static void ResetAll()
		{
			s_Levels.Clear();
		}
	}
}
