/*
 * On enable, moves the pet manager's active pet instance under this object, keeping its local
 * scale and centring it; nothing happens when there is no active pet or it is already here.
 */
using UnityEngine;

using ElneRex;

public class cPetActiveContainer : MonoBehaviour
{
	cRewardBase m_CurrentVisual;

	void OnEnable()
	{
		cRewardBase pet = Main.Get<cPetManager>().GetActivePetInstance();

		if (pet == null || pet.transform.parent == transform)
		{
			return;
		}

		if (pet != null)
		{
			AssignPet(pet);
		}
	}

	void AssignPet(cRewardBase instance)
	{
		Vector3 scale = instance.transform.localScale;
		instance.transform.SetParent(transform);

		instance.transform.localScale = scale;

		instance.transform.localPosition = Vector3.zero;
	}
}
