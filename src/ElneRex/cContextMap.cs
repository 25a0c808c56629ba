/*
 * Shows or hides its object by the current context. m_Context is a bit mask with one bit per
 * context number. When m_HideWhenInactive is set, the object registers with cContextManager in
 * Awake, checks again on enable and follows each context change.
 */
using UnityEngine;

namespace ElneRex
{
	public class cContextMap : MonoBehaviour
	{
		public int 						m_Context = 0;

		public bool 					m_HideWhenInactive = false;

		public cBaseListenerManager.ePriority m_Priority = cBaseListenerManager.ePriority.NORMAL;

		public bool IsMyContext()
		{
			cContextManager cm = Main.GetIfExists< cContextManager >();
			if ( cm == null )return false;
			// Example: context 3 gives 1 << 3 = 8, so a mask of 9 (bits 0 and 3) matches; with no
			// manager the result is false.
			return (( 1 << cm.GetContext() ) & m_Context) != 0;
		}

		public void Awake()
		{
			if ( m_HideWhenInactive )
			{
				Main.Get<cContextManager>().RegisterListener( OnContextChanged, m_Priority );
			}
		}

		public void OnEnable()
		{
			if ( m_HideWhenInactive )
			{
				OnContextChanged();
			}
		}

		public void OnDestroy()
		{
			cContextManager cm = Main.GetIfExists<cContextManager>();
			
			if ( cm != null )
			{
				cm.UnregisterListener( OnContextChanged, m_Priority );
			}
		}

		public void OnContextChanged()
		{
			// Acts only while the manager is in the ContextChanged state.
			if ( Main.Get<cContextManager>().m_State == cContextManager.eState.ContextChanged && m_HideWhenInactive )
			{
				gameObject.SetActive( IsMyContext() );
			}
		}

	}
}
