/*
 * Runs one field of events as a sequence. Invoke starts a coroutine that triggers each event in
 * order and yields a frame while UpdateEvent returns false. It notifies listeners at the end,
 * which is what lets a cEvent wait on another container. Steps that finish on their first update
 * run in the same frame. Null entries log a warning and are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using ElneRex;
using UnityEngine;

namespace ElneRex.EasyEvent
{
	public class cEventContainer : cBaseEventContainer<cEvent, eEventType>, IInvokableTimed, IInvokable
	{
		private IEnumerator InvokeCoroutine(int fieldIndex)
		{
			for (int i = 0; i < m_EventField[fieldIndex].m_Events.Count; i++)
			{
				if (m_EventField[fieldIndex].m_Events[i] == null)
				{
					Debug.LogWarning("cEventContainer: invalid event " + transform.name);
				}
				else
				{
					m_EventField[fieldIndex].m_Events[i].Trigger(this, fieldIndex);
					while (!m_EventField[fieldIndex].m_Events[i].UpdateEvent())
					{
						yield return null;
					}
				}
			}
			NotifyListeners();
		}

		public override void Invoke(int index)
		{
			// An inactive object or an out-of-range index still notifies listeners, so anything
			// waiting on this container is released.
			if (gameObject.activeSelf)
			{
				if (m_EventField.Count > index)
				{
					StartCoroutine(InvokeCoroutine(index));
				}
				else
				{
					Debug.LogWarning("cEventContainer: invalid index (" + transform.name + ", " + index + ")");
					NotifyListeners();
				}
			}
			else
			{
				NotifyListeners();
			}
		}

		/// <summary>
		/// Skips the active check. When the index is out of range it neither warns nor notifies.
		/// </summary>
		public void AnimationInvoke(int index)
		{
			if (m_EventField.Count > index)
			{
				StartCoroutine(InvokeCoroutine(index));
			}
		}
	}
}
