/*
 * Sweeps the gems of one colour from a start point. The gem manager first changes that colour's
 * gems to the given type, and the sweep waits until no gem is changing. Each cleared gem gets a
 * travelling effect node unless the AI is playing.
 */
using UnityEngine;

public class cClearColour : cClearSweep
{
	public cClearColour()
	{
		m_NextGemDelay = 0.1f;
	}

	public void TriggerClearColour(cGem gem, Transform startTransform, cGem.eGemColour colour, cGem.eGemTypes type)
	{
		GetPuzzleManager().MatchManager.ClearColourCreated();

		StartSweep(gem, startTransform, delegate(cGem target) { return target.m_GemColour == colour; });
		cGem combineGem = gem != null ? gem.m_CombineWithGem : null;
		if (combineGem != null && combineGem.gameObject.activeSelf)
		{
			// StartSweep leaves out the combined partner, so it is put back at the front and
			// cleared first.
			m_Gems.Insert(0, combineGem);
		}

		GetPuzzleManager().GemManager.ChangeAllGemsOfColour(colour, type);
	}

	protected override bool IsWaiting()
	{
		return GetPuzzleManager().GemManager.AreAnyGemsChanging();
	}

	protected override void ClearGem(cGem gem)
	{
		cClearColourEffectNode nodeTemplate = GetPuzzleManager().GemManager.m_ClearColourEffectNodeTemplate;
		if (nodeTemplate != null && !GetPuzzleManager().AIActive)
		{
			Instantiate(nodeTemplate).Init(m_StartPosition, gem.transform);
		}

		// Gems that are already matched are made Inactive directly instead of being cleared again.
		if (gem.IsInState(eGemStates.Matched))
		{
			gem.SetState(eGemStates.Inactive);
		}
		else
		{
			base.ClearGem(gem);
		}
	}

	protected override void Finished()
	{
		GetPuzzleManager().MatchManager.ClearColourDestroyed();

		if (m_Gem != null && m_Gem.IsInState(eGemStates.Inactive))
		{
			m_Gem.m_CombineWithGem = null;
		}

		Destroy(this);
	}
}
