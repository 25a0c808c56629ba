/*
 * Event-invokable action that, whatever index it receives, asks the pet manager to activate a pet.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;
using ElneRex.EasyEvent;

public class cActivatePet : MonoBehaviour, IInvokable
{
	#region IInvokable Members

	public void GetInvokeDescriptions(List<string> reference)
	{
		reference.Add("Activate Pet");
	}

	public void Invoke(int index = -1)
	{
		Main.Get<cPetManager>().ActivatePet();
	}

	#endregion
}
