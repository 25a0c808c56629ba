/*
 * Event-invokable action that, for any index, asks the map manager to unlock all levels, passing
 * true as its flag.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;
using ElneRex.EasyEvent;

public class cUnlockAllLevels : MonoBehaviour, IInvokable
{
	#region IInvokable Members

	public void GetInvokeDescriptions(List<string> reference)
	{
		reference.Add("Unlock All Levels");
	}

	public void Invoke(int index = -1)
	{
		Main.Get<cMapManager>().UnlockAllLevels(true);
	}

	#endregion
}
