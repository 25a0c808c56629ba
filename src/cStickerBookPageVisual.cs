/*
 * Holds one sticker-book page's bundle for a pet. The bundle is created through the sticker
 * manager, placed at zero offset with unit scale, and left inactive with its background shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class cStickerBookPageVisual : MonoBehaviour
{

    public cRewardStickerBundle m_BundleInstance;
    private int m_StickerCount;

    public void CreateStickerBundle(int petID)
    {
        m_BundleInstance = ElneRex.Main.Get<cStickerManager>().CreateInstance(petID);
        m_BundleInstance.transform.SetParent(this.transform);
        m_BundleInstance.transform.localPosition = Vector3.zero;
        m_BundleInstance.transform.localScale = Vector3.one;
        m_BundleInstance.m_BackgroundShape.SetActive(true);
        m_BundleInstance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies awarded flags from a temporary bundle, refreshes thresholds, then destroys the
    /// temporary. The loop follows the temporary's sticker count, so the page bundle needs at least
    /// as many stickers.
    /// </summary>
    public void AddSticker(cRewardStickerBundle newStickerBundleInstance)
    {
        for (int i = 0; i < newStickerBundleInstance.m_Stickers.Count; i++)
        {
            m_BundleInstance.SetStickerAwarded(i, newStickerBundleInstance.IsStickerAwarded(i));
        }

        m_BundleInstance.RefreshThresholds();

        Destroy(newStickerBundleInstance.gameObject);
    }
}
