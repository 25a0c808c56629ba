/*
 * Forwards a material swap to the parent's cCollectedBase, doing nothing when the parent lacks
 * one.
 */
using UnityEngine;

public class cCollectedMaterialSwap : MonoBehaviour
{
	public void TriggerMaterialSwap()
	{
		cCollectedBase parentBase = transform.parent.GetComponent<cCollectedBase>();
		if(parentBase == null)
		{
			return;	
		}
		
		parentBase.SetCollectedMaterial();
	}
}
