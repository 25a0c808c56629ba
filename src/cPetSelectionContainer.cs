/*
 * Holds the references for one pet page, filled in by cPetManager.FillInventory and read when
 * pages are refreshed or their details shown.
 */
using ElneRex.EasyEvent;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cPetSelectionContainer : MonoBehaviour
{
    public cPet m_PetTemplate;
    public Transform m_StickerPosition;
    public cRewardStickerBundle m_StickerContainer;
    public cEasyButtonContainer m_BuyButtonContainer;
    public RectTransform m_BoostContainer;
    public TextMeshProUGUI m_PetName;
    public Transform m_Details;
    public TextMeshProUGUI m_StickersCount;
    public TextMeshProUGUI m_StickersText;
    public TextMeshProUGUI m_BoosterCount;
    public TextMeshProUGUI m_BoosterText;
}
