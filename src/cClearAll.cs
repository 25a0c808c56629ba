using UnityEngine;
using System.Collections.Generic;

public class cClearAll : cPuzzleBehaviour
{
	public float m_NextGemDelay = 0.05f;

	private cGem m_Gem;
	private cGem m_CombineGem;
	private List<cGem> m_Gems = new List<cGem>();
	private float m_NextGemTimer;
	private bool m_Active = false;

	public void TriggerClearAll(cGem gem, Transform startTransform)
	{
		GetPuzzleManager().MatchManager.ClearAllCreated();
		GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);

		m_Gem = gem;
		m_CombineGem = gem != null ? gem.m_CombineWithGem : null;
		m_Active = true;
		m_NextGemTimer = 0.0f;
		if (GetPuzzleManager().AIActive)
		{
			m_NextGemDelay = 0.0f;
		}

		Vector3 startPosition = startTransform.position;
		transform.position = startPosition;
		gameObject.SetActive(true);

		List<cGem> pool = GetPuzzleManager().GemManager.m_MainGemPool;
		for (int i = 0; i < pool.Count; ++i)
		{
			cGem target = pool[i];
			if (target && target.gameObject.activeSelf && target.Tile != null && target != gem && target != m_CombineGem &&
				!GetPuzzleManager().MatchManager.IsGemInAnyMatch(target))
			{
				m_Gems.Add(target);
			}
		}
		m_Gems.Sort(delegate(cGem a, cGem b)
		{
			return (a.transform.position - startPosition).sqrMagnitude.CompareTo((b.transform.position - startPosition).sqrMagnitude);
		});
	}

	public override void OnUpdate()
	{
		if (!m_Active)
		{
			return;
		}

		m_NextGemTimer -= Time.deltaTime;
		while (m_NextGemTimer <= 0.0f && m_Active)
		{
			if (m_Gems.Count <= 0)
			{
				Finished();
				return;
			}

			cGem gem = m_Gems[0];
			m_Gems.RemoveAt(0);
			if (!gem || !gem.gameObject.activeSelf)
			{
				continue;
			}

			if (gem.IsFrozen())
			{
				gem.ClearIceBlock(true);
			}
			else if (!GetPuzzleManager().GemManager.ClearGem(gem, cGemManager.eClearGem.Collect))
			{
				gem.TriggerMatchesNextTo();
				gem.ClearIceBlock(true);
			}
			m_NextGemTimer = m_NextGemDelay;
		}
	}

	public void Finished()
	{
		m_Active = false;
		GetPuzzleManager().MatchManager.ClearAllDestroyed();

		if (m_CombineGem != null && m_CombineGem.IsInState(eGemStates.Inactive))
		{
			m_CombineGem.m_CombineWithGem = null;
		}
		if (m_Gem != null && m_Gem.IsInState(eGemStates.Inactive))
		{
			m_Gem.m_CombineWithGem = null;
		}

		Destroy(gameObject);
	}

	public void GemRemoved(cGem gem)
	{
		m_Gems.Remove(gem);
	}
}
