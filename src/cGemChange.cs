/*
 * Turns idle standard gems into other types one at a time, a delay apart, then removes itself. It
 * either changes every gem of one colour found at the start, or picks random eligible gems until
 * the count is used up. Each new type is picked at random from the types added so far.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;

public class cGemChange : MonoBehaviour
{
	public float m_ChangeDelay = 0.1f;

	private List<cGem> m_Gems = new List<cGem>();
	private List<cGem.eGemTypes> m_Types = new List<cGem.eGemTypes>();
	private bool m_RandomGems = false;
	private int m_Count = 0;
	private float m_Timer = 0.0f;

	public void StartGemChange(cGem.eGemColour colour, cGem.eGemTypes type)
	{
		m_RandomGems = false;
		m_Types.Add(type);

		List<cGem> pool = Main.Get<cPuzzleManager>().GemManager.m_MainGemPool;
		for (int i = 0; i < pool.Count; ++i)
		{
			if (CanChange(pool[i]) && pool[i].m_GemColour == colour)
			{
				m_Gems.Add(pool[i]);
			}
		}
		m_Count = m_Gems.Count;
	}

	public void StartRandomGemChange(int count, List<cGem.eGemTypes> types, float delay)
	{
		m_RandomGems = true;
		m_Types.AddRange(types);
		m_Count = count;
		m_Timer = delay;
	}

	void Update()
	{
		m_Timer -= Time.deltaTime;
		if (m_Timer > 0.0f)
		{
			return;
		}

		while (m_Count > 0)
		{
			// In colour mode, m_Gems.Count - m_Count walks the list from the front; for example, 4
			// gems with m_Count at 3 give index 1.
			cGem gem = m_RandomGems ? GetRandomGem() : m_Gems[m_Gems.Count - m_Count];
			if (m_RandomGems && gem == null)
			{
				// When random mode finds no eligible gem, it waits while gems are still moving and
				// gives up the rest of the count once the board is idle.
				if (!Main.Get<cGameBoard>().AreAllGemsIdle())
				{
					return;
				}
				break;
			}

			m_Count--;
			// Gems that have stopped being eligible still use up the count but cause no delay.
			if (CanChange(gem))
			{
				gem.m_IsChangeFromRainbow = !m_RandomGems;
				gem.m_Type = m_Types[Random.Range(0, m_Types.Count)];
				gem.m_ChangingTimer = 0.0f;
				gem.SetState(eGemStates.Changing);

				if (!Main.Get<cPuzzleManager>().AIActive)
				{
					m_Timer = m_ChangeDelay;
					return;
				}
			}
		}

		Destroy(this);
	}

	private cGem GetRandomGem()
	{
		List<cGem> candidates = new List<cGem>();
		List<cGem> pool = Main.Get<cPuzzleManager>().GemManager.m_MainGemPool;
		for (int i = 0; i < pool.Count; ++i)
		{
			if (CanChange(pool[i]))
			{
				candidates.Add(pool[i]);
			}
		}

		if (candidates.Count == 0)
		{
			return null;
		}
		return candidates[Random.Range(0, candidates.Count)];
	}

	private static bool CanChange(cGem gem)
	{
		return gem && gem.gameObject.activeSelf && gem.Tile != null && gem.m_Type == cGem.eGemTypes.Standard &&
			gem.IsInState(eGemStates.Idle) && !gem.IsFrozen() &&
			gem.m_GemColour != cGem.eGemColour.None && gem.m_GemColour != cGem.eGemColour.Any;
	}
}
