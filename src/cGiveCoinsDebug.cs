/*
 * Debug action exposed through IInvokable that grants 1000 coins for free through the store
 * manager singleton, when one exists.
 */
using ElneRex.EasyEvent;
using System.Collections.Generic;
using UnityEngine;

public class cGiveCoinsDebug : MonoBehaviour, IInvokable
{
  #region IInvokable Methods
  public void GetInvokeDescriptions(List<string> reference)
  {
    // Only one description is added, and Invoke ignores its index, so any index grants the same
    // coins.
    reference.Add("Give Coins (debug)");
  }
  public void Invoke(int index = -1)
  {
    if (ElneRex.Store.cFatStoreManager.GetInstance() != null)
    {
      ElneRex.Store.cFatStoreManager.GetInstance().GiveItemForFree(ElneRex.Store.FatStore.COINS_CURRENCY_ITEM_ID, 1000, "Give Coins (debug)", false);
    }
  }
  #endregion
}
