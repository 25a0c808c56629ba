/*
 * Decides whether to show the area-unlocked popup. It returns true only when the level after the
 * last one played is a listed unlock point, is valid, has no stored seen flag and has no positive
 * high score. On true it saves the matching index and the level's seen flag to PlayerPrefs, so
 * later calls for that level return false.
 */
using System.Text;

using UnityEngine;
using ElneRex;
using ElneRex.EasyEvent;

public class cAreaUnlockedPopupCondition : MonoBehaviour, IForkable
{
	private const string m_PrefUnlockKey 		= "pref_area_unlock_shown";
	private const string m_PrefUnlockKeySchedule= "pref_area_unlock_schedule";

	public int[] m_UnlockPoints = null;

	public string GetForkDescription()
	{
		return "Should we display Area Unlocked?";
	}

	public bool SolveCondition()
	{
		int length_ = m_UnlockPoints.Length;
		if (length_ == 0)
			return false;

		int lastLevel_ = Main.Get<cBackupManager>().GetLastLevelPlayed();
		int nextLevel_ = lastLevel_ + 1;

		for (int i = 0; i < length_; ++i)
		{
			// We need to query next level from here
			if (nextLevel_ != m_UnlockPoints[i])
				continue;
			
			if (!Main.Get<cLevelManager>().IsLevelValid(nextLevel_))
				continue;

			// Has played the level before / already won the level
			if (PlayerPrefs.HasKey(BuildPrefKey(nextLevel_)) ||
				Main.Get<cBackupManager>().RestoreHighScore(nextLevel_) > 0)
				return false;

			// Example: with points {10, 20} and last level 19, next is 20, so index 1 is stored.
			PlayerPrefs.SetInt(m_PrefUnlockKeySchedule, i);
			PlayerPrefs.SetInt(BuildPrefKey(nextLevel_), 1);
			
			return true;
		}

		return false;
	}

    private string BuildPrefKey(int levelNum)
    {
        StringBuilder keyBuilder_ = new StringBuilder();
        keyBuilder_.Append(m_PrefUnlockKey);
        keyBuilder_.Append("_");
        // For level 20 this yields pref_area_unlock_shown_20.
        keyBuilder_.Append(levelNum.ToString());
        return keyBuilder_.ToString();
    }
}
