/*
 * Forwards an indexed request to one trigger in a list of template triggers, doing nothing when
 * the list is missing or the index is past its end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex.EasyUI.Effects
{
	//----------------------------------------------------------------------
	public class cVfxTriggerTemplateGroup : MonoBehaviour
	{																			
		public List< cVfxTriggerTemplate > m_Triggers;
		
		//----------------------------------------------------------------------
		public void AnimationTriggerVfx(int index)
		{
			if( m_Triggers == null || m_Triggers.Count <= index)
			{
				return;
			}
			
			m_Triggers[ index ].TriggerVfx( );
		}
	}
}
