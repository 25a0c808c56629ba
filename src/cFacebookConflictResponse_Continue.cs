/*
 * Responds to the continue choice on a player-conflict prompt. It resets sticker progress, then
 * tells the cFacebookManager instance, if present, to continue. It then fires an optional
 * follow-up listener and notifies its own listeners in both cases.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using ElneRex.EasyEvent;
using ElneRex.ZendeNor;

using ElneRex;

[RequireComponent(typeof(cEasyButtonContainer))]
public class cFacebookConflictResponse_Continue : InvokableListenerBehaviour
{
	public InvokableListenerBehaviour m_EventContainer_Continue;
	public int m_EventContainerFieldIndex_Continue;

	public override void GetInvokeDescriptions(List<string> reference)
	{
		reference.Add("On Conflict Response Continue");
	}

	public override void Invoke(int index)
	{
		ContinuePressed();
	}

	public void ContinuePressed()
	{
		// Runs even when no manager instance exists.
		Main.Get<cStickerManager>().ResetProgress();

		if (cFacebookManager.GetInstance() != null)
		{
			cFacebookManager.GetInstance().PlayerConflict_Continue();
		}

		if (m_EventContainer_Continue != null)
		{
			m_EventContainer_Continue.Invoke(m_EventContainerFieldIndex_Continue);
			NotifyListeners();
		}
		else
			NotifyListeners();

	}
	
}
