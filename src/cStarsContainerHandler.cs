/*
 * Spends one unit of m_CurrencyType when invoked to pay for a bubble pop, optionally resetting
 * another currency, and reports whether the player can afford a pop.
 */
using UnityEngine;
using ElneRex.EasyEvent;

public class cStarsContainerHandler : InvokableBehaviour
{
	public int m_CurrencyType;
	public bool m_ResetCurrency;
	public int m_ResetCurrencyType;

	public bool CanIAffordToPopABubble()
	{
		// Affordable only with a balance of at least one, matching the single unit Invoke removes.
		return ElneRex.Main.Get<cCurrencyManager>().GetValue(m_CurrencyType) > 0;
	}

	public override void GetInvokeDescriptions( System.Collections.Generic.List< string > reference )
	{
		//Bubble is popped now
		reference.Add("Pay for bubble pop!");
	}

	public override void Invoke( int index )
	{
		ElneRex.Main.Get<cCurrencyManager>().ModifyValue(m_CurrencyType, -1, string.Empty);

		if(m_ResetCurrency)
		{
			ElneRex.Main.Get<cCurrencyManager>().ResetValue(m_ResetCurrencyType, "Reward Claimed");
		}
	}
}
