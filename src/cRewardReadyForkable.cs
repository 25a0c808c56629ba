/*
 * Fork condition that is true when currency 9 has reached its cap or currency 10 holds at least
 * one unit.
 */
using UnityEngine;
using ElneRex.EasyEvent;

public class cRewardReadyForkable : MonoBehaviour, IForkable 
{
	public string GetForkDescription()
	{
		return string.Format("Is reward ready to collect?");
	}
	
	public bool SolveCondition()
	{
		// Compared with >=, so a value at or above the cap counts as full.
		bool bIsStarMeterFull = ElneRex.Main.Get<cCurrencyManager>().GetValue(9) >= ElneRex.Main.Get<cCurrencyManager>().GetCap(9);
		bool bIsSlottedReward = ElneRex.Main.Get<cCurrencyManager>().GetValue(10) >= 1;

		return bIsStarMeterFull || bIsSlottedReward;
	}
}
