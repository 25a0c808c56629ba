/*
 * Registers cFxManager while initialised and hands out effects without pooling. Every request
 * instantiates a fresh copy, either from a given template or from m_VFXTemplates by index.
 * ReleaseEffect destroys the instance instead of keeping it.
 */
using UnityEngine;
using System.Collections.Generic;

using E = ElneRex.EasyUI;
using UI = ElneRex.EasyUI.Elements;

namespace ElneRex.EasyUI.Effects
{
	//----------------------------------------------------------------------
	[System.Serializable]
	public class cVfxVisualRoot : cBaseVisualRoot
	{

		[SerializeField]public List<cVfxContainer> m_VFXTemplates;
		
		[SerializeField]public List<int> m_VFXInitialInstances;
		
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
			// An index at or past the end gives null, and GetFreeInstance(int) passes that null on
			// to the caller instead of instantiating.
			if( m_VFXTemplates.Count <= VFXContainerIndex ) {
				return null;
			}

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
			// Each call makes a new copy; nothing here records it, so the caller or ReleaseEffect
			// must get rid of it.
			cVfxContainer newInstance = GameObject.Instantiate<cVfxContainer>(template);

			return newInstance;
		}

		//----------------------------------------------------------------------
		cVfxContainer GetFreeInstance(int index)
		{
			cVfxContainer template = GetTemplate( index );
			if( template == null ) {
				return null;
			}
			cVfxContainer newInstance = GameObject.Instantiate<cVfxContainer>(template);

			return newInstance;
		}

		//----------------------------------------------------------------------
		public void ReleaseEffect(cVfxContainer effectRoot)
		{
			cVfxContainer[] vfxContainers = effectRoot.GetComponentsInParent<cVfxContainer>(true);

			// GetComponentsInParent includes effectRoot itself, so a length above one means it
			// lies inside another container, and such an effect is neither hidden nor destroyed.
			if( vfxContainers.Length > 1 ) {
				return;
			}

			effectRoot.gameObject.SetActive(false);

			// just in case this is nested
			effectRoot.transform.SetParent(this.transform);
			// Unity's Destroy takes effect at the end of the frame, so the deactivation above is
			// what hides the effect right away.
			GameObject.Destroy(effectRoot.gameObject);
		}
	}
}
