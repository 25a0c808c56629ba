/*
 * Keeps one pet's sticker set for the sticker book. Each sticker carries awarded, visible and
 * highlighted flags, filled in from the backup manager. A tap clears one highlighted sticker. Once
 * every sticker is visible and none is highlighted, the pet is brought alive and the visual root's
 * events fire. RefreshThresholds turns the sticker flags into lower and upper float bounds and
 * writes them as `_Lower_Sticker` and `_Higher_Sticker` on several materials. Awake gives the
 * bundle its own cloned materials, and SetMaterial switches the renderers between sticker and
 * alive looks. Each change to `m_HighlightedStickerCount` is followed by marking the sticker
 * manager's highlight count dirty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

using ElneRex;
using ElneRex.EasyEvent;

public class cRewardStickerBundle : cRewardBase, IInvokable
{
    /// <summary>
    /// Per-sticker data. The scale, position and rotation are offsets that SetStickerTranslation
    /// copies onto `m_OffsetContainer`. The flags drive visibility, highlighting and completion
    /// checks.
    /// </summary>
    [Serializable]
    public class cStickerInfo
    {
        public Vector3 m_RelativeScale;
        public Vector3 m_RelativePosition;
        public Quaternion m_RelativeRotation;
        public cStickerManager.Rarity m_Rarity;
        public int m_MinimumLevelNumber;
        public bool m_Awarded;
        public bool m_Visible;
        public bool m_Highlight;
    }

    public cBaseStateMachine m_StickerRoot;
    public Transform m_StickerHighlightRoot;
    public Color m_HighlightColorA;
    public Color m_HighlightColorB;
    public Material m_StickerBookPetMaterial;
    public Material m_AlivePetMaterial;
    public TMPro.TextMeshProUGUI m_StickerPackText;

    public void SetStickerPackNameVisibility(bool state)
    {
        m_StickerPackText.gameObject.SetActive(state);
    }

    /// <summary>
    /// Entry i is sticker i's upper threshold, and entry i-1 is its lower one. When the list is
    /// shorter than the sticker list, RefreshThresholds falls back to even slices: i/count - 0.01
    /// up to (i+1)/count + 0.01.
    /// </summary>
    public List<float> m_MagicalNumbers;
    private Material m_StickerMaterial;
    private Material m_StickerHighlightMaterial;
    private List<Renderer> m_Renderers;
    private int m_HighlightedStickerCount;
    /// <summary>
    /// Multiplies time inside the sine in Update. With 1, |sin| repeats every π seconds, so the
    /// colour runs from A to B and back in about 3.14 s.
    /// </summary>
    public float m_StickerHighlightPeriod = 1;
    public bool m_CollectingAllStickersUnlocksPet = true;

    /// <summary>
    /// Once the pet manager reports this pet complete, every highlight flag is cleared and the
    /// count is zeroed, so a completed pet always reports 0. Null sticker entries are skipped.
    /// GetIfExists is used, so with no pet manager the stored count is returned unchanged.
    /// </summary>
    public int GetHighlightedStickerCount()
    {
        //Clamp Incase
        cPetManager petManager = Main.GetIfExists<cPetManager>();
        if (m_Stickers != null && m_HighlightedStickerCount > 0 &&
            petManager != null && petManager.IsPetComplete(m_PetIndex))
        {
            for (int i = 0; i < m_Stickers.Count; i++)
            {
                if (m_Stickers[i] == null)
                    continue;

                m_Stickers[i].m_Highlight = false;
            }

            m_HighlightedStickerCount = 0;
        }

        return m_HighlightedStickerCount;
    }

    public void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Forward Sticker Tap");
    }

    /// <summary>
    /// The index is ignored. The tap is applied locally first, then forwarded to the sticker
    /// manager with this bundle's pet index.
    /// </summary>
    public void Invoke(int index)
    {
        OnClick();
        Main.Get<cStickerManager>().OnStickerTapped(m_PetIndex);
    }

    private RectTransform m_rect;
    private bool m_MoveIn;

    /// <summary>
    /// The RectTransform is cached once. When the root is not paused (pet alive), the alive
    /// material is applied again without forcing the time-property setup.
    /// </summary>
    private void OnEnable()
    {
        if (m_rect == null)
            m_rect = GetComponent<RectTransform>();

        if (!m_StickerRoot.m_IsPaused)
        {
            SetMaterial(m_AlivePetMaterial, false);
        }
    }

    /// <summary>
    /// Breadth-first walk that includes the root itself. Results come out as the root, then its
    /// children, then its grandchildren. Children are reached through Transform, so inactive
    /// objects are included too.
    /// </summary>
    private List<T> GetAllComponentsInChildernYouStupidUnity<T>(Transform root) where T : UnityEngine.Component
    {
        List<Transform> queue = new List<Transform>();
        List<T> output = new List<T>();
        queue.Add(root);


        while (queue.Count > 0)
        {
            for (var i = 0; i < queue[0].childCount; i++)
            {
                queue.Add(queue[0].GetChild(i));
            }

            T cmp = queue[0].GetComponent<T>();
            if (cmp != null)
            {
                output.Add(cmp);
            }

            queue.RemoveAt(0);
        }

        return output;
    }

    /// <summary>
    /// The renderer list is built on first use and cached. An empty list is rebuilt on each call.
    /// Each renderer's shared material is replaced, then any `cMaterialTimeProperty` on the same
    /// object redoes its setup, passing the force flag.
    /// </summary>
    public void SetMaterial(Material which, bool bForceChange = false)
    {
        if (m_Renderers == null || m_Renderers.Count == 0)
        {
            m_Renderers = GetAllComponentsInChildernYouStupidUnity<Renderer>(m_StickerRoot.transform);
        }

        for (int i = 0; i < m_Renderers.Count; i++)
        {
            m_Renderers[i].sharedMaterial = which;
            cMaterialTimeProperty prop = m_Renderers[i].gameObject.GetComponent<cMaterialTimeProperty>();
            if (prop)
            {
                prop.SetupRendererMaterial(bForceChange);
            }
        }
    }

    /// <summary>
    /// The shader switch is inverted: enabling the mask writes 0 and disabling it writes 1.
    /// </summary>
    public void SetMaskEnabled(bool state)
    {
        m_StickerMaterial.SetFloat("_Screen_Mask_Switch", state ? 0 : 1);
    }

    public bool IsPetAlive()
    {
        return !m_StickerRoot.m_IsPaused;
    }

    /// <summary>
    /// Puts the bundle back to sticker mode. All flags are cleared and stickers hidden, the
    /// highlight root and background are shown, and the root is paused. Pausing first matters
    /// because RefreshThresholds returns early when the root is unpaused. With no visible or
    /// highlighted stickers it then writes low -0.01 and high 0.01.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < m_Stickers.Count; i++)
        {
            m_Stickers[i].m_Visible = false;
            m_Stickers[i].m_Highlight = false;
            m_Stickers[i].m_Awarded = false;
        }

        SetAllStickersVisibility(false);
        m_HighlightedStickerCount = 0;
        Main.Get<cStickerManager>().SetHighlightedStickerCountDirty();

        if (m_StickerHighlightRoot != null)
            m_StickerHighlightRoot.gameObject.SetActive(true);

        m_StickerRoot.m_IsPaused = true;

        if (m_BackgroundShape != null)
            m_BackgroundShape.gameObject.SetActive(true);

        if (m_Renderers != null)
        {
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                m_Renderers[i].sharedMaterial = m_StickerMaterial;
            }
        }

        SetMaterial(m_StickerMaterial, false);

        RefreshThresholds();
    }

    /// <summary>
    /// Acts only while the root is paused, so repeat calls do nothing. It hides the highlight root
    /// and background, unpauses with `onAlive`, and forces the alive material's time-property
    /// setup.
    /// </summary>
    public void SetPetAnimated(bool onAlive = false)
    {
        if (!m_StickerRoot.m_IsPaused)
            return;

        if (m_StickerHighlightRoot != null)
            m_StickerHighlightRoot.gameObject.SetActive(false);

        m_StickerRoot.SetPaused(false, onAlive);

        if (m_BackgroundShape != null)
            m_BackgroundShape.gameObject.SetActive(false);

        SetMaterial(m_AlivePetMaterial, true);
    }

    /// <summary>
    /// Unlocks the pet at no cost with the given reason and stores its item ID as the last unlocked
    /// pet. It also turns on particle effects when a `cCharacterParticleContext` is present.
    /// </summary>
    public void SetPetAlive()
    {
        SetPetAnimated(true);
        var pManager = Main.Get<cPetManager>();
        pManager.GivePetForFree(m_PetIndex, "Collected All Stickers");
        string petID = pManager.GetPetSoomlaID(m_PetIndex);
        pManager.m_LastUnlockedPet = petID;
        cCharacterParticleContext context = GetComponent<cCharacterParticleContext>();
        if (context != null)
        {
            context.EnableEffects();
        }
    }

    /// <summary>
    /// Runs only when the target is still null and a root is given, so a second call changes
    /// nothing. It clones the first renderer's material and sets the clone as the shared material
    /// on every active renderer under the root. Later SetFloat and SetColor calls then affect only
    /// this bundle. The `ref` stores the clone in the caller's field.
    /// </summary>
    private void ReplaceMaterial(Transform root, ref Material newMaterial)
    {
        if (newMaterial == null && root != null)
        {
            Renderer[] renderers = root.GetComponentsInChildren<Renderer>();
            if(renderers.Length == 0)
            {
                return;
            }

            newMaterial = Instantiate(renderers[0].material);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].sharedMaterial = newMaterial;
            }
        }
    }

    private List<cMaterialTimeProperty_Pets> m_PetMaterialTimeProperties = new List<cMaterialTimeProperty_Pets>();

    /// <summary>
    /// Materials are cloned before anything writes thresholds to them. The pet time properties are
    /// collected only while the list is empty.
    /// </summary>
    private void Awake()
    {
        ReplaceMaterial(m_StickerRoot.transform, ref m_StickerMaterial);
        ReplaceMaterial(m_StickerHighlightRoot, ref m_StickerHighlightMaterial);

        if (m_PetMaterialTimeProperties.Count == 0)
        {
            m_PetMaterialTimeProperties.AddRange(m_StickerRoot.transform.GetComponentsInChildren<cMaterialTimeProperty_Pets>());
        }

        SetAllStickersVisibility(false);
    }

    /// <summary>
    /// Handles one tap. Only the first highlighted sticker is cleared (`break`), and its new state
    /// is backed up. When that tap leaves the set complete, the pet comes alive, the page
    /// refreshes, the last-sticker event fires and the unlock is reported. Otherwise the plain
    /// placed event fires. RefreshThresholds returns at once when the pet is already alive.
    /// </summary>
    private void OnClick()
    {
        bool stickerHighlighted = false;
        for (int i = 0; i < m_Stickers.Count; i++)
        {
            if (m_Stickers[i].m_Highlight)
            {
                m_HighlightedStickerCount -= m_Stickers[i].m_Highlight ? 1 : 0;
                m_Stickers[i].m_Highlight = false;
                Main.Get<cBackupManager>().BackupStickerHighlighted(this, i, false);
                stickerHighlighted = true;
                Main.Get<cStickerManager>().SetHighlightedStickerCountDirty();
                break;
            }
        }

        if (stickerHighlighted)
        {
            cStickerBookVisualRoot visualRoot = Main.Get<cStickerManager>().GetVisualRoot();
            if (AreAllStickersPlaced())
            {
                SetPetAlive();
                visualRoot.RefreshCurrentPage();
                visualRoot.m_OnLastStickerPlacedEvent.Invoke(visualRoot.m_OnLastStickerPlacedEventFieldIndex);
                Main.Get<cAnalyticsManager>().PetUnlocked(m_PetIndex);
            }
            else
            {
                visualRoot.m_OnStickerPlacedEvent.Invoke(visualRoot.m_OnStickerPlacedEventFieldIndex);
            }
            RefreshThresholds();

            Main.Get<cStickerManager>().GetVisualRoot().RefreshStickersToGo();
            Main.Get<cStickerManager>().GetVisualRoot().RefreshTokensToDisplay();
        }
    }

    /// <summary>
    /// Runs only while something is highlighted and a highlight material exists. When time × period
    /// is 0, the colour is A; at π/2 it is B.
    /// </summary>
    private void Update()
    {
        if (m_HighlightedStickerCount == 0 || m_StickerHighlightMaterial == null)
            return;

        Color highlight = Color.Lerp(m_HighlightColorA, m_HighlightColorB, Mathf.Abs(Mathf.Sin(Time.time * m_StickerHighlightPeriod)));
        m_StickerHighlightMaterial.SetColor("_Highlight_Colour", highlight);
    }

    /// <summary>
    /// Runs only in sticker (paused) mode. The forward pass leaves `high` at the upper bound of the
    /// last visible, unhighlighted sticker. It also takes the first highlighted sticker's band.
    /// Example with 4 stickers and no magical numbers, where 0 and 1 are visible and 2 is
    /// highlighted: high = 2/4 + 0.01 = 0.51, and the highlight band is 0.49 to 0.76.
    /// </summary>
    public void RefreshThresholds()
    {
        if (!m_StickerRoot.m_IsPaused)
            return;

        float high = 0.01f;
        float low = -0.01f;

        float highHighlight = 0.01f;
        float lowHighlight = -0.01f;

        bool foundHighlighted = false;

        for (int i = 0; i < m_Stickers.Count; i++)
        {
            //Visible but unhighlighted.
            if (m_Stickers[i].m_Visible && !m_Stickers[i].m_Highlight)
            {
                if (m_MagicalNumbers.Count > i)
                {
                    high = m_MagicalNumbers[i];
                }
                else
                {
                    high = ((float)(i + 1)) / (float)m_Stickers.Count + 0.01f;
                }
            }

            //Found the first highlighted one. Define upper and lower limit.
            if (!foundHighlighted && m_Stickers[i].m_Highlight)
            {
                foundHighlighted = true;
                if (m_MagicalNumbers.Count > i)
                {
                    highHighlight = m_MagicalNumbers[i];
                    lowHighlight = (i > 0) ? m_MagicalNumbers[i - 1] : 0f;
                }
                else
                {
                    highHighlight = ((float)(i + 1)) / (float)m_Stickers.Count + 0.01f;
                    lowHighlight = ((float)i) / (float)m_Stickers.Count - 0.01f;
                }
            }
        }

        // The backward pass leaves `low` at the lower bound of the lowest-index visible,
        // unhighlighted sticker. At index 0 the check `Count > -1` always passes, so low is 0. In
        // the example above, low = 0, which makes the visible band 0 to 0.51.
        for (int i = m_Stickers.Count - 1; i >= 0; i--)
        {
            //Visible but unhighlighted.
            if (m_Stickers[i].m_Visible && !m_Stickers[i].m_Highlight)
            {
                if (m_MagicalNumbers.Count > i - 1)
                {
                    low = (i > 0) ? m_MagicalNumbers[i - 1] : 0f;
                }
                else
                {
                    low = ((float)i) / (float)m_Stickers.Count - 0.01f;
                }
            }
        }


        //Pass Data.
        if (m_StickerMaterial != null)
        {
            m_StickerMaterial.SetFloat("_Lower_Sticker", low);
            m_StickerMaterial.SetFloat("_Higher_Sticker", high);
        }

        if (m_StickerBookPetMaterial)
        {
            m_StickerBookPetMaterial.SetFloat("_Lower_Sticker", low);
            m_StickerBookPetMaterial.SetFloat("_Higher_Sticker", high);
        }

        if (m_StickerHighlightMaterial != null)
        {
            m_StickerHighlightMaterial.SetFloat("_Lower_Sticker", lowHighlight);
            m_StickerHighlightMaterial.SetFloat("_Higher_Sticker", highHighlight);
        }

        int number = m_PetMaterialTimeProperties.Count;
        for (int i = 0; i < number; i++)
        {
            m_PetMaterialTimeProperties[i].SetFloat("_Lower_Sticker", low);
            m_PetMaterialTimeProperties[i].SetFloat("_Higher_Sticker", high); 
        }
    }

    /// <summary>
    /// Always false when collecting is set not to unlock the pet. Otherwise it is true only when
    /// every sticker is visible and none is highlighted, which includes the case of an empty list.
    /// </summary>
    public bool AreAllStickersPlaced()
    {
        if (!m_CollectingAllStickersUnlocksPet)
        {
            return false;
        }
        for (int i = 0; i < m_Stickers.Count; i++)
        {
            if (!m_Stickers[i].m_Visible || m_Stickers[i].m_Highlight)
                return false;
        }

        return true;
    }

    /// <summary>
    /// The index is made 1-based and padded to two digits: index 4 gives suffix `_05`, and index 99
    /// gives `_100`.
    /// </summary>
    public string GetSoomlaItemID(int stickerIndex)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        return builder
            .Append("sticker_")
            .Append(Main.Get<cPetManager>().GetPetSoomlaID(m_PetIndex))
            .Append("_")
            .Append((stickerIndex + 1).ToString("00"))
            .ToString();
    }

    /// <summary>
    /// The indices in these accessors are not range-checked, so a List out-of-range exception
    /// surfaces to the caller.
    /// </summary>
    public bool IsStickerAwarded(int id)
    {
        return m_Stickers[id].m_Awarded;
    }

    public bool IsStickerVisible(int id)
    {
        return m_Stickers[id].m_Visible;
    }

    public void SetStickerVisible(int id, bool state)
    {
        m_Stickers[id].m_Visible = state;
    }

    [SerializeField]
    public List<cStickerInfo> m_Stickers;
    public int m_PetIndex;


    /// <summary>
    /// When set to true, the highlight flag is restored from backup and added to the count when
    /// set, then written back to backup. When set to false, only the awarded flag changes.
    /// </summary>
    public void SetStickerAwarded(int id, bool state)
    {
        m_Stickers[id].m_Awarded = state;
        if (state)
        {
            bool vis = Main.Get<cBackupManager>().RestoreSticker(this, id);
            bool highlight = Main.Get<cBackupManager>().RestoreStickerHighlighted(this, id);
            m_Stickers[id].m_Highlight = highlight;
            if (m_Stickers[id].m_Highlight)
            {
                m_HighlightedStickerCount += m_Stickers[id].m_Highlight ? 1 : 0;
            }
            Main.Get<cStickerManager>().SetHighlightedStickerCountDirty();
            Main.Get<cBackupManager>().BackupStickerHighlighted(this, id, m_Stickers[id].m_Highlight);
        }

    }

    public void SetAllStickersVisibility(bool state)
    {
        for (int i = 0; i < m_Stickers.Count; i++)
        {
            m_Stickers[i].m_Visible = state;
        }
    }

    /// <summary>
    /// Rebuilds the count from zero. Visible and awarded both take the backed-up value, and each
    /// restored highlight adds 1.
    /// </summary>
    public void RestoreAllStickers()
    {
        m_HighlightedStickerCount = 0;
        for (int i = 0; i < m_Stickers.Count; i++)
        {
            m_Stickers[i].m_Visible = m_Stickers[i].m_Awarded = Main.Get<cBackupManager>().RestoreSticker(this, i);
            m_Stickers[i].m_Highlight = Main.Get<cBackupManager>().RestoreStickerHighlighted(this, i);
            m_HighlightedStickerCount += m_Stickers[i].m_Highlight ? 1 : 0;
        }
        Main.Get<cStickerManager>().SetHighlightedStickerCountDirty();
    }

    public int m_SaveIndex;
 
    public Transform m_OffsetContainer;

    /// <summary>
    /// Copies one sticker's relative scale, position and rotation onto the offset container.
    /// </summary>
    public void SetStickerTranslation(int id)
    {
        m_OffsetContainer.transform.localScale = m_Stickers[id].m_RelativeScale;
        m_OffsetContainer.transform.localPosition = m_Stickers[id].m_RelativePosition;
        m_OffsetContainer.transform.localRotation = m_Stickers[id].m_RelativeRotation;
    }

    public int GetSaveIndex()
    {
        return m_SaveIndex;
    }
    public GameObject m_BackgroundShape;
}
