/*
 * Answers a fork condition with whether the gift manager has any gifts to show.
 */
using ElneRex.EasyEvent;
using ElneRex.Gifting;
using UnityEngine;

public class cMailReadyForkable : MonoBehaviour, IForkable
{
    public string GetForkDescription()
    {
        return string.Format("Is mail ready to collect?");
    }

    public bool SolveCondition()
    {
        bool giftWaiting = cGiftManager.GetInstance().AreThereGiftsToShow();
        return giftWaiting;
    }
}
