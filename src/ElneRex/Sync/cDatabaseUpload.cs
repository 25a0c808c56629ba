/*
 * Requests a database upload through the social player manager, silently doing nothing unless both
 * it and the database controller singleton exist.
 */
using UnityEngine;

namespace ElneRex.Sync
{
  public class cDatabaseUpload : MonoBehaviour
  {
    public void TriggerDatabaseUpload()
    {
      if (cFFDatabaseController.GetInstance() == null || ZendeNor.cSocialPlayerManager.GetInstance() == null)
      {
        return;
      }

      ZendeNor.cSocialPlayerManager.GetInstance().RequestDatabaseUpload();
    }
  }
}
