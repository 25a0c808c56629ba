/*
 * Runs one step of an event sequence. Trigger starts the step according to m_Type, and UpdateEvent
 * is then polled once per frame until it returns true to say the step is done. Timed types count
 * m_DelayTime down from m_DeltaTime. Waiting types get m_EventFinished set by a listener callback.
 * Every other type finishes on the first poll. Trigger stores the source transform in m_Source so
 * that SelfDestruct can destroy the source's object later.
 */
using UnityEngine;

namespace ElneRex.EasyEvent
{
	[System.Serializable]
	public class cVisualEvent : cTargetEvent<eVisualEventType>
	{


		public float					m_DeltaTime = 0.0f;
		public string					m_StringValue = null;
		private float 					m_DelayTime = 0.0f;
		private bool					m_EventFinished = false;

		private Transform              m_Source;

		public cVisualEvent()
		{

		}

		void  OnSubEventFinished()
		{
			m_EventFinished = true;
		}

		void OnConditionTargetDone()
		{
			m_EventFinished = true;
		}

		public override void Trigger( IEventContainer source, int SourceContainerIndex )
		{
			// Cleared before the step starts, so a reused event does not report finished from an
			// earlier run; callbacks and the Invoke case set it true again.
			m_EventFinished = false;
			m_Source = source.GetObject();

			switch ( m_Type )
			{
			case eVisualEventType.Condition:
			{
				// Component 0 decides the branch: a true condition runs component 1 and a false
				// one runs component 2, and the entry of m_TargetFieldIndex at that same index,
				// when present, is the delay passed to Invoke.
				int conditionIndex = ((IForkable)m_TargetComponent[0]).SolveCondition() ? 1 : 2;

				// Example: with m_TargetFieldIndex of length 2 and a false condition, index 2 is
				// out of range, so the delay is 0.
				int subDelay = m_TargetFieldIndex.Length > conditionIndex ? m_TargetFieldIndex[conditionIndex] : 0;
				((IInvokableTimed)m_TargetComponent[conditionIndex]).RegisterListener(OnConditionTargetDone);
				((IInvokableTimed)m_TargetComponent[conditionIndex]).Invoke(subDelay);
			}
			break;

			case eVisualEventType.SetVisibility:

				cBaseManager.VisibilityState visibilityState = (cBaseManager.VisibilityState)m_Switch;

				// Show always shows and Toggle shows only a currently inactive target, so an
				// active one is hidden; any other state hides.
				bool visible = visibilityState == cBaseManager.VisibilityState.Show || ( visibilityState == cBaseManager.VisibilityState.Toggle && !m_Target[0].gameObject.activeSelf);

				m_Target[0].gameObject.SetActive( visible );

				break;

			case eVisualEventType.TriggerAnimator:

				if(m_Target[0] != null){
					// Rebind runs before the trigger is set, so the Animator starts again from its
					// rebound state.
					m_Target[0].GetComponent<Animator>().Rebind();
					m_Target[0].GetComponent<Animator>().SetTrigger( m_StringValue );
				}
				
				break;

			case eVisualEventType.SetAnimatorState:

				m_Target[0].GetComponent<Animator>().Rebind();
				m_Target[0].GetComponent<Animator>().Play( m_StringValue );
				// The wait starts after Play; UpdateEvent ends this step once m_DeltaTime seconds
				// have passed.
				m_DelayTime = m_DeltaTime;

				break;

			case eVisualEventType.Delay:

				m_DelayTime = m_DeltaTime;

				break;


			case eVisualEventType.InvokeAndWait:

				// With no field index the sub-event is invoked with 0, otherwise with the first
				// entry; the listener is registered before Invoke, so completion reported during
				// Invoke still reaches OnSubEventFinished.
				if ( m_TargetFieldIndex == null || m_TargetFieldIndex.Length <= 0 )
				{
					((IInvokableTimed)m_TargetComponent[0]).RegisterListener( OnSubEventFinished );
					((IInvokableTimed)m_TargetComponent[0]).Invoke( 0 );
				}
				else
				{
					((IInvokableTimed)m_TargetComponent[0]).RegisterListener( OnSubEventFinished );
					((IInvokableTimed)m_TargetComponent[0]).Invoke( m_TargetFieldIndex[0] );
				}

				break;

			case eVisualEventType.Invoke:

				if ( m_TargetFieldIndex == null || m_TargetFieldIndex.Length <= 0 )
				{
					((IInvokable)m_TargetComponent[0]).Invoke( 0 );
					// A plain Invoke does not wait, so the step counts as finished at once.
					m_EventFinished = true;
				}
				else
				{
					((IInvokable)m_TargetComponent[0]).Invoke( m_TargetFieldIndex[0] );
					m_EventFinished = true;
				}

				break;

			case eVisualEventType.InvokeTarget:

				// Every non-null target returned by component 0 is invoked with the same index;
				// null entries are skipped.
				IInvokable[] target = ((ITargetable)m_TargetComponent[0]).GetTarget();

				for ( int i = 0; i < target.Length; i++ )
				{
					if ( target[i] != null )
					{
						if ( m_TargetFieldIndex == null || m_TargetFieldIndex.Length <= 0 )
						{
							target[i].Invoke( 0 );
						}
						else
						{
							target[i].Invoke( m_TargetFieldIndex[0] );
						}
					}
				}

				break;

			case eVisualEventType.SelfDestruct:

				// Nothing happens on trigger; the destroy happens on the first UpdateEvent poll.
				break;

			case eVisualEventType.PlaySound:

				Main.Get<cAudioManager>().PlaySound(m_Index);

				break;
			}


		}

		public bool UpdateEvent()
		{

			switch ( m_Type )
			{
			case eVisualEventType.SetAnimatorState:
				
				// Counts down by frame time and ends once below zero, so with m_DeltaTime 0 the
				// step ends on the first poll with any positive frame time.
				m_DelayTime -= Time.deltaTime;
				m_EventFinished = m_DelayTime < 0.0f;

				break;
			case eVisualEventType.Delay:

				m_DelayTime -= Time.deltaTime;
				m_EventFinished = m_DelayTime < 0.0f;

				break;


			// InvokeAndWait and Condition only wait here; their listener callbacks set
			// m_EventFinished.
			case eVisualEventType.InvokeAndWait:
				
				break;
			case eVisualEventType.Condition:
				break;

			case eVisualEventType.SelfDestruct:

				// Destroys the object of the container that triggered this event, then reports the
				// step as done.
				GameObject.Destroy( m_Source.gameObject );
				return true;

			// Invoke, InvokeTarget, SetVisibility, TriggerAnimator and PlaySound complete inside
			// Trigger, so they report done at once.
			default:
				
				return true;
			}

			return m_EventFinished;

		}



	}
}
