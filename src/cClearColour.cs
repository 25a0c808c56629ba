using UnityEngine;
using System.Collections.Generic;

public class cClearColour : cPuzzleBehaviour
{
	public float m_NextGemDelay = 0.1f;

	private cGem m_Gem;
	private Vector3 m_StartPosition;
	private List<cGem> m_Gems = new List<cGem>();
	private float m_NextGemTimer;
	private bool m_Finished = true;

	public void TriggerClearColour(cGem gem, Transform startTransform, cGem.eGemColour colour, cGem.eGemTypes type)
	{
		GetPuzzleManager().MatchManager.ClearColourCreated();
		GetPuzzleManager().MoveManager.SetState(eMoveState.GemsFallingAndClearing);

		m_Gem = gem;
		m_StartPosition = startTransform.position;
		m_Finished = false;
		m_NextGemTimer = 0.0f;
		if (GetPuzzleManager().AIActive)
		{
			m_NextGemDelay = 0.0f;
		}

		cGem combineGem = gem != null ? gem.m_CombineWithGem : null;
		List<cGem> pool = GetPuzzleManager().GemManager.m_MainGemPool;
		for (int i = 0; i < pool.Count; ++i)
		{
			cGem target = pool[i];
			if (target && target.gameObject.activeSelf && target.Tile != null && target != gem && target != combineGem &&
				target.m_GemColour == colour && !GetPuzzleManager().MatchManager.IsGemInAnyMatch(target))
			{
				m_Gems.Add(target);
			}
		}
		m_Gems.Sort(delegate(cGem a, cGem b)
		{
			return (a.transform.position - m_StartPosition).sqrMagnitude.CompareTo((b.transform.position - m_StartPosition).sqrMagnitude);
		});
		if (combineGem != null && combineGem.gameObject.activeSelf)
		{
			m_Gems.Insert(0, combineGem);
		}

		GetPuzzleManager().GemManager.ChangeAllGemsOfColour(colour, type);
	}

	public override void OnUpdate()
	{
		if (m_Finished || GetPuzzleManager().GemManager.AreAnyGemsChanging())
		{
			return;
		}

		m_NextGemTimer -= Time.deltaTime;
		while (m_NextGemTimer <= 0.0f && !m_Finished)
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

			cClearColourEffectNode nodeTemplate = GetPuzzleManager().GemManager.m_ClearColourEffectNodeTemplate;
			if (nodeTemplate != null && !GetPuzzleManager().AIActive)
			{
				Instantiate(nodeTemplate).Init(m_StartPosition, gem.transform);
			}

			if (gem.IsInState(eGemStates.Matched))
			{
				gem.SetState(eGemStates.Inactive);
			}
			else if (gem.IsFrozen())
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
		m_Finished = true;
		GetPuzzleManager().MatchManager.ClearColourDestroyed();

		if (m_Gem != null && m_Gem.IsInState(eGemStates.Inactive))
		{
			m_Gem.m_CombineWithGem = null;
		}

		Destroy(this);
	}

	public void GemRemoved(cGem gem)
	{
		m_Gems.Remove(gem);
	}
}
