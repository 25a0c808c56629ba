/*
 * Fork condition gating an invite-friends popup on optional Facebook login, last level played,
 * boot count and elapsed time, all kept in PlayerPrefs with times as Unix seconds. Awake records
 * the first boot time on the very first run and otherwise increments the boot counter. Until the
 * popup has been shown once, SolveCondition measures time since first boot; afterwards it measures
 * time since it was last shown. It records the show time whenever it returns true.
 */
using System;
using ElneRex;
using ElneRex.ZendeNor;
using UnityEngine;
using ElneRex.EasyEvent;


public class cShowInviteFriendsEncouragePopup : MonoBehaviour, IForkable 
{
	public bool m_RequireFacebookLogin = false;
	[Tooltip("Minimum level for this to be seen")]
	public int m_MinLevel = 10;
	[Tooltip ("Minimum number of complete, fresh boots required before it's first seen")]
	public int m_MinBoots = 6;
	/// <summary>
	/// The default of 259200 seconds is three days.
	/// </summary>
	[Tooltip ("Minimum time since the first boot")]
	public int m_MinTimeSinceFirstBoot = 259200;
	[Tooltip("Minimum time since we last saw this")]
	public int m_TimeBetweenSuggest = 259200; //72 hours
	const string m_FirstBoot_Key = "InviteSuggest_firstBoot";
	const string m_NumTimesBooted_Key = "InviteSuggest_timesBooted";
	const string m_TimeLastShown_Key = "InviteSuggest_lastShown";
	
	public string GetForkDescription()
	{
		return string.Format("Is Encourage Invite Friends Popup able to show");
	}

	public void Awake()
	{
		
		//first boot key
		if( !PlayerPrefs.HasKey(m_FirstBoot_Key) )
		{
			DateTime epochOrigin = (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
			// Seconds since 1970 UTC, truncated to int because PlayerPrefs stores ints.
			int curTimeSeconds = (int)(DateTime.UtcNow - epochOrigin).TotalSeconds;
			
			PlayerPrefs.SetInt(m_FirstBoot_Key, curTimeSeconds);
			PlayerPrefs.SetInt(m_NumTimesBooted_Key, 1);
			PlayerPrefs.SetInt(m_TimeLastShown_Key, 0); //default to last time shows as never
		}
		else
		{
			int noBoots = PlayerPrefs.GetInt(m_NumTimesBooted_Key, 1);
			PlayerPrefs.SetInt(m_NumTimesBooted_Key, noBoots+1);
		}
		
		
		
	}
	
	public bool SolveCondition()
	{
		bool bTimeReachedToShow = false;
		
		if(m_RequireFacebookLogin && !cSocialPlayerManager.GetInstance().IsConnetedToFacebook())
		{
			return false;
		}
		// The last level played is compared, so replaying a lower level can drop below m_MinLevel.
		int lastLvlCompleted = ElneRex.Main.Get<cBackupManager>().GetLastLevelPlayed();
		if(lastLvlCompleted < m_MinLevel)
		{
			return false;
		}
		
		int noBoots = PlayerPrefs.GetInt(m_NumTimesBooted_Key, 1);
		if(noBoots < m_MinBoots)
		{
			return false;
		}
		
		int timeLastSeen = PlayerPrefs.GetInt(m_TimeLastShown_Key, 0);
		DateTime epochOrigin = (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
		int curTimeSeconds = (int)(DateTime.UtcNow - epochOrigin).TotalSeconds;
		// A stored 0 means never shown, so the first wait counts from first boot.
		if(timeLastSeen == 0)
		{
			int firstBootTime = PlayerPrefs.GetInt(m_FirstBoot_Key, 0);
			if (firstBootTime == 0) //this should never happen, but just in case...
			{
				PlayerPrefs.SetInt(m_FirstBoot_Key, curTimeSeconds);
				return false;
			}
			bTimeReachedToShow = (curTimeSeconds - firstBootTime) > m_MinTimeSinceFirstBoot;
		}
		else
		{
			bTimeReachedToShow = (curTimeSeconds - timeLastSeen) > m_TimeBetweenSuggest;
		}
		
		// The show time is written during the check itself, so this returns true at most once per
		// wait period.
		if(bTimeReachedToShow)
		{
			PlayerPrefs.SetInt (m_TimeLastShown_Key, curTimeSeconds);
			return true;
		}
		
		return false;
	}
}
