/*
 * Fork condition deciding whether to show a pre-challenge screen. It is true only when the level
 * about to load is new (above the highest completed level and within m_NumberOfLevels) and the
 * highlighted sticker count has not changed since the last check. Invoke forwards to the sibling
 * element container's first entry.
 */
using UnityEngine;
using ElneRex.EasyUI;
using ElneRex.EasyEvent;

public class cPreChallengeCheckWhenMoreHighlightedStickers : MonoBehaviour , IInvokable , IForkable 
{
	public int m_NumberOfLevels = 85;
	/// <summary>
	/// -1 means no earlier check. The count is recorded on every call, even when a later test
	/// returns false.
	/// </summary>
	int m_LastNewStickerCount = -1;

	public string GetForkDescription()
	{
		return "Should we display pre challenge?";
	}

	public bool SolveCondition()
	{
		int tNewStickerCount = ElneRex.Main.Get<cStickerManager>().GetStickerHighlightedCount();

		// Counts of 4 then 4, or a count of 0, mean no new sticker; 3 then 4 means a new one.
		bool tNoNewStickerInPreviousLevel = m_LastNewStickerCount == -1 || tNewStickerCount == m_LastNewStickerCount ||  tNewStickerCount == 0;

		m_LastNewStickerCount = tNewStickerCount;

		int tHighestCompletedLevel = ElneRex.Main.Get<cBackupManager>().RestoreHighLevel();

		if( tHighestCompletedLevel > m_NumberOfLevels )
			return false;

		int tCurrentLevel = ElneRex.Main.Get<ElneRex.cLevelManager>().m_LevelToLoad;

		if( tCurrentLevel > m_NumberOfLevels )
			return false;

		if( tCurrentLevel <= tHighestCompletedLevel )
			return false;

		if( !ElneRex.Main.Get<ElneRex.cLevelManager>().IsLevelValid(tHighestCompletedLevel) )
			return false;
		
		return tNoNewStickerInPreviousLevel;
	}

	public void GetInvokeDescriptions( System.Collections.Generic.List< string > reference )
	{
		reference.Add("Show Pre Challenge Screen When Player Unlocked new Level But didn't get new sticker");
	}

	public void Invoke( int index )
	{
		GetComponent<cElementContainer>().Invoke(0);
	}
}
