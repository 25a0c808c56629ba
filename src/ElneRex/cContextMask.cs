/*
 * Keeps children active according to the current context. Child i has its context bit mask in
 * m_Contexts[i], and on each context change every child is switched on or off by that mask. The
 * last matching child is recorded as the active target. As an invokable, it passes Invoke on to
 * that target's IInvokable component, and it takes its descriptions from the first child.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElneRex
{
	public class cContextMask : MonoBehaviour, EasyEvent.ITargetable, EasyEvent.IInvokable
	{

		/// <summary>
		/// Lined up with the children by index, so it must have at least as many entries as there
		/// are children.
		/// </summary>
		public List<int>					m_Contexts;

		private GameObject					m_ActiveTarget = null;

		public GameObject GetActiveObject()
		{
			// Fills the target on first use; it stays null if no child matches or the manager is
			// not in the ContextChanged state.
			if ( m_ActiveTarget == null )
			{
				OnContextChanged();
			}
			
			return m_ActiveTarget;
		}

		public void GetInvokeDescriptions( List<string> reference )
		{
			reference.Add("Invoke Active Target");
		}

		public void Invoke( int index )
		{
			// The index is ignored and the active target is always invoked with 0; GetTarget reads
			// m_ActiveTarget, so a context change must have set it first.
			GetTarget()[0].Invoke(0);
		}

		public void GetTargetDescriptions( List< string > reference )
		{
			if(transform.childCount == 0 )
			{
				reference.Add("No Targets");
				return;
			}
			
			// Descriptions come from the first child only, which need not be the active one.
			EasyEvent.IInvokable target = (EasyEvent.IInvokable)transform.GetChild(0).GetComponent(typeof( EasyEvent.IInvokable ) );
			
			if ( target == null )
			{
				reference.Add("No Invokable Targets");
				return;
			}
			
			target.GetInvokeDescriptions( reference );
		}

		public EasyEvent.IInvokable[] GetTarget()
		{
			return new EasyEvent.IInvokable[] { (EasyEvent.IInvokable)m_ActiveTarget.GetComponent(typeof(EasyEvent.IInvokable)) };
		}

		private bool IsContextActive( int context )
		{
			// Same bit test as cContextMap: context 2 matches any mask with the bit of value 4
			// set.
			return (( 1 << Main.Get<cContextManager>().GetContext() ) & context) != 0;
		}

		void Awake()
		{
			Main.Get<cContextManager>().RegisterListener( OnContextChanged, cBaseListenerManager.ePriority.NORMAL );
		}

		void OnEnable()
		{
			OnContextChanged();
		}

		void OnDestroy()
		{
			cContextManager cm = Main.GetIfExists<cContextManager>();

			if ( cm != null )
			{
				cm.UnregisterListener( OnContextChanged, cBaseListenerManager.ePriority.NORMAL );
			}
		}

		void OnContextChanged()
		{
			// Outside the ContextChanged state nothing changes.
			if ( Main.Get<cContextManager>().m_State != cContextManager.eState.ContextChanged )return;
			for ( int i = 0; i < transform.childCount; ++i )
			{
				if ( IsContextActive( m_Contexts[ i ] ) )
				{
					// When several children match, all are shown and m_ActiveTarget ends as the
					// last of them; when none match, it keeps its earlier value.
					m_ActiveTarget = transform.GetChild(i).gameObject;
					m_ActiveTarget.SetActive( true );
				}
				else
				{
					transform.GetChild(i).gameObject.SetActive( false );
				}
			}
		}

	}
}
