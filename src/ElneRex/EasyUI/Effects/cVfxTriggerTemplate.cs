/*
 * Starts the assigned m_Template effect at this object's transform through Main's cFxManager.
 */
using UnityEngine;

namespace ElneRex.EasyUI.Effects
{
	public class cVfxTriggerTemplate : MonoBehaviour
	{
		public cVfxContainer m_Template;
		//----------------------------------------------------------------------
		public void TriggerVfx()
		{
			Main.Get<cFxManager>( ).TriggerEffect(m_Template, this.transform);
		}
	}
}
