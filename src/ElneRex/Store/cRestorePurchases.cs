/*
 * Forwards a restore-purchases request to the store manager singleton, skipping it when no
 * instance exists.
 */
using UnityEngine;

namespace ElneRex.Store
{
  public class cRestorePurchases : MonoBehaviour
  {
    public void StartResorePurchases()
    {
      if (cFatStoreManager.GetInstance() != null)
      {
        cFatStoreManager.GetInstance().RestorePurchases();
      }
    }
  }
}
