/*
 * Button handler for sending lives: when pressed with a gift controller assigned, it sends gifts,
 * then fires an optional configured event and notifies listeners. With no controller, a press does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.Gifting;

[RequireComponent(typeof(cEasyButtonContainer))]
public class cSendLivesButtonComponent : InvokableListenerBehaviour
{
    public cSendGiftsController m_SendGiftsController;

    public InvokableListenerBehaviour m_EventContainer_SendGifts;
    public int m_EventContainerFieldIndex_SendGifts;

    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Send Gifts Button Pressed");
    }

    /// <summary>
    /// The index is ignored, as only one invoke description is offered.
    /// </summary>
    public override void Invoke(int index)
    {
        if (m_SendGiftsController != null)
        {
            m_SendGiftsController.SendGifts();

            Invoke_SendGifts();
        }
    }

    /// <summary>
    /// Both branches notify listeners; a configured event runs first.
    /// </summary>
    private void Invoke_SendGifts()
    {
        if (m_EventContainer_SendGifts != null)
        {
            m_EventContainer_SendGifts.Invoke(m_EventContainerFieldIndex_SendGifts);

            NotifyListeners();
        }
        else
        {
            NotifyListeners();
        }
    }
}
