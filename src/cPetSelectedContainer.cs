/*
 * Shows a copy of the displayed pet's sticker bundle whenever this object is enabled. The copy is
 * taken from the sticker manager's visual root by cPetManager's selected index, and it is kept
 * while the pet index stays the same. AssignPet places the copy as a still, alive-looking child
 * centred on this object.
 */
using UnityEngine;
using ElneRex.EasyUI;

public class cPetSelectedContainer : MonoBehaviour
{

    cRewardBase m_CurrentVisual;

    cRewardStickerBundle m_PetInstance;

    void OnEnable()
    {
        // GetSelectedPetIndex may pick up the snapped scroll page if nothing has been displayed
        // yet.
        cRewardStickerBundle selected = ElneRex.Main.Get<cStickerManager>().GetVisualRoot().GetOriginalBundle(ElneRex.Main.Get<cPetManager>().GetSelectedPetIndex());

        if (selected == null)
        {
            return;
        }
        // Selected hasn't changed.
        if (m_PetInstance != null && selected.m_PetIndex == m_PetInstance.m_PetIndex)
        {
            return;
        }
        // Destroy Original if it exists.
        if (m_PetInstance != null)
        {
            Destroy(m_PetInstance.gameObject);
        }
        // Create a clone of the selected.
        m_PetInstance = Instantiate(selected);
        // Sync transform with the original.
        ElneRex.EasyUI.cBaseVisualRoot.SyncRectTransform(m_PetInstance.GetComponent<RectTransform>(), selected.GetComponent<RectTransform>());
        // Assign it to us.
        AssignPet(m_PetInstance);
    }

    private void AssignPet(cRewardStickerBundle instance)
    {
        // Scale is saved before reparenting and restored after, so the clone keeps the size it was
        // made with.
        Vector3 oldScale = instance.transform.localScale;

        instance.transform.SetParent(transform);
        instance.transform.localScale = oldScale;
        instance.transform.localPosition = Vector3.zero;

        instance.SetPetAnimated(false);

        instance.m_StickerRoot.gameObject.SetActive(true);
        instance.SetMaterial(instance.m_AlivePetMaterial, false);

    }
}
