/*
 * Plays its cVisualEvent list in order as a coroutine. Each event is triggered and then polled
 * once per frame until UpdateEvent returns true. Listeners are notified after the last event.
 * Awake logs a deprecation warning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace ElneRex.EasyEvent
{
	public class cVisualEventContainer : cBaseEventContainer<cVisualEvent, eVisualEventType>, IInvokable
	{

		// -------------------------------------------------------------------------------------------------------
		// You should not place these in the hierarchy anymore.
		// -------------------------------------------------------------------------------------------------------

		IEnumerator InvokeCoroutine()
		{
			for ( int i = 0; i < m_Events.Count; ++i )
			{
				m_Events[i].Trigger( this, 0 );

				while( !m_Events[i].UpdateEvent() )
				{
					yield return(null);
				}
			}

			NotifyListeners();
		}

		public override void Invoke(int index)
		{
			// The index is ignored, and each call starts a separate run of the whole list.
			StartCoroutine( InvokeCoroutine() );
		}

		void Awake()
		{
			Debug.LogWarning(this.transform + ": cVisualEventContainer is DEPRECATED. Use cEventContainer instead.");
		}
	}
}
