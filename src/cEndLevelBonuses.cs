/*
 * Runs the end-of-level bonus once triggered. Each remaining move is spent in turn, one per delay,
 * for score and for one gem changed to a bonus type. Once the gem changes settle, it clears all
 * specials, and it reports finished when clears have ended, a move is awaited and the board is
 * idle.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;

public class cEndLevelBonuses : MonoBehaviour
{
	public float m_MoveConvertDelay = 0.3f;
	public List<cGem.eGemTypes> m_BonusGemTypes = new List<cGem.eGemTypes> { cGem.eGemTypes.RowClear, cGem.eGemTypes.ColumnClear, cGem.eGemTypes.DiagonalClear };

	[HideInInspector]
	public cLunaIngame m_LunaGameObject;

	private bool m_Active = false;
	private bool m_Finished = false;
	private bool m_SpecialsTriggered = false;
	private float m_Timer = 0.0f;

	public void ResetProgress()
	{
		m_Active = false;
		m_Finished = false;
		m_SpecialsTriggered = false;
	}

	public bool IsActive()
	{
		return m_Active;
	}

	public bool HasFinished()
	{
		return m_Finished;
	}

	public void TriggerEndLevelBonuses()
	{
		m_Active = true;
		m_Finished = false;
		m_SpecialsTriggered = false;
		m_Timer = m_MoveConvertDelay;

		if (m_LunaGameObject != null)
		{
			// The wand animation lasts the remaining moves times the delay; for example, 5 moves
			// at 0.3 give 1.5 seconds.
			m_LunaGameObject.PlayWandWaveAnimation(Main.Get<cLevelObjective>().GetMovesRemaining() * m_MoveConvertDelay);
		}
	}

	void Update()
	{
		if (!m_Active)
		{
			return;
		}

		cPuzzleManager puzzleManager = Main.Get<cPuzzleManager>();
		cLevelObjective levelObjective = Main.Get<cLevelObjective>();

		if (levelObjective.m_MovesRemaining > 0)
		{
			m_Timer -= Time.deltaTime;
			// With the AI playing, the timer is ignored, so one move is converted each frame.
			if (m_Timer > 0.0f && !puzzleManager.AIActive)
			{
				return;
			}

			m_Timer = m_MoveConvertDelay;
			levelObjective.m_MovesRemaining--;
			puzzleManager.ScoreManager.AddScore(puzzleManager.ScoreManager.m_MoveRemainingScore);
			puzzleManager.GemManager.StartGemChange(1, m_BonusGemTypes);
			return;
		}

		if (!m_SpecialsTriggered)
		{
			if (puzzleManager.GemManager.AreAnyGemsChanging())
			{
				return;
			}

			m_SpecialsTriggered = true;
			puzzleManager.MatchManager.PerformClearAllSpecials();
			return;
		}

		// Every later frame waits here until the board has fully settled.
		if (puzzleManager.MatchManager.AreAnyClearsActive() || !puzzleManager.MoveManager.IsInState(eMoveState.WaitingForMove) || !Main.Get<cGameBoard>().AreAllGemsIdle())
		{
			return;
		}

		m_Active = false;
		m_Finished = true;
	}
}
