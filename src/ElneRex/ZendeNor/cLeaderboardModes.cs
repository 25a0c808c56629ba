/*
 * Serializable settings for one leaderboard: its name, whether it is a weekly tournament, and how
 * many periods of history to keep; the properties only expose these fields.
 */
using UnityEngine;

namespace ElneRex.ZendeNor
{
	[System.Serializable]
	public class cLeaderboardModes
	{
		public string m_LeaderboardName = string.Empty;
		public bool m_IsWeeklyTournament = false;
		[Tooltip("Must be at least 1. Defines how long the board is kept in history (useful for weekly tournaments etc)")]
		public int m_HistoryLength = 5;
		/// <summary>
		/// This field is private and has no SerializeField attribute, so Unity does not serialize
		/// it and it starts at -1 on each load. Only the property below reads or writes it.
		/// </summary>
		int m_ShowWeeklyLeaderboardIndex = -1;

		public string Name
		{
			get { return m_LeaderboardName; }
		}

		public bool IsWeeklyTournament
		{
			get { return m_IsWeeklyTournament; }
		}

		public int HistoryLength
		{
			get { return m_HistoryLength; }
		}

		public int ShowWeeklyLeaderboardIndex
		{
			get { return m_ShowWeeklyLeaderboardIndex; }
			set { m_ShowWeeklyLeaderboardIndex = value; }
		}
	}
}
