/*
 * Swaps the shared material of a set of renderers to match the current context. Each
 * ContextMaterial pairs a context bit mask with a template, which is cloned once on first use. On
 * each context change, on enable and on Refresh, the first entry whose mask holds the current
 * context is applied to every live renderer. An empty m_Renderers is first filled from
 * m_ActiveTarget and all of its descendants.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElneRex
{
	public class cContextMaterial : MonoBehaviour
	{
		
		public GameObject					m_ActiveTarget;

		public List<ContextMaterial>		m_ContextMaterials;

		public List<Renderer>				m_Renderers;

		[System.Serializable]
		public class ContextMaterial
		{
			/// <summary>
			/// Bit mask of contexts, one bit per context number.
			/// </summary>
			public int m_Context = 0;
			public Material m_MaterialTemplate = null;
			/// <summary>
			/// Cloned from the template the first time this entry is chosen and reused afterwards,
			/// so all renderers share one copy.
			/// </summary>
			public Material m_MaterialInstance = null;
		}

		void Awake()
		{
			Main.Get<cContextManager>().RegisterListener( OnContextChanged, cBaseListenerManager.ePriority.NORMAL );
		}

		// Call this after instantiating the container object and it's children.
		public void Refresh()
		{
			OnContextChanged();
		}

		private void RefreshRenderers()
		{
			// The list is gathered once and kept, so renderers added later are not picked up while
			// the list is non-empty.
			if ( m_Renderers == null || m_Renderers.Count == 0 )
			{
				m_Renderers = GetAllComponentsInChildernYouStupidUnity<Renderer>( m_ActiveTarget.transform );
			}
		}

		/// <summary>
		/// Breadth-first walk: the head of the work list has its children appended and its
		/// component collected, then it is removed. For root A with children B and C and grandchild
		/// D under B, the order is A, B, C, D; only the first T on each transform is taken.
		/// </summary>
		List< T > GetAllComponentsInChildernYouStupidUnity<T>( Transform root ) where T : Component
		{
			List< Transform > workList = new List<Transform>();
			List< T > results = new List<T>();

			workList.Add( root );

			while ( workList.Count > 0 )
			{
				for ( int i = 0; i < workList[ 0 ].childCount; ++i )
				{
					workList.Add( workList[ 0 ].GetChild(i) );
				}

				T component = workList[ 0 ].GetComponent<T>();
				if ( component != null )
				{
					results.Add( component );
				}

				workList.RemoveAt( 0 );
			}

			return results;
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
			
			if ( Main.Get<cContextManager>().m_State != cContextManager.eState.ContextChanged ) return;

			if ( m_ContextMaterials == null )return;

			int ctx = Main.Get<cContextManager>().GetContext();

			// The first entry whose mask has the current context's bit wins; e.g. context 1
			// matches the first entry with m_Context 2, 3 or 6.
			int index = m_ContextMaterials.FindIndex(x => ( x.m_Context & ( 1 << ctx ) ) > 0 );

			// With no matching entry, the renderers keep their current material.
			if ( index < 0 ) return;

			if ( m_ContextMaterials[ index ].m_MaterialInstance == null )
			{
				m_ContextMaterials[ index ].m_MaterialInstance = GameObject.Instantiate( m_ContextMaterials[ index ].m_MaterialTemplate );
			}

			RefreshRenderers();

			for ( int i = 0; i < m_Renderers.Count; ++i )
			{
				// Destroyed renderers fail Unity's null check and are skipped.
				if ( m_Renderers[ i ] )
				{
					m_Renderers[ i ].sharedMaterial = m_ContextMaterials[ index ].m_MaterialInstance;
				}
			}
			
		}
		
	}
}
