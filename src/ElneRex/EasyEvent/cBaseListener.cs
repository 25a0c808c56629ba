/*
 * Keeps parameterless callbacks that NotifyListeners calls in registration order; registering an
 * equal delegate twice keeps only one entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.EasyEvent
{
	public class cBaseListener : MonoBehaviour
	{
		public delegate void CallbackListenerDelegate();

		private List<CallbackListenerDelegate> m_Listeners = new List<CallbackListenerDelegate>();

		public void RegisterListener(CallbackListenerDelegate callback)
		{
			if (!m_Listeners.Contains(callback))
			{
				m_Listeners.Add(callback);
			}
		}

		public void UnregisterListener(CallbackListenerDelegate callback)
		{
			m_Listeners.Remove(callback);
		}

		public void NotifyListeners()
		{
			// Iterates a copy, so a callback that registers or unregisters listeners can't break
			// the loop; one removed mid-notify still runs this round.
			CallbackListenerDelegate[] listeners = m_Listeners.ToArray();
			for (int i = 0; i < listeners.Length; ++i)
			{
				listeners[i]();
			}
		}
	}
}
