/*
 * Shows a pet template's store name and description in two text fields and hands the template to
 * the selected pet container for display.
 */
using ElneRex;
using TMPro;
using UnityEngine;

public class cPetDetailContainer : MonoBehaviour
{
	public cPetContainer m_SelectedPetContainer;

	public TextMeshProUGUI m_PetName;
	public TextMeshProUGUI m_PetDescription;

	public void Show(cPet template)
	{
		m_PetName.text = template.m_UniqueName;
		m_PetDescription.text = template.m_Description;

		m_SelectedPetContainer.SetTemplate(template);
	}
}
