/*
 * Handles the player's answer to the notification permission prompt: index 0 is a decline and
 * index 1 an accept, matching the order of GetInvokeDescriptions. Each answer first fires its
 * optional configured event and notifies listeners, and only then passes the response to the user
 * notification manager singleton. Other indexes do nothing.
 */
using System.Collections.Generic;
using ElneRex;
using ElneRex.AI;
using ElneRex.EasyEvent;

public class cNotificationResponse : InvokableListenerBehaviour
{
    public InvokableListenerBehaviour m_EventContainer_NotificationDeclined;
    public int m_EventContainerFieldIndex_NotificationDeclined;

    public InvokableListenerBehaviour m_EventContainer_NotificationAccepted;
    public int m_EventContainerFieldIndex_NotificationAccepted;

    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Notifications Declined");
        reference.Add("Notifications Accepted");
    }

    public override void Invoke(int index)
    {
        switch (index)
        {
            case 0: // decline
                {
                    Invoke_Actions_Declined();
                    cUserNotificationManager.GetInstance().PlayerResponse_DenyNotifications();
                }
                break;
            case 1: // accept
                {
                    Invoke_Actions_Accepted();
                    cUserNotificationManager.GetInstance().PlayerResponse_AllowNotifications();
                }
                break;
        }
    }

    /// <summary>
    /// Listeners are notified whether or not a decline event is configured; the event, when set,
    /// runs before them.
    /// </summary>
    private void Invoke_Actions_Declined()
    {
        if (m_EventContainer_NotificationDeclined != null)
        {
            m_EventContainer_NotificationDeclined.Invoke(m_EventContainerFieldIndex_NotificationDeclined);

            NotifyListeners();
        }
        else
        {
            NotifyListeners();
        }
    }

    /// <summary>
    /// Mirrors the decline path, using the accept event container and index.
    /// </summary>
    private void Invoke_Actions_Accepted()
    {
        if (m_EventContainer_NotificationAccepted != null)
        {
            m_EventContainer_NotificationAccepted.Invoke(m_EventContainerFieldIndex_NotificationAccepted);

            NotifyListeners();
        }
        else
        {
            NotifyListeners();
        }
    }
}
