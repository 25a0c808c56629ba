/*
 * Page-turn hook for events: each invoke ignores its index and sends the configured page action to
 * the sticker manager.
 */
using ElneRex;
using ElneRex.EasyEvent;
using System.Collections.Generic;
using UnityEngine;

public class cStickerBookPageHandler : MonoBehaviour, IInvokable
{
    public enum PageAction
    {
        NextPage,
        PreviousPage,
        FirstPage,
        ShowActivePetPage,
    }

    public PageAction m_Action;

    public void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Turn Page");
    }

    public void Invoke(int index = -1)
    {
        Main.Get<cStickerManager>().DoPageAction(m_Action);
    }
}
