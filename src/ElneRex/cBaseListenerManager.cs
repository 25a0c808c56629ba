/*
 * Keeps callbacks in three priority buckets; NotifyListeners calls HIGH, then NORMAL, then LOW,
 * each bucket in registration order.
 */
using System.Collections.Generic;
using ElneRex.EasyEvent;

namespace ElneRex
{
	public class cBaseListenerManager : cBaseManager
	{
		public enum ePriority
		{
			HIGH,
			NORMAL,
			LOW
		}

		private List<cBaseListener.CallbackListenerDelegate>[] m_Listeners = new List<cBaseListener.CallbackListenerDelegate>[]
		{
			new List<cBaseListener.CallbackListenerDelegate>(),
			new List<cBaseListener.CallbackListenerDelegate>(),
			new List<cBaseListener.CallbackListenerDelegate>()
		};

		public void RegisterListener(cBaseListener.CallbackListenerDelegate callback, ePriority priority = ePriority.NORMAL)
		{
			// A callback already in this bucket is not added twice, but the same callback can sit
			// in two buckets.
			if (!m_Listeners[(int)priority].Contains(callback))
			{
				m_Listeners[(int)priority].Add(callback);
			}
		}

		/// <summary>
		/// Only removes the callback from the bucket of the priority given here, so it must match
		/// the one used at registration.
		/// </summary>
		public void UnregisterListener(cBaseListener.CallbackListenerDelegate callback, ePriority priority = ePriority.NORMAL)
		{
			m_Listeners[(int)priority].Remove(callback);
		}

		public void NotifyListeners()
		{
			for (int p = 0; p < m_Listeners.Length; ++p)
			{
				// Works on a snapshot, so listeners may register or unregister during
				// notification; such changes take effect on the next call.
				cBaseListener.CallbackListenerDelegate[] listeners = m_Listeners[p].ToArray();
				for (int i = 0; i < listeners.Length; ++i)
				{
					listeners[i]();
				}
			}
		}
	}
}
