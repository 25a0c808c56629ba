/*
 * Pools effect instances for cFxManager, which it registers while initialised. Instances are keyed
 * either by template object or by index into m_VFXTemplates. A request reuses the first pooled
 * instance whose game object is inactive and reactivates it; otherwise it instantiates a new copy
 * and adds it to that pool. ReleaseEffect returns an instance by deactivating it and reparenting
 * it under this library, so a later request can pick it up again.
 */
using UnityEngine;
using System.Collections.Generic;

using E = ElneRex.EasyUI;
using UI = ElneRex.EasyUI.Elements;

namespace ElneRex.EasyUI.Effects
{
	[System.Serializable]
	public class cVfxLibrary : cBaseVisualRoot
	{

		[SerializeField]public List<cVfxContainer> m_VFXTemplates;

		/// <summary>
		/// Created on first template-based request, unlike m_VFXInstances, which only OnInitialise
		/// creates, so index-based requests need OnInitialise to have run first.
		/// </summary>
		Dictionary<cVfxContainer, List<cVfxContainer>> m_VFXDynamic;
		Dictionary<int, List<cVfxContainer>> m_VFXInstances;

		//----------------------------------------------------------------------
		protected override void OnInitialise()
		{
			RegisterManager<cFxManager>( );

			if( m_VFXInstances == null ) {
				m_VFXInstances = new Dictionary<int, List<cVfxContainer>>( );
			}
		}

		//----------------------------------------------------------------------
		protected override void OnDeinitialise()
		{
			UnregisterManager<cFxManager>( );
		}

		//----------------------------------------------------------------------
		public cVfxContainer GetEffect(cVfxContainer template)
		{
			return GetFreeInstance(template);
		}

		//----------------------------------------------------------------------
		public cVfxContainer GetTemplate(int VFXContainerIndex)
		{
			// No bounds check: an index outside m_VFXTemplates throws from the list indexer.
			return m_VFXTemplates[VFXContainerIndex];
		}

		//----------------------------------------------------------------------
		public cVfxContainer GetEffect(int VFXContainerIndex)
		{
			return GetFreeInstance(VFXContainerIndex);
		}

		//----------------------------------------------------------------------
		cVfxContainer GetFreeInstance(cVfxContainer template)
		{
			if( m_VFXDynamic == null ) {
				m_VFXDynamic =  new Dictionary<cVfxContainer, List<cVfxContainer>>( );
			}

			if( !m_VFXDynamic.ContainsKey(template) ) {
				m_VFXDynamic[template] = new List<cVfxContainer>( );
			}

			// Destroyed instances compare equal to null in Unity and are dropped. The
			// post-decrement keeps i on the same slot, e.g. removing at i = 2 sets i to 1, and the
			// loop's i++ revisits slot 2, which now holds the next entry.
			for( int i = 0; i < m_VFXDynamic[template].Count; i ++ ) {
				if( m_VFXDynamic[template][i] == null ) {
					m_VFXDynamic[template].RemoveAt(i --);
					continue;
				}
				if( !m_VFXDynamic[template][i].gameObject.activeSelf ) {
					m_VFXDynamic[template][i].gameObject.SetActive(true);
					return m_VFXDynamic[template][i];
				}
			}

			cVfxContainer newInstance = GameObject.Instantiate<cVfxContainer>(template);
			m_VFXDynamic[template].Add(newInstance);
			return newInstance;
		}

		//----------------------------------------------------------------------
		cVfxContainer GetFreeInstance(int index)
		{
			// Same scan as the template overload; a new key gets an empty list so the instance
			// made below has a pool to join.
			if( m_VFXInstances.ContainsKey(index) ) {
				for( int i = 0; i < m_VFXInstances[index].Count; i ++ ) {
					if( m_VFXInstances[index][i] == null ) {
						m_VFXInstances[index].RemoveAt(i --);
						continue;
					}
					if( !m_VFXInstances[index][i].gameObject.activeSelf ) {
						m_VFXInstances[index][i].gameObject.SetActive(true);
						return m_VFXInstances[index][i];
					}
				}
			} else {
				m_VFXInstances[index] = new List<cVfxContainer>( );
			}

			cVfxContainer newInstance = GameObject.Instantiate<cVfxContainer>(GetTemplate(index));
			m_VFXInstances[index].Add(newInstance);
			return newInstance;
		}

		//----------------------------------------------------------------------
		public void ReleaseEffect(cVfxContainer effectRoot)
		{
			cVfxContainer[] vfxContainers = effectRoot.GetComponentsInParent<cVfxContainer>(true);

			// GetComponentsInParent includes effectRoot itself and, with true, inactive ancestors.
			// A length above one means it sits under another container, and such an effect is left
			// untouched.
			if( vfxContainers.Length > 1 ) {
				return;
			}

			// Deactivating marks the instance free, since both GetFreeInstance overloads look for
			// inactive game objects.
			effectRoot.gameObject.SetActive(false);

			// just in case this is nested
			effectRoot.transform.SetParent(this.transform);
		}
	}
}
