/*
 * Retires a matched gem. A Standard gem from a match of more than three first slides onto the
 * combine tile. After that it plays its inactive animation, and once that animation is running, or
 * at once under AI, the gem is deactivated and handed to the gem manager.
 */
using UnityEngine;

public class cGemMachineState_Inactive : cGemMachineStateBase
{
	bool m_WasFrozen;
	
	public cGemMachineState_Inactive( eGemStates state ) : base( state )
	{}

	public override void OnEnter(cGem gem)
	{
		base.OnEnter(gem);

		// Recorded before ClearGem so OnUpdate knows whether to detach the gem from its tile.
		m_WasFrozen = gem.IsFrozen();

	    gem.ClearGem();
		
		if (GetPuzzleManager().AIActive)
		{
		    OnPostUpdate(gem);
		}

		gem.m_MatchedCombineTimer = 0f;
		if (gem.m_Type == cGem.eGemTypes.Standard)
		{
			// Only matches larger than three start the slide. For example, a match count of 5
			// gives 2 and the slide runs; a count of 3 gives 0 and it does not.
			int niceMatch = (gem.m_MatchCount - 3);
			if (niceMatch > 0)
			{
				gem.m_MatchedStartPos = gem.transform.position;

				gem.m_MatchedCombineTimer = gem.m_MatchedCombineTime;
			}
		}
	}

	public override void OnUpdate(cGem gem)
	{
		base.OnUpdate(gem);

		if (!m_WasFrozen)
		{
			if (gem.Tile != null)
			{
				gem.Tile = null;
			}
		}

		UpdateMatchCombine(gem);
		if (gem.m_MatchedCombineTimer > 0.0f)
		{
			// Retirement waits until the slide has finished.
			return;
		}

		if (gem.IsInAnimPlaying("Gem.Gem Inactive") || GetPuzzleManager().AIActive)
		{
            ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().ReleaseAllParticlesOnObject(gem.gameObject);
			gem.gameObject.SetActive(false);
            gem.Tile = null;
            GetPuzzleManager().GemManager.SetInactiveGem(gem, true);
		}
		else
		{
		    // colour clear pieces that are combining handle their own cleanup
		    if (gem.m_Type != cGem.eGemTypes.ClearAllOfColour && gem.m_Type != cGem.eGemTypes.DoubleClearColour)
		    {
		        gem.PlayAnim("Gem.Gem Inactive");
		    }
		    else if(gem.m_CombineWithGem == null)
		    {
		        gem.PlayAnim("Gem.Gem Inactive");
		    }
		}
	}

	static void UpdateMatchCombine(cGem gem)
	{
		if (gem.m_MatchedCombineTimer <= 0.0f)
		{
			return;
		}

		if (gem.m_MatchedCombineTile == null)
		{
			gem.m_MatchedCombineTimer = 0f;
			return;
		}

		gem.m_MatchedCombineTimer -= Time.deltaTime;
		
		// The ratio runs from 1 down to 0 as the timer empties. Lerp(tile, start, ratio) therefore
		// moves the gem from its start point onto the combine tile, at z -1. Without a combine
		// tile, the slide is cancelled.
		float ratio = (gem.m_MatchedCombineTimer / gem.m_MatchedCombineTime);

		ratio = gem.m_MatchedCombineCurve.Evaluate(ratio);

		Vector3 pos = Vector3.Lerp(gem.m_MatchedCombineTile.transform.position, gem.m_MatchedStartPos, ratio);
		pos.z = -1;
		
		gem.transform.position = pos;
	}
}
