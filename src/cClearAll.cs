/*
 * Sweeps every eligible gem off the board from a start point, telling the match manager when the
 * clear starts and when it ends, then destroys its whole game object.
 */
using UnityEngine;

public class cClearAll : cClearSweep
{
	private cGem m_CombineGem;

	public void TriggerClearAll(cGem gem, Transform startTransform)
	{
		GetPuzzleManager().MatchManager.ClearAllCreated();

		m_CombineGem = gem != null ? gem.m_CombineWithGem : null;
		transform.position = startTransform.position;
		gameObject.SetActive(true);
		StartSweep(gem, startTransform, delegate(cGem target) { return true; });
	}

	protected override void Finished()
	{
		GetPuzzleManager().MatchManager.ClearAllDestroyed();

		// Combine links are cut only on gems that ended up Inactive.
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
}
