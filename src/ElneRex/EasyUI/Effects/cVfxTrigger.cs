/*
 * Lets callers start the effect named by an eEffects value at this object's transform, through the
 * cFxManager that Main holds.
 */
using UnityEngine;

//----------------------------------------------------------------------
namespace ElneRex.EasyUI.Effects
{
	//----------------------------------------------------------------------
	public class cVfxTrigger : MonoBehaviour
	{
		//----------------------------------------------------------------------
		public void TriggerVfx( eEffects effect )
		{
			Main.Get<cFxManager>( ).TriggerEffect(effect, this.transform);
		}



	}
}
