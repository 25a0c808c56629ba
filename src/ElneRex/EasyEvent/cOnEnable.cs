/*
 * Invokes the configured field on the target each time this component is enabled.
 */
using ElneRex;
using UnityEngine;

namespace ElneRex.EasyEvent
{
	public class cOnEnable : MonoBehaviour
	{
		public InvokableListenerBehaviour m_OnEnableEvent;

		public int m_OnEnableEventFieldIndex;

		private void OnEnable()
		{
			m_OnEnableEvent.Invoke(m_OnEnableEventFieldIndex);
		}
	}
}
