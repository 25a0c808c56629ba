/*
 * Counts a score label up from zero in two animated stages with a looping count sound. On enable
 * it targets the current score without bonus, and after the initial delay it animates to that. It
 * then re-reads the score with bonus and, if that differs, waits m_BonusScoreDelay and animates
 * the rest. Update dispatches on eAnimationProgress: counting states start the loop sound, and
 * waiting states stop it and play the finish sound once.
 */
using TMPro;
using UnityEngine;

public class cRewardAnimatedScore : MonoBehaviour
{
	public float m_InitialDelay;
	public float m_BonusScoreDelay;
	public float m_AnimationLength;
	public float m_AnimationBonusLength;
	public TextMeshProUGUI m_Text;
	public int m_ScoreCountSound;
	public int m_ScoreFinishedSound;
	AudioSource m_ScoreLoopSource;
	
	enum eAnimationProgress
	{
		InitialDelay,
		OriginalScore,
		BonusScoreDelay,
		BonusScore,
		Done
	}
	
	/// <summary>
	/// Score at the start of the current counting stage; together with the target, it fixes the
	/// per-second rate.
	/// </summary>
	float m_BeginScore;
	float m_CurrentScore;
	int m_TargetScore;
	/// <summary>
	/// Time.time when the current state began, read by the delay states.
	/// </summary>
	float m_StateStartTimestamp;
	eAnimationProgress m_AnimationProgress;
	
	void OnEnable()
	{
		m_StateStartTimestamp = Time.time;
		m_AnimationProgress = eAnimationProgress.InitialDelay;
		m_CurrentScore = 0.0f;
		m_TargetScore = ElneRex.Main.Get<cPuzzleManager>().ScoreManager.GetCurrentScore(false);
		m_Text.text = "0";
	}

	void OnDisable()
	{
		StopScoreLoopSound();
	}
	
	void UpdateInitialDelay()
	{
		if(Time.time - m_StateStartTimestamp > m_InitialDelay)
		{
			m_StateStartTimestamp = Time.time;
			m_BeginScore = m_CurrentScore;
			m_AnimationProgress = eAnimationProgress.OriginalScore;
		}
	}
	
	void UpdateBonusScoreDelay()
	{
		if(Time.time - m_StateStartTimestamp > m_BonusScoreDelay)
		{
			m_StateStartTimestamp = Time.time;
			m_BeginScore = m_CurrentScore;
			m_AnimationProgress = eAnimationProgress.BonusScore;
		}
	}
	
	void UpdateOriginalScore()
	{
		if(UpdateScore(m_AnimationLength))
		{
			m_TargetScore = ElneRex.Main.Get<cPuzzleManager>().ScoreManager.GetCurrentScore(true);
			
			// With no bonus, the delay and bonus stages are skipped.
			if(m_TargetScore == m_CurrentScore)
			{
				m_StateStartTimestamp = Time.time;
				m_AnimationProgress = eAnimationProgress.Done;
			}
			else
			{
				m_StateStartTimestamp = Time.time;
				m_AnimationProgress = eAnimationProgress.BonusScoreDelay;
			}
		}
	}
	
	void UpdateBonusScore()
	{
		if(UpdateScore(m_AnimationBonusLength))
		{
			m_StateStartTimestamp = Time.time;
			m_AnimationProgress = eAnimationProgress.Done;
		}
	}
	
	/// <summary>
	/// Adds a fixed rate so a stage spans about animationLength seconds; for example, going from 0
	/// to 1000 over 2 seconds adds 500 per second. Returns true only on the frame the count passes
	/// the target and is clamped to it.
	/// </summary>
	bool UpdateScore(float animationLength)
	{
		if(m_CurrentScore < m_TargetScore)
		{
			m_CurrentScore += Time.deltaTime * (m_TargetScore - m_BeginScore) / animationLength;
			
			if(m_CurrentScore > m_TargetScore)
			{
				m_CurrentScore = m_TargetScore;
				
				// The n0 format gives thousands separators and no decimals, so 12345.6 shows as
				// 12,346.
				m_Text.text = string.Format("{0:n0}", m_CurrentScore);
				
				return true;
			}
			else
			{
				m_Text.text = string.Format("{0:n0}", m_CurrentScore);
			}
		}
		
		return false;
	}
	
	void Update()
	{
		switch(m_AnimationProgress)
		{
		case eAnimationProgress.Done:
			UpdateLoopSoundEnd();
			break;
			
		case eAnimationProgress.InitialDelay:
			UpdateInitialDelay();
			UpdateLoopSoundEnd();
			break;
			
		case eAnimationProgress.OriginalScore:
			UpdateOriginalScore();
			UpdateLoopSound();
			break;
			
		case eAnimationProgress.BonusScoreDelay:
			UpdateBonusScoreDelay();
			UpdateLoopSoundEnd();
			break;
		case eAnimationProgress.BonusScore:
			UpdateBonusScore();
			UpdateLoopSound();
			break;
		}
	}
	
	/// <summary>
	/// Starts the count sound only if none is playing, so calling this every frame yields one loop.
	/// </summary>
	void UpdateLoopSound()
	{
		if(m_ScoreLoopSource != null)
			return;
		
		m_ScoreLoopSource = ElneRex.Main.Get<cAudioManager>().PlaySound(m_ScoreCountSound);
	}
	
	/// <summary>
	/// Only when a loop was running does this stop it and play the finish sound, so the finish
	/// sound plays once per loop.
	/// </summary>
	void UpdateLoopSoundEnd()
	{
		if(m_ScoreLoopSource == null)
			return;
		
		StopScoreLoopSound();
		
		ElneRex.Main.Get<cAudioManager>().PlaySound(m_ScoreFinishedSound);
	}
	
	void StopScoreLoopSound()
	{
		if(m_ScoreLoopSource == null)
			return;
		
		m_ScoreLoopSource.Stop();
		m_ScoreLoopSource = null;
	}
}
