/*
 * Fork condition that defers to the rate-me manager's CanShowRateMePopup to decide whether the
 * rate prompt shows.
 */
using UnityEngine;
using ElneRex.EasyEvent;
public class cShowRateMeForkable : MonoBehaviour, IForkable 
{
	public string GetForkDescription()
	{
		return string.Format("Is Rate Me ready to show?");
	}
	
	public bool SolveCondition()
	{
		return ElneRex.cRateMeManager.GetInstance().CanShowRateMePopup();
	}
}
