/*
 * Forwards the player's answer on a rate-me prompt to the cRateMeManager singleton, and does
 * nothing while no instance exists.
 */
using UnityEngine;

namespace ElneRex
{
	public class cRateMeButtonResponder : MonoBehaviour
	{
		public void DoRateMe()
		{
			if (cRateMeManager.GetInstance() != null)
			{
				cRateMeManager.GetInstance().PlayerResponse_DoRateMe();
			}
		}

		public void DontRateMe()
		{
			if (cRateMeManager.GetInstance() != null)
			{
				cRateMeManager.GetInstance().PlayerResponse_DontRateMe();
			}
		}
	}
}
