using System.Collections.Generic;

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

		public delegate void CallbackListenerDelegate();

		private List<CallbackListenerDelegate>[] m_Listeners = new List<CallbackListenerDelegate>[]
		{
			new List<CallbackListenerDelegate>(),
			new List<CallbackListenerDelegate>(),
			new List<CallbackListenerDelegate>()
		};

		public void RegisterListener(CallbackListenerDelegate callback, ePriority priority = ePriority.NORMAL)
		{
			if (!m_Listeners[(int)priority].Contains(callback))
			{
				m_Listeners[(int)priority].Add(callback);
			}
		}

		public void UnregisterListener(CallbackListenerDelegate callback, ePriority priority = ePriority.NORMAL)
		{
			m_Listeners[(int)priority].Remove(callback);
		}

		public void NotifyListeners()
		{
			for (int p = 0; p < m_Listeners.Length; ++p)
			{
				CallbackListenerDelegate[] listeners = m_Listeners[p].ToArray();
				for (int i = 0; i < listeners.Length; ++i)
				{
					listeners[i]();
				}
			}
		}
	}
}
