/*
 * Stores the player's local progress and settings in PlayerPrefs under keys made of a fixed prefix
 * plus a level, currency, index or name; stickers alone are store item balances kept through
 * cFatStoreManager. Absent keys restore as 0 for scores, stars, levels and attempts, -1 for
 * currency, timer and flask values, false for flags, and true for audio tracks. Update also adds
 * whole seconds of play time to a running total.
 */
using UnityEngine;
using ElneRex;
using ElneRex.Store;

public class cBackupManager : cBaseManager
{
	float m_UnsavedPlayTime;

	void Update()
	{
		// The fraction is carried over: 0.7 then 0.5 makes 1.2, so 1 second is stored and 0.2 is
		// kept.
		m_UnsavedPlayTime += Time.deltaTime;
		if (m_UnsavedPlayTime >= 1f)
		{
			int seconds = (int)m_UnsavedPlayTime;
			m_UnsavedPlayTime -= seconds;
			PlayerPrefs.SetInt("TotalPlayTime", PlayerPrefs.GetInt("TotalPlayTime", 0) + seconds);
		}
	}

	#region LEVELS

	public bool BackupHighScore(int level, int score)
	{
		// Only a strictly higher score is saved, and true tells the caller a new best was set; an
		// equal score returns false.
		if (score <= RestoreHighScore(level))
		{
			return false;
		}

		PlayerPrefs.SetInt("HighScore_" + level, score);
		return true;
	}

	public int RestoreHighScore(int level)
	{
		return PlayerPrefs.GetInt("HighScore_" + level, 0);
	}

	public void BackupStars(int level, int stars)
	{
		// Stars never go down: saving 2 after 3 keeps 3. BackupHighLevel keeps the maximum the
		// same way.
		PlayerPrefs.SetInt("Stars_" + level, Mathf.Max(stars, RestoreStars(level)));
	}

	public int RestoreStars(int level)
	{
		return PlayerPrefs.GetInt("Stars_" + level, 0);
	}

	public void BackupHighLevel(int level)
	{
		PlayerPrefs.SetInt("HighLevel", Mathf.Max(level, RestoreHighLevel()));
	}

	public int RestoreHighLevel()
	{
		return PlayerPrefs.GetInt("HighLevel", 0);
	}

	public void IncreaseLevelAttempts(int level)
	{
		PlayerPrefs.SetInt("Attempts_" + level, RestoreLevelAttempts(level) + 1);
		// Also records the last attempted level; ResetUncompletedAttempts deletes only that key,
		// not the counts.
		PlayerPrefs.SetInt("AttemptedLevel", level);
	}

	public int RestoreLevelAttempts(int level)
	{
		return PlayerPrefs.GetInt("Attempts_" + level, 0);
	}

	public void ResetUncompletedAttempts()
	{
		PlayerPrefs.DeleteKey("AttemptedLevel");
	}

	public void SetLevelPlayed(int level)
	{
		PlayerPrefs.SetInt("LevelPlayed_" + level, 1);
	}

	public bool RestoreLevelPlayed(int level)
	{
		return PlayerPrefs.GetInt("LevelPlayed_" + level, 0) == 1;
	}

	public void SetLastLevelPlayed(int level)
	{
		PlayerPrefs.SetInt("LastLevelPlayed", level);
	}

	public int GetLastLevelPlayed()
	{
		return PlayerPrefs.GetInt("LastLevelPlayed", 0);
	}

	public void BackupFixedRewards(int level)
	{
		PlayerPrefs.SetInt("FixedRewards", level);
	}

	public int RestoreFixedRewards()
	{
		return PlayerPrefs.GetInt("FixedRewards", 0);
	}

	public void SavePlayerLeaderboardPosition()
	{
		// Copies the highest level, not a rank.
		PlayerPrefs.SetInt("LeaderboardPosition", RestoreHighLevel());
	}

	#endregion

	#region CURRENCIES

	public void BackupCurrencyValue(string currency, int value)
	{
		PlayerPrefs.SetInt("Currency_" + currency, value);
	}

	public int RestoreCurrencyValue(string currency)
	{
		// -1 means never saved, so a stored 0 is a real value.
		return PlayerPrefs.GetInt("Currency_" + currency, -1);
	}

	public void BackupCurrencyTimerSpan(string currency, int seconds)
	{
		PlayerPrefs.SetInt("CurrencyTimerSpan_" + currency, seconds);
	}

	public int RestoreCurrencyTimerSpan(string currency)
	{
		return PlayerPrefs.GetInt("CurrencyTimerSpan_" + currency, -1);
	}

	public void BackupCurrencyTimerLastTime(string currency, long seconds)
	{
		// Kept as a string because PlayerPrefs ints are 32-bit; it is read back with long.Parse,
		// with "-1" as the default.
		PlayerPrefs.SetString("CurrencyTimerLastTime_" + currency, seconds.ToString());
	}

	public long RestoreCurrencyTimerLastTime(string currency)
	{
		return long.Parse(PlayerPrefs.GetString("CurrencyTimerLastTime_" + currency, "-1"));
	}

	public float RestoreCurrencyBonusMultiplier(string currency)
	{
		return PlayerPrefs.GetFloat("CurrencyBonusMultiplier_" + currency, 0f);
	}

	#endregion

	#region STICKERS AND FLASK

	// a sticker is its Soomla good, so it travels with the synced state
	public void BackupSticker(int petIndex, int stickerID, string why)
	{
		// petIndex indexes cStickerManager's sticker list, and an index outside it throws; one
		// unit is given free, with the reason text.
		cFatStoreManager.GetInstance().GiveItemForFree(Main.Get<cStickerManager>().m_StickerList[petIndex].GetSoomlaItemID(stickerID), 1, why, false);
	}

	public bool RestoreSticker(int petIndex, int stickerID)
	{
		// The sticker counts as owned when its store balance is above zero.
		return cFatStoreManager.GetInstance().GetItemBalance(Main.Get<cStickerManager>().m_StickerList[petIndex].GetSoomlaItemID(stickerID)) > 0;
	}

	public bool RestoreSticker(cRewardStickerBundle bundle, int stickerID)
	{
		return RestoreSticker(bundle.m_PetIndex, stickerID);
	}

	public void BackupStickerHighlighted(cRewardStickerBundle bundle, int stickerID, bool highlighted)
	{
		// The key joins the pet index and the sticker id, so pet 2 with sticker 5 uses
		// "StickerHighlighted_2_5".
		PlayerPrefs.SetInt("StickerHighlighted_" + bundle.m_PetIndex + "_" + stickerID, highlighted ? 1 : 0);
	}

	public bool RestoreStickerHighlighted(cRewardStickerBundle bundle, int stickerID)
	{
		return PlayerPrefs.GetInt("StickerHighlighted_" + bundle.m_PetIndex + "_" + stickerID, 0) == 1;
	}

	public void BackupFlaskIndex(int index)
	{
		PlayerPrefs.SetInt("FlaskIndex", index);
	}

	public int RestoreFlaskIndex()
	{
		return PlayerPrefs.GetInt("FlaskIndex", -1);
	}

	public void BackupFlaskGroup(int group)
	{
		PlayerPrefs.SetInt("FlaskGroup", group);
	}

	public int RestoreFlaskGroup()
	{
		return PlayerPrefs.GetInt("FlaskGroup", -1);
	}

	public void BackupFlaskGroupIndex(int index)
	{
		PlayerPrefs.SetInt("FlaskGroupIndex", index);
	}

	public int RestoreFlaskGroupIndex()
	{
		return PlayerPrefs.GetInt("FlaskGroupIndex", -1);
	}

	#endregion

	#region TUTORIALS AND OTHER

	public void BackupTutorial(int tutorialID)
	{
		PlayerPrefs.SetInt("Tutorial_" + tutorialID, 1);
	}

	public bool RestoreTutorial(int tutorialID)
	{
		return PlayerPrefs.GetInt("Tutorial_" + tutorialID, 0) == 1;
	}

	public void BackupFTUE(string stage)
	{
		PlayerPrefs.SetInt("FTUE_" + stage, 1);
	}

	public bool RestoreFTUE(string stage)
	{
		return PlayerPrefs.GetInt("FTUE_" + stage, 0) == 1;
	}

	public void BackupDiscountBought(bool bought)
	{
		PlayerPrefs.SetInt("DiscountBought", bought ? 1 : 0);
	}

	public bool RestoreDiscountBought()
	{
		return PlayerPrefs.GetInt("DiscountBought", 0) == 1;
	}

	public void BackupVector2(string name, Vector2 value)
	{
		// Uses two float keys per name; an unsaved name restores as (0, 0).
		PlayerPrefs.SetFloat("Vector2_" + name + "_x", value.x);
		PlayerPrefs.SetFloat("Vector2_" + name + "_y", value.y);
	}

	public Vector2 RestoreVector2(string name)
	{
		return new Vector2(PlayerPrefs.GetFloat("Vector2_" + name + "_x", 0f), PlayerPrefs.GetFloat("Vector2_" + name + "_y", 0f));
	}

	public bool GetAudioTrack(int track)
	{
		// The track index is the cast cAudioToggleController.Type (Music 0, Sound 1); the default
		// of 1 means enabled.
		return PlayerPrefs.GetInt("AudioTrack_" + track, 1) == 1;
	}

	public void SetAudioTrack(int track, bool enabled)
	{
		PlayerPrefs.SetInt("AudioTrack_" + track, enabled ? 1 : 0);
	}

	public long GetTotalPlayTime()
	{
		return PlayerPrefs.GetInt("TotalPlayTime", 0);
	}

	public void DeleteLocalData()
	{
		// DeleteAll clears every PlayerPrefs key, not only the keys written by this class.
		PlayerPrefs.DeleteAll();
	}

	#endregion
}
