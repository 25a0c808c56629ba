/*
 * Responds to the cancel choice on a player-conflict prompt. When invoked, it tells the
 * cFacebookManager instance, if one exists, to cancel the conflict. It then fires an optional
 * follow-up listener and notifies its own listeners either way.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using ElneRex. EasyEvent;
using ElneRex.ZendeNor;

[RequireComponent(typeof(cEasyButtonContainer))]
public class cFacebookConflictResponse_Cancel : InvokableListenerBehaviour
{
	/// <summary>
	/// Optional; when null, only this component's own listeners are notified.
	/// </summary>
	public InvokableListenerBehaviour m_EventContainer_Cancelled;
	public int m_EventContainerFieldIndex_Cancelled;

	public override void GetInvokeDescriptions(List<string> reference)
	{
		reference.Add("On Conflict Response Cancel");
	}

	public override void Invoke(int index)
	{
		CancelPressed();
	}

	public void CancelPressed()
	{
		if (cFacebookManager.GetInstance() != null)
		{
			cFacebookManager.GetInstance().PlayerConflict_Cancel();
		}

		if (m_EventContainer_Cancelled != null)
		{
			m_EventContainer_Cancelled.Invoke(m_EventContainerFieldIndex_Cancelled);
			NotifyListeners();
		}
		else
			NotifyListeners();
	}

	
}
