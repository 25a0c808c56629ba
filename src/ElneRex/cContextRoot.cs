/*
 * Moves a shared object between context-specific children. On each context change, on enable and
 * on Refresh, every child is shown or hidden by its mask in m_Contexts, and m_ActiveTarget is
 * reparented under each shown child. Entries of m_Contexts line up with the children by index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElneRex
{
	public class cContextRoot : MonoBehaviour
	{
		
		public GameObject					m_ActiveTarget;

		public List<int>					m_Contexts;

		void Awake()
		{
			Main.Get<cContextManager>().RegisterListener( OnContextChanged, cBaseListenerManager.ePriority.NORMAL );
		}

		public void Refresh()
		{
			OnContextChanged();
		}

		void OnEnable()
		{
			Refresh();
		}
		
		void OnDestroy()
		{
			cContextManager cm = Main.GetIfExists<cContextManager>();
			
			if ( cm != null )
			{
				cm.UnregisterListener( OnContextChanged, cBaseListenerManager.ePriority.NORMAL );
			}
		}
		
		private bool IsContextActive( int context )
		{
			return (( 1 << Main.Get<cContextManager>().GetContext() ) & context) != 0;
		}
		
		void OnContextChanged()
		{
			// Nothing changes unless the manager is in the ContextChanged state.
			if ( Main.Get<cContextManager>().m_State != cContextManager.eState.ContextChanged ) return;

			for ( int i = 0; i < transform.childCount; ++i )
			{
				if ( IsContextActive( m_Contexts[ i ] ) )
				{
					// Local position and scale are read before SetParent and restored after it, so
					// the target keeps the same local placement under its new parent; if several
					// children match, it ends under the last one.
					transform.GetChild(i).gameObject.SetActive( true );

					// Sync positions
					Vector3 pos = m_ActiveTarget.transform.localPosition;
					Vector3 scale = m_ActiveTarget.transform.localScale;
					m_ActiveTarget.transform.SetParent( transform.GetChild(i) );
					m_ActiveTarget.transform.localScale = scale;
					m_ActiveTarget.transform.localPosition = pos;
				}
				else
				{
					transform.GetChild(i).gameObject.SetActive( false );
				}
			}
		}

	}
}
