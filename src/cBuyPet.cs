/*
 * Event-invokable action that ignores its index and asks the pet manager to buy a pet, passing the
 * page currently shown by the sticker manager's visual root.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;
using ElneRex.EasyEvent;

public class cBuyPet : InvokableListenerBehaviour
{
	#region IInvokable Members

	public override void GetInvokeDescriptions(List<string> reference)
	{
		reference.Add("Buy Pet");
	}

	public override void Invoke(int index)
	{
		int petIndex = Main.Get<cPetManager>().GetSelectedPetIndex();
		Main.Get<cPetManager>().BuyPet(Main.Get<cStickerManager>().GetVisualRoot().GetPage());
	}

	#endregion
}
