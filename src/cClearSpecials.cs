/*
 * Clears the board's remaining special gems one at a time on a timer. TriggerClearSpecials sets
 * the move state to falling-and-clearing and fills a queue: ClearAllOfColour gems go first, then
 * the other valid specials. OnUpdate waits while the match manager is clearing a colour, then
 * counts down and clears the head of the queue. NextGem resets the timer after each gem. When the
 * queue is empty, Finished tells the match manager and destroys this component. Other code can
 * drop a queued gem through GemRemoved and can ask WillClearGem whether a gem is queued.
 */
using System.Collections.Generic;
using UnityEngine;

using ElneRex;

public class cClearSpecials : cPuzzleBehaviour
{
	private float		m_NextGemTimer					= 0.0f;
	public	float		m_NextGemDelay					= 1f;
	private int			m_CurrentGem					= 0;
	private bool		m_Finished						= false;
	private cMatchManager m_MatchManager;

	private List<cGem>	m_Gems							= new List<cGem>();

	private cClearSpecials()
	{
		// Registers with the match manager through ClearSpecialsCreated. Finished pairs this with
		// ClearSpecialsDestroyed.
		m_MatchManager = GetPuzzleManager().MatchManager;
		m_MatchManager.ClearSpecialsCreated();

		m_Gems.Clear();
	}

	public override void OnUpdate()
	{
		if (m_Finished)
		{
			return;
		}

		if (m_MatchManager != null && m_MatchManager.IsClearingColour())
		{
			return;
		}

		m_NextGemTimer -= Time.deltaTime;

		// An empty queue ends the sequence here, before the loop. This covers gems that were
		// dropped through GemRemoved or cleared elsewhere.
		if (m_Gems.Count <= 0)
		{
			Finished();
		}

		// NextGem sets the timer back to the delay, so with a delay of 0 the timer stays at 0 and
		// the loop empties the whole queue in one frame.
		while (m_NextGemTimer <= 0 && !m_Finished && m_Gems.Count > 0)
		{
			// The head is always used because each handled gem is removed from the list. A
			// destroyed entry is dropped without being cleared.
			m_CurrentGem = 0;
			cGem gem = m_Gems[m_CurrentGem];
			if (!gem)
			{
				m_Gems.RemoveAt(m_CurrentGem);
				NextGem();
				continue;
			}
			// When ClearGem returns false, the gem instead triggers matches next to it and loses
			// its ice block.
			if (!GetPuzzleManager().GemManager.ClearGem(gem, cGemManager.eClearGem.Collect))
			{
				gem.TriggerMatchesNextTo();
				gem.ClearIceBlock(true);
			} 
			m_Gems.Remove(gem);
			NextGem();
		}
	}

	public void Finished()
	{
		m_Finished = true;
		m_MatchManager.ClearSpecialsDestroyed();
		Destroy(this);
	}

	public void NextGem()
	{
		m_CurrentGem++;
		m_NextGemTimer = m_NextGemDelay;

		if (m_Gems.Count <= 0)
		{
			Finished();
			return;
		}
	}

	public void TriggerClearSpecials()
	{
		GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
		m_Finished = false;
		m_CurrentGem = 0;
		m_Gems.Clear();

		cGemManager gemManager = GetPuzzleManager().GemManager; 
		int count = gemManager.m_MainGemPool.Count;

		for (int i = 0; i < count; i++)
		{
			cGem gem = gemManager.m_MainGemPool[i];
			if (IsGemValid(gem))
			{
				if (gem.m_Type == cGem.eGemTypes.ClearAllOfColour)
				{
					m_Gems.Add(gem);
				}
			}
		}

		// This second pass adds every other valid special. IsGemValid rejects gems already in the
		// list, so ClearAllOfColour gems from the first pass are not queued twice.
		for (int i = 0; i < count; i++)
		{
			cGem gem = gemManager.m_MainGemPool[i];
			if (IsGemValid(gem))
			{
				m_Gems.Add(gem);
			}
		}

		m_NextGemDelay = GetPuzzleManager().GemManager.GetSpecialClearDelay();
		// Under AI both values are zeroed, so the next OnUpdate clears the entire queue at once.
		if (GetPuzzleManager().AIActive)
		{
			m_NextGemDelay = 0f;
			m_NextGemTimer = 0f;
		}

		if (m_Gems.Count <= 0)
		{
			Finished();
		}
	}

	/// <summary>
	/// A gem is valid only if it exists and is active, is not Standard, is not an ingredient, orb,
	/// rune stone or lava imp, is in no current match, and is not already queued.
	/// </summary>
	private bool IsGemValid(cGem gem)
	{
		if (!gem)
		{
			return false;
		}

		if (gem.gameObject.activeSelf == false)
		{
			return false;
		}

		if (gem.m_Type == cGem.eGemTypes.Standard)
		{
			return false;
		}

		if (gem.IsAnIngredient() || 
			gem.IsAnOrb()        ||
			gem.IsARuneStone()   || 
			gem.IsALavaImp()     ||
			m_MatchManager.IsGemInAnyMatch(gem))
		{
			return false;
		}

		if (m_Gems.Contains(gem))
		{
			return false;
		}

		return true;
	}

	public bool HasFinished() { return m_Finished; }

	public void GemRemoved(cGem gem)
	{
		if (m_Gems.Contains(gem))
		{
			m_Gems.Remove(gem);
		}
	}

	public bool WillClearGem(cGem gem)
	{
		if (m_Gems.Contains(gem))
			return true;
		return false;
	}
}
