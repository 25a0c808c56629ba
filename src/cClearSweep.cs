/*
 * StartSweep puts the move manager into its falling-and-clearing state and collects the pool's
 * active gems on tiles that pass the filter. It skips the source gem, its combine partner and gems
 * already in a match, then sorts the rest by distance. OnUpdate clears them on a timer until the
 * list is empty, then calls Finished.
 */
using UnityEngine;
using System.Collections.Generic;

// What cClearAll and cClearColour share: clearing a set of the board's gems one by one, nearest to the start first.
public abstract class cClearSweep : cPuzzleBehaviour
{
	public float m_NextGemDelay = 0.05f;

	protected cGem m_Gem;
	protected Vector3 m_StartPosition;
	protected List<cGem> m_Gems = new List<cGem>();
	private bool m_Active = false;
	private float m_NextGemTimer;

	protected void StartSweep(cGem gem, Transform startTransform, System.Predicate<cGem> include)
	{
		GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);

		m_Gem = gem;
		m_StartPosition = startTransform.position;
		m_Active = true;
		m_NextGemTimer = 0.0f;
		if (GetPuzzleManager().AIActive)
		{
			// With the AI playing, the delay becomes zero, so OnUpdate clears the whole list in
			// one frame.
			m_NextGemDelay = 0.0f;
		}

		cGem combineGem = gem != null ? gem.m_CombineWithGem : null;
		List<cGem> pool = GetPuzzleManager().GemManager.m_MainGemPool;
		for (int i = 0; i < pool.Count; ++i)
		{
			cGem target = pool[i];
			if (target && target.gameObject.activeSelf && target.Tile != null && target != gem && target != combineGem &&
				include(target) && !GetPuzzleManager().MatchManager.IsGemInAnyMatch(target))
			{
				m_Gems.Add(target);
			}
		}
		m_Gems.Sort(delegate(cGem a, cGem b)
		{
			return (a.transform.position - m_StartPosition).sqrMagnitude.CompareTo((b.transform.position - m_StartPosition).sqrMagnitude);
		});
	}

	protected virtual bool IsWaiting()
	{
		return false;
	}

	public override void OnUpdate()
	{
		if (!m_Active || IsWaiting())
		{
			return;
		}

		m_NextGemTimer -= Time.deltaTime;
		// The loop skips gems that have gone inactive without waiting, and with a zero delay it
		// empties the whole list in one frame; otherwise the reset timer ends the loop after one
		// clear.
		while (m_NextGemTimer <= 0.0f)
		{
			if (m_Gems.Count <= 0)
			{
				m_Active = false;
				Finished();
				return;
			}

			cGem gem = m_Gems[0];
			m_Gems.RemoveAt(0);
			if (!gem || !gem.gameObject.activeSelf)
			{
				continue;
			}

			ClearGem(gem);
			m_NextGemTimer = m_NextGemDelay;
		}
	}

	protected virtual void ClearGem(cGem gem)
	{
		// Frozen gems only lose their ice; if the gem manager does not clear the gem, neighbouring
		// matches are triggered and its ice is cleared instead.
		if (gem.IsFrozen())
		{
			gem.ClearIceBlock(true);
		}
		else if (!GetPuzzleManager().GemManager.ClearGem(gem, cGemManager.eClearGem.Collect))
		{
			gem.TriggerMatchesNextTo();
			gem.ClearIceBlock(true);
		}
	}

	protected abstract void Finished();

	public void GemRemoved(cGem gem)
	{
		m_Gems.Remove(gem);
	}
}
