/*
 * Button handler for inviting friends: when pressed with an invite controller assigned, it sends
 * the invite, then fires an optional configured event and notifies its own listeners. With no
 * controller, a press does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.ZendeNor;

[RequireComponent(typeof(cEasyButtonContainer))]
public class cInviteFriendsButtonComponent : InvokableListenerBehaviour
{
    public cInviteFriendsController m_InviteFriendsController;

    public InvokableListenerBehaviour m_EventContainer_InviteFriends;
    public int m_EventContainerFieldIndex_InviteFriends;

    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Invite Friends Button Pressed");
    }

    /// <summary>
    /// The index is ignored, since only one invoke description is offered.
    /// </summary>
    public override void Invoke(int index)
    {
        if (m_InviteFriendsController != null)
        {
            m_InviteFriendsController.SendInvite();

            Invoke_SendGifts();
        }
    }

    /// <summary>
    /// Listeners are notified in both branches; the configured event, when set, runs first.
    /// </summary>
    private void Invoke_SendGifts()
    {
        if (m_EventContainer_InviteFriends != null)
        {
            m_EventContainer_InviteFriends.Invoke(m_EventContainerFieldIndex_InviteFriends);

            NotifyListeners();
        }
        else
        {
            NotifyListeners();
        }
    }
}
