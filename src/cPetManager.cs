/*
 * Keeps the game's pets in step with the store: it builds one selection page per pet template,
 * tracks which pet is active (equipped) and which is on screen, and refreshes each page's
 * stickers, name and ownership state. OnInitialise sets both indices to -1 and waits for
 * resources. OnVisualRootRegistered then hooks the scroll rect, creates the pages through
 * RegisterPet and FillInventory, and activates the default pet if none is active. Store balance
 * changes for pet goods, state sync and store data downloads each trigger RefreshAllPets followed
 * by NotifyListeners. Pets given for free are queued and their pages refreshed from Update once
 * the store reports them owned.
 */
using ElneRex;
using ElneRex.EasyUI;
using ElneRex.SaveData;
using ElneRex.Sync;
using ElneRex.Store;
using Soomla.Highway;
using Soomla.Store;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reaches its pages through m_VisualRoot, which is cast to cPetVisualRoot wherever the scroll rect
/// or per-index templates are needed.
/// </summary>
public class cPetManager : cBaseListenerManager
{
    /// <summary>
    /// Prefab instantiated once per pet by FillInventory; its RectTransform size also sets the page
    /// spacing there.
    /// </summary>
    public cPetSelectionContainer m_PetSelectionContainer;

    /// <summary>
    /// -1 means no active pet yet; OnVisualRootRegistered then activates the default pet, and
    /// ActivatePet returns early when asked for the index already stored here.
    /// </summary>
    private int m_ActivePetIndex;

    /// <summary>
    /// Pet index shown in the selection UI; -1 until ShowPetDetail first picks one, and
    /// ActivatePet() falls back to the default pet while it is -1.
    /// </summary>
    private int m_DisplayedPetIndex;

    /// <summary>
    /// Lazily created clone of the active pet's template; ActivatePet destroys it whenever the
    /// active pet changes, so the next GetActivePetInstance clones the new one.
    /// </summary>
    private cPet m_ActivePetInstance;

    /// <summary>
    /// Clone of the displayed pet's template, destroyed by ShowPetDetail when the displayed index
    /// changes.
    /// </summary>
    private cPet m_SelectedPetInstance;

    /// <summary>
    /// Written by BuyPetWithTokens with the store id of the pet just bought.
    /// </summary>
    [HideInInspector]
    public string m_LastUnlockedPet = string.Empty;

    /// <summary>
    /// List of pet SoomlaIDs that have pending balanced updates.
    /// </summary>
    private List<string> m_RefreshQueue = new List<string>();

    /// <summary>
    /// The index into this array is the pet index used everywhere; RefreshPet and RefreshPetName
    /// find pet i as child i of the visual root, which matches because OnResourcesLoaded appends
    /// pages in index order.
    /// </summary>
    public cPet[] m_PetList;

    /// <summary>
    /// Any good whose id contains "pet_" (such as "pet_01") causes a full refresh of every page,
    /// not just the one that changed; other goods are ignored.
    /// </summary>
    private void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        if (good.ItemId.Contains("pet_"))
        {
            RefreshAllPets();
            NotifyListeners();
        }
    }

    /// <summary>
    /// Both id lists are ignored; any finished sync triggers a full refresh.
    /// </summary>
    public void onStateSyncFinished(IList<string> x, IList<string> y)
    {
        RefreshAllPets();
        NotifyListeners();
    }

    public void onDownloadedStoreData()
    {
        RefreshAllPets();
        NotifyListeners();
    }

    /// <summary>
    /// Subscriptions made here are removed in OnDestroy, so the handlers stop firing once the
    /// object is destroyed.
    /// </summary>
    void Start()
    {
        HighwayEvents.OnStateSyncFinished += onStateSyncFinished;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        cFFDatabaseController.OnDownloadedStoreData += onDownloadedStoreData;
    }

    void OnDestroy()
    {
        HighwayEvents.OnStateSyncFinished -= onStateSyncFinished;
        StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
        cFFDatabaseController.OnDownloadedStoreData -= onDownloadedStoreData;
    }

    /// <summary>
    /// Sticker state is reset and refreshed before the null check, so it runs even with no pet
    /// list. Every page is refreshed, and if no pet is equipped afterwards, "pet_01" is granted for
    /// free if not already owned.
    /// </summary>
    public void RefreshAllPets()
    {
        cStickerManager stickerMgr = ElneRex.Main.Get<cStickerManager>();
        stickerMgr.ResetNewStickerCounter();
        stickerMgr.RefreshAfterSync();
        if (m_PetList == null)
        {
            return;
        }
        bool equipped = false;
        for (int i = 0, x = m_PetList.Length; i < x; i++)
        {
            RefreshPet(i);    
            // Checked for every pet rather than stopping at the first hit, because the loop also
            // refreshes each page.
            bool equip = cFatStoreManager.GetInstance().IsEquipped(GetPetSoomlaID(i));
			if (equip)
            {
                equipped = true;
            }
        }
        if (!equipped)            
        {
            cFatStoreManager.GetInstance().GiveItemForFreeIfNotOwned("pet_01", "No pet has been equpped", true, false);
        }
    }

    /// <summary>
    /// Returns 0 for a null list; most other members index m_PetList directly.
    /// </summary>
    public int GetNumPets()
    {
        if (m_PetList == null)
        {
            return 0;
        }
        return m_PetList.Length;
    }


    public int GetPetCount()
    {
        return GetNumPets();
    }

    /// <summary>
    /// An index at or past the end returns an empty string, which GivePetForFree and the
    /// non-default branch of ActivatePet treat as no pet.
    /// </summary>
    public string GetPetSoomlaID(int index)
    {
        if (index == -1)
        {
            Debug.LogError("Error");
        }
        if (index >= m_PetList.Length)
        {
            return string.Empty;
        }
        return m_PetList[index].m_SoomlaItemID;
    }

    /// <summary>
    /// Scans in list order and takes the first equipped pet. If none is equipped, the index falls
    /// back to 0 without activating anything.
    /// </summary>
    private void RefreshActivePetIndex()
    {
        int numPets = GetNumPets();
        bool found = false;
        for (int index = 0; index < numPets; index++)
        {
            if (cFatStoreManager.GetInstance().IsEquipped(m_PetList[index].m_SoomlaItemID))
            {
                ActivatePet(index);
                // Assigned even after ActivatePet, because ActivatePet returns without changing
                // the index for a non-default pet with zero balance.
                m_ActivePetIndex = index;
                RefreshPet(index);
                found = true;
                break;
            }
        }
        if (!found)
        {
            m_ActivePetIndex = 0;
        }
    }

    /// <summary>
    /// Re-reads equip state from the store on every call; an empty list also yields 0.
    /// </summary>
    public int GetActivePetIndex()
    {
        RefreshActivePetIndex();
        return m_ActivePetIndex != -1 ? m_ActivePetIndex : 0;
    }

    /// <summary>
    /// Setting -1 makes the next OnVisualRootRegistered activate the default pet, and stops
    /// ActivatePet's same-index early return from matching any real pet.
    /// </summary>
    public void ResetProgress()
    {
        m_ActivePetIndex = -1;
    }

    /// <summary>
    /// SetParent keeps the world position by default, which changes local values, so the old local
    /// position and scale are reapplied to keep the same layout under the new parent. If the new
    /// parent has a cSnapScrollRect, the root becomes its content.
    /// </summary>
    public void MoveVisualRoot(Transform newParent)
    {
        Vector3 localPos = m_VisualRoot.transform.localPosition;
        Vector3 localScale = m_VisualRoot.transform.localScale;
        m_VisualRoot.transform.SetParent(newParent);
        m_VisualRoot.transform.localPosition = localPos;
        m_VisualRoot.transform.localScale = localScale;

        cSnapScrollRect rect = newParent.GetComponent<cSnapScrollRect>();
        if (rect != null)
        {
            rect.content = m_VisualRoot.GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// Expects GetTemplate to return a container for every pet index, so call this only after all
    /// pages are registered.
    /// </summary>
    public void SetVisualRootDetailsVisibility(bool state)
    {
        for (int numPets = m_PetList.Length, pet = 0; pet < numPets; pet++)
        {
            GetVisualRoot().GetTemplate(pet).m_Details.gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// Refreshes every page like RefreshAllPets, but without resetting stickers or granting the
    /// default pet.
    /// </summary>
    public void SyncPages()
    {
        for (int numPets = m_PetList.Length, pet = 0; pet < numPets; pet++)
        {
            RefreshPet(pet);
        }
    }

    /// <summary>
    /// Maps the container's pet id to an index; an unknown id maps to 0. If the pet is owned, it is
    /// then activated with equip set to true.
    /// </summary>
    public void ShowPetDetail(RectTransform petContainer)
    {
        string soomlaId = petContainer.GetComponent<cPetSelectionContainer>().m_PetTemplate.m_SoomlaItemID;
        int index = GetPetIndex(soomlaId);
        ShowPetDetail(index);
        if (HasBeenPetPurchasedOrGiven(index))
        {
            ActivatePet();
        }
    }

    /// <summary>
    /// Also used as the scroll rect's listener. Repeats and -1 are ignored; the old selected clone
    /// is destroyed so GetSelectedPetInstance builds one for the new pet.
    /// </summary>
    public void ShowPetDetail(int index)
    {
        if (m_DisplayedPetIndex == index || index == -1)
        {
            return;
        }
        m_DisplayedPetIndex = index;
        if (m_SelectedPetInstance != null)
        {
            Destroy(m_SelectedPetInstance.gameObject);
            m_SelectedPetInstance = null;
        }
    }

    /// <summary>
    /// Linear scan that skips null slots; a miss returns 0, so it cannot be told apart from the
    /// first pet.
    /// </summary>
    public int GetPetIndex(string soomlaId)
    {
        for (int i = 0, x = m_PetList.Length; i < x; i++)
        {
            if (m_PetList[i] == null)
            {
                continue;
            }
            if (m_PetList[i].m_SoomlaItemID == soomlaId)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Only reports to analytics; ownership is not changed here.
    /// </summary>
    public void BuyPet(int index)
    {
        ElneRex.Main.Get<cAnalyticsManager>().PetPurchased(index);
    }

    public void BuyPetWithTokens(int index)
    {
        ElneRex.Main.Get<cAnalyticsManager>().PetPurchasedWithTokens(index);
        m_LastUnlockedPet = GetPetSoomlaID(index);
    }

    /// <summary>
    /// With nothing displayed, the default pet is chosen first; activation here always asks for
    /// equipping.
    /// </summary>
    public void ActivatePet()
    {
        if (m_DisplayedPetIndex == -1)
        {
            m_DisplayedPetIndex = GetIndexOfDefaulPet();
        }
        ActivatePet(m_DisplayedPetIndex, true);
    }

    /// <summary>
    /// Finds the slot whose id is "pet_01", or 0 when no slot matches.
    /// </summary>
    public int GetIndexOfDefaulPet()
    {
        for (int petSlot = 0, slots = m_PetList.Length; petSlot < slots; petSlot++)
        {
            if (string.Compare(m_PetList[petSlot].m_SoomlaItemID, "pet_01") == 0)
            {
                return petSlot;
            }
        }
        return 0;
    }

    /// <summary>
    /// Completion is the same as ownership: a store balance above zero.
    /// </summary>
    public bool IsPetComplete(int petIndex)
    {
        return HasBeenPetPurchasedOrGiven(petIndex);
    }

    public bool IsPetComplete()
    {
        return HasBeenPetPurchasedOrGiven(m_DisplayedPetIndex);
    }

    /// <summary>
    /// Lazily resolves the displayed pet from the scroll rect's snapped item the first time it is
    /// needed.
    /// </summary>
    public int GetSelectedPetIndex()
    {
        if (m_DisplayedPetIndex == -1 && m_VisualRoot != null)
        {
            ShowPetDetail((m_VisualRoot as cPetVisualRoot).m_PetScrollRect.GetSnappedItem());
        }
        return m_DisplayedPetIndex;
    }

    /// <summary>
    /// Requires the store instance; the default pet is given silently, other pets with a
    /// notification.
    /// </summary>
    public void GivePetForFree(int index, string why)
    {
        if(cFatStoreManager.GetInstance() != null)
        {
            string soomlaId = GetPetSoomlaID(index);
            GivePetForFree(soomlaId, why, index == GetIndexOfDefaulPet() ? true : false);
        }
    }

    /// <summary>
    /// Does nothing for an empty id or an already owned pet. Otherwise one unit is granted, and the
    /// id is queued so Update refreshes the page once the balance shows up.
    /// </summary>
    public void GivePetForFree(string soomlaId, string why, bool bSilent = false)
    {
        if(!string.IsNullOrEmpty(soomlaId))
        {
            if(cFatStoreManager.GetInstance().GetItemBalance(soomlaId) == 0)
            {
                cFatStoreManager.GetInstance().GiveItemForFree(soomlaId, 1, why, bSilent);
                m_RefreshQueue.Add(soomlaId);
            }
        }
    }

    /// <summary>
    /// An index past the list end gives an empty id, and the result is its balance test.
    /// </summary>
    public bool HasBeenPetPurchasedOrGiven(int petIndex)
    {
        return cFatStoreManager.GetInstance().GetItemBalance(GetPetSoomlaID(petIndex)) > 0;
    }

    /// <summary>
    /// Refreshes the page only when the store exists and reports the pet as owned.
    /// </summary>
    public void PetHasBeenPurchasedOrGiven(int index)
    {
        if (cFatStoreManager.GetInstance() != null && cFatStoreManager.GetInstance().GetItemBalance(GetPetSoomlaID(index)) > 0)
        {
            RefreshPet(index);
        }
    }

    /// <summary>
    /// The default pet is always made owned, and equipped when equip is set or the save data
    /// version is 1 or lower. Any other pet must have a non-empty id and a positive balance, or the
    /// call returns and leaves the active pet unchanged. Both paths destroy the old clone, store
    /// the index and recompute currency bonuses.
    /// </summary>
    public void ActivatePet(int index, bool equip = false)
    {
        if (m_ActivePetIndex == index)
        {
            return;
        }
        string soomlaId = GetPetSoomlaID(index);
        bool isDefaultPet = index == GetIndexOfDefaulPet();
        if (isDefaultPet)
        {
            if (m_ActivePetInstance != null)
            {
                Destroy(m_ActivePetInstance.gameObject);
                m_ActivePetInstance = null;
            }
            // A save data version of 1 or lower forces equipping the default pet even when equip
            // is false.
            bool associateData = cSaveDataManager.GetInstance().GetSaveDataVersion() <= 1;
            if (cFatStoreManager.GetInstance().GetItemBalance(soomlaId) == 0)
            {
                cFatStoreManager.GetInstance().GiveItemForFreeIfNotOwned(soomlaId, "Default pet", (equip || associateData), false);
            }
            else if (equip || associateData)
            {
                if(!cFatStoreManager.GetInstance().IsEquipped(soomlaId))
                {
                    cFatStoreManager.GetInstance().EquipItem(soomlaId, false);
                }
            }
            m_ActivePetIndex = index;
            // Must follow the index assignment, because RefreshCurrencyTimers reads the active
            // template through m_ActivePetIndex.
            RefreshCurrencyTimers();
        }
        else
        {
            if (string.IsNullOrEmpty(soomlaId))
            {
                return;
            }
            if (cFatStoreManager.GetInstance().GetItemBalance(soomlaId) == 0)
            {
                return;
            }
            if (m_ActivePetInstance != null)
            {
                Destroy(m_ActivePetInstance.gameObject);
                m_ActivePetInstance = null;
            }
            if (equip && !cFatStoreManager.GetInstance().IsEquipped(soomlaId))
            {
                cFatStoreManager.GetInstance().EquipItem(soomlaId, false);
            }

            m_ActivePetIndex = index;
            RefreshCurrencyTimers();
        }
    }

    /// <summary>
    /// Bonuses are reset, rebuilt from the active pet's two timer-reduction boost types only, then
    /// applied in that order. With no active template, the reset and apply still run, so all
    /// bonuses end up cleared.
    /// </summary>
    public void RefreshCurrencyTimers()
    {
        ElneRex.Main.Get<cCurrencyManager>().ResetBonuses();
        List<cBooster> activeBoosts = GetActiveBoosts();
        if (activeBoosts != null)
        {
            for (int i = 0; i < activeBoosts.Count; i++)
            {
                if (activeBoosts[i].m_Type == eBoosterType.PetCurrencyTimerReducePercent ||
                    activeBoosts[i].m_Type == eBoosterType.PetFreeGiftTimerReducePercent)
                {
                    ElneRex.Main.Get<cCurrencyManager>().AddBonus(activeBoosts[i].m_Index, activeBoosts[i].m_Switch);
                }
            }
        }
        ElneRex.Main.Get<cCurrencyManager>().ApplyBonuses();
    }
    
    /// <summary>
    /// Returns null when there is no visual root or no page registered for the active index.
    /// </summary>
    public cPet GetActivePetTemplate()
    {
        if (m_VisualRoot == null)
        {
            return null;
        }
        cPetSelectionContainer container = (m_VisualRoot as cPetVisualRoot).GetTemplate(m_ActivePetIndex);
        if (container != null)
        {
            return container.m_PetTemplate;
        }
        return null;
    }

    public cPet GetSelectedPetTemplate()
    {
        if (m_VisualRoot == null)
        {
            return null;
        }
        cPetSelectionContainer container = (m_VisualRoot as cPetVisualRoot).GetTemplate(m_DisplayedPetIndex);
        if (container != null)
        {
            return container.m_PetTemplate;
        }
        return null;
    }

    /// <summary>
    /// Null when there is no active template; the template is expected to carry a
    /// cBoosterContainer.
    /// </summary>
    public List<cBooster> GetActiveBoosts()
    {
        cPet petTemplate = GetActivePetTemplate();
        if (petTemplate == null)
        {
            return null;
        }
        return petTemplate.GetComponent<cBoosterContainer>().m_Events;
    }

    /// <summary>
    /// Adds m_Index over all boosts of the given type. For example, two matching boosts with 2 and
    /// 3 give 5; none gives 0.
    /// </summary>
    public int GetPetBoostValue(eBoosterType boost)
    {
        int result = 0;
        List<cBooster> activeBoosts = GetActiveBoosts();
        if (activeBoosts == null)
        {
            return result;
        }
        for (int i = 0; i < activeBoosts.Count; i++)
        {
            if (activeBoosts[i].m_Type == boost)
            {
                result += activeBoosts[i].m_Index;
            }
        }
        return result;
    }

    /// <summary>
    /// Creates the clone on first use and points its m_Template back at the template transform;
    /// ActivatePet destroys it on change.
    /// </summary>
    public cPet GetActivePetInstance()
    {
        if (m_ActivePetInstance == null)
        {
            cPet petTemplate = GetActivePetTemplate();
            if (petTemplate == null)
            {
                return null;
            }
            m_ActivePetInstance = Instantiate(petTemplate.gameObject).GetComponent<cPet>();
            m_ActivePetInstance.m_Template = petTemplate.transform;
        }
        return m_ActivePetInstance;
    }

    /// <summary>
    /// Same lazy cloning for the displayed pet; ShowPetDetail destroys it when the selection moves.
    /// </summary>
    public cPet GetSelectedPetInstance()
    {
        if (m_SelectedPetInstance == null)
        {
            cPet petTemplate = GetSelectedPetTemplate();
            if (petTemplate == null)
            {
                return null;
            }
            m_SelectedPetInstance = Instantiate(petTemplate.gameObject).GetComponent<cPet>();
            m_SelectedPetInstance.m_Template = petTemplate.transform;
        }
        return m_SelectedPetInstance;
    }

    public cPetVisualRoot GetVisualRoot()
    {
        return m_VisualRoot as cPetVisualRoot;
    }

    /// <summary>
    /// No bounds check; callers must pass a valid index.
    /// </summary>
    public cPet GetPetTemplate(int petIndex)
    {
        return m_PetList[petIndex];
    }

    /// <summary>
    /// Returns silently when the page for this index does not exist yet.
    /// </summary>
    public void RefreshPetName(int index)
    {
        if (m_VisualRoot == null || m_VisualRoot.transform.childCount <= index)
        {
            return;
        }
        cPetSelectionContainer petContainer = m_VisualRoot.transform.GetChild(index).GetComponent<cPetSelectionContainer>();
        cRewardStickerBundle currentContainer = petContainer.m_StickerContainer;
        SetPetNameText(petContainer, currentContainer);
    }

    /// <summary>
    /// May create the active clone through GetActivePetInstance just to disable its effects.
    /// </summary>
    public void DisablePetEffects()
    {
        cPet pet = GetActivePetInstance();
        if( pet != null)
        {
            cCharacterParticleContext context = pet.gameObject.GetComponent<cCharacterParticleContext>();
            if( context != null)
            {
                context.DisableEffects();
            }
        }
    }

    /// <summary>
    /// Rebuilds a page: stickers are restored and thresholds refreshed, and the pet is set alive if
    /// all stickers are placed or the pet is owned. The page is then synced with the sticker
    /// manager, and stickers stay visible only when owned. Unowned pages are restored again after
    /// the sync, thresholds are recomputed and the name is set.
    /// </summary>
    public void RefreshPet(int index)
    {
        if (m_VisualRoot == null || m_VisualRoot.transform.childCount <= index)
        {
            return;
        }
        cPetSelectionContainer petContainer = m_VisualRoot.transform.GetChild(index).GetComponent<cPetSelectionContainer>();
        petContainer.m_StickerContainer.RestoreAllStickers();
        petContainer.m_StickerContainer.RefreshThresholds();

        if (petContainer.m_StickerContainer.AreAllStickersPlaced())
        {
            petContainer.m_StickerContainer.SetPetAlive();
        }
        bool purchased = cFatStoreManager.GetInstance().GetItemBalance(GetPetSoomlaID(index)) > 0;
        if (purchased)
        {
            petContainer.m_StickerContainer.SetPetAlive();
        }
        petContainer.m_BuyButtonContainer.gameObject.SetActive(true);
        ElneRex.Main.Get<cStickerManager>().SyncPage(petContainer.m_StickerContainer, index);
        petContainer.m_StickerContainer.SetAllStickersVisibility(purchased);

        if (!purchased)
        {
            petContainer.m_StickerContainer.RestoreAllStickers();
        }
        petContainer.m_StickerContainer.RefreshThresholds();
        cRewardStickerBundle currentContainer = petContainer.m_StickerContainer;
        SetPetNameText(petContainer, currentContainer);
    }

    /// <summary>
    /// Builds one page: a container with its own sticker bundle reset under the sticker slot, the
    /// pet template and name, then parented under the visual root and sized from the template.
    /// After that it relays out every existing page, not just the new one.
    /// </summary>
    private cPetSelectionContainer FillInventory(int index)
    {
        cPetSelectionContainer result;
        result = Instantiate(m_PetSelectionContainer);
        cRewardStickerBundle bundle = ElneRex.Main.Get<cStickerManager>().CreateInstance(index);
        result.m_StickerContainer = bundle;
        if (result.m_StickerContainer.m_BackgroundShape != null)
        {
            result.m_StickerContainer.m_BackgroundShape.SetActive(true);
        }
        bundle.transform.SetParent(result.m_StickerPosition);
        bundle.transform.localPosition = Vector3.zero;
        bundle.transform.localScale = Vector3.one;

        result.m_PetTemplate = m_PetList[index];
        SetPetNameText(result, bundle);

        result.name = result.m_PetTemplate.m_UniqueName + "_Container";
        result.transform.SetParent(m_VisualRoot.transform);
        ElneRex.EasyUI.cBaseVisualRoot.SyncRectTransform(result.GetComponent<RectTransform>(), m_PetSelectionContainer.GetComponent<RectTransform>());
        result.GetComponent<RectTransform>().sizeDelta = m_PetList[index].GetComponent<RectTransform>().sizeDelta;
        RefreshPet(index);

        // Each page is 2.8 times the prefab size. For a prefab 100 wide, pages are 280 apart:
        // child 0 at -140, child 1 at 140 and child 2 at 420 before the centring offset.
        Vector2 pageDimensions = m_PetSelectionContainer.GetComponent<RectTransform>().sizeDelta * 2.8f;
        // * 0.5f because we want it to be centered on anchor.
        float xOffset = m_VisualRoot.transform.parent.GetComponent<RectTransform>().rect.width * 0.5f;

        for (int i = 0; i < m_VisualRoot.transform.childCount; i++)
        {
            Transform newModePage = m_VisualRoot.transform.GetChild(i);
            newModePage.localPosition = Vector2.right * pageDimensions.x * (i - 0.5f);
            newModePage.GetComponent<RectTransform>().anchoredPosition += Vector2.right * xOffset;
        }
        // The root is sized to hold three pages more than it contains, at 1.4 times the prefab
        // height. For 3 pages of width 280 that is 280 × 6 = 1680 wide.
        m_VisualRoot.GetComponent<RectTransform>().sizeDelta = new Vector2(pageDimensions.x * (m_VisualRoot.transform.childCount + 3), pageDimensions.y * 0.5f);
        return result;
    }

    /// <summary>
    /// Runs from both the resource library listener and OnVisualRootRegistered; RegisterPet skips
    /// pets that already have a page, so repeat calls do not duplicate them. If the store is still
    /// syncing, equipped-pet activation is deferred until the sync finishes.
    /// </summary>
    private void OnResourcesLoaded()
    {
        for (int i = 0, x = GetNumPets(); i < x; i++)
        {
            RegisterPet(i);
        }
        if (cFatStoreManager.GetInstance().IsWaitingForSoomlaSync())
        {
            cFatStoreManager.OnSoomlaSyncFinished += ActivateEquippedPetOnInit;
        }
    }

    /// <summary>
    /// Unsubscribes first so it runs once per subscription, then activates the first equipped pet
    /// without re-equipping it.
    /// </summary>
    protected void ActivateEquippedPetOnInit()
    {
        cFatStoreManager.OnSoomlaSyncFinished -= ActivateEquippedPetOnInit;
        for (int i = 0, x = GetNumPets(); i < x; i++)
        {
            string id = GetPetSoomlaID(i);
            if (cFatStoreManager.GetInstance().IsEquipped(id))
            {
                ActivatePet(i);
                break;
            }
        }
    }

    /// <summary>
    /// GetIfExists is used because the resource library may already be gone during teardown.
    /// </summary>
    protected override void OnDeinitialise()
    {
        if (m_VisualRoot != null)
        {
            (m_VisualRoot as cPetVisualRoot).m_PetScrollRect.UnregisterListener(ShowPetDetail);
        }
        cResourceLibrary library = ElneRex.Main.GetIfExists<cResourceLibrary>();
        if (library != null)
        {
            library.UnregisterListener(OnResourcesLoaded, cBaseListenerManager.ePriority.NORMAL);
        }
    }

    /// <summary>
    /// Order matters: the scroll listener is hooked, pages are built, stickers are refreshed, and
    /// only then is the default pet activated if nothing is active.
    /// </summary>
    protected override void OnVisualRootRegistered()
    {
        (m_VisualRoot as cPetVisualRoot).m_PetScrollRect.RegisterListener(ShowPetDetail);
        OnResourcesLoaded();

		ElneRex.Main.Get<cStickerManager>().RefreshAllStickers();

        if (m_ActivePetIndex == -1)
        {
            ActivatePet(GetIndexOfDefaulPet());
        }
    }

    /// <summary>
    /// Both indices start at -1 so the first registration activates the default pet and the first
    /// ShowPetDetail is never skipped as a repeat.
    /// </summary>
    protected override void OnInitialise()
    {
        m_ActivePetIndex = -1;
        m_DisplayedPetIndex = -1;
        ElneRex.Main.Get<cResourceLibrary>().RegisterListener(OnResourcesLoaded, cBaseListenerManager.ePriority.NORMAL);
    }

    /// <summary>
    /// Does nothing when the visual root is not a cPetVisualRoot or this index already has a page.
    /// </summary>
    public void RegisterPet(int index)
    {
        cPetVisualRoot root = m_VisualRoot as cPetVisualRoot;
        if (root != null)
        {
            if (root.GetTemplate(index) != null)
            {
                return;
            }
            root.PushTemplate(index, FillInventory(index));
        }
    }

    /// <summary>
    /// Handles at most one entry per frame; an entry whose balance stays at zero keeps every later
    /// entry waiting.
    /// </summary>
    void Update()
    {
        if (m_RefreshQueue.Count > 0)
        {
            if (cFatStoreManager.GetInstance().GetItemBalance(m_RefreshQueue[0]) > 0)
            {
                int index = GetPetIndex(m_RefreshQueue[0]);
                RefreshPet(index);
                m_RefreshQueue.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Only the first booster event is described. Counts are shown for move, free boost and special
    /// types, and left blank for the percentage and timer types. Returns early when either text
    /// field is missing.
    /// </summary>
    private void SetBoostDescription(cPetSelectionContainer container)
    {
        cBoosterContainer boost = container.m_PetTemplate.GetComponent<cBoosterContainer>();
        if(container.m_BoosterCount == null || container.m_BoosterText == null)
        {
            return;
        }
        switch (boost.m_Events[0].m_Type)
        {
            case eBoosterType.PetExtraMoves:
            case eBoosterType.PetExtraMoveLucky:
                {
                    container.m_BoosterCount.SetText("{0}", boost.m_Events[0].m_Index);
                    container.m_BoosterText.SetText("Moves", 0f);
                }
                break;
            case eBoosterType.PetFreeRemovePieceBoost:
                {
                    container.m_BoosterCount.SetText("{0}", boost.m_Events[0].m_Index);
                    container.m_BoosterText.SetText("Free Boost", 0f);
                }
                break;
            case eBoosterType.PetSpecialsOnBoard:
                {
                    container.m_BoosterCount.SetText("{0}", boost.m_Events[0].m_Index);
                    container.m_BoosterText.SetText("Free Specials", 0f);
                }
                break;
            case eBoosterType.PetReduceBossHealthPercent:
                {
                    container.m_BoosterCount.text = string.Empty;
                    container.m_BoosterText.SetText("Weaker Dragons", 0f);
                }
                break;
            case eBoosterType.PetExtraScorePercent:
                {
                    container.m_BoosterCount.text = string.Empty;
                    container.m_BoosterText.SetText("Higher Scores", 0f);
                }
                break;
            case eBoosterType.PetCurrencyTimerReducePercent:
                {
                    container.m_BoosterCount.text = string.Empty;
                    container.m_BoosterText.SetText("Lives Refill Faster", 0f);
                }
                break;
            case eBoosterType.PetFreeGiftTimerReducePercent:
                {
                    container.m_BoosterCount.text = string.Empty;
                    container.m_BoosterText.SetText("Free Gifts Refill Faster", 0f);
                }
                break;
            default:
                {
                    container.m_BoosterCount.SetText(string.Empty, 0f);
                    container.m_BoosterText.SetText(string.Empty, 0f);
                }
                break;
        }
    }

    /// <summary>
    /// The name comes from the pet indexed by the sticker bundle's m_PetIndex, not from the
    /// container's own template.
    /// </summary>
    private void SetPetNameText(cPetSelectionContainer container, cRewardStickerBundle currentContainer)
    {
        container.m_PetName.text = GetPetTemplate(currentContainer.m_PetIndex).m_UniqueName;
    }

    /// <summary>
    /// An out-of-range index gives false and an owned pet gives true; otherwise the result depends
    /// on the pet's offer time range.
    /// </summary>
    public bool ShouldDisplayPet(int index)
    {
        if (index < 0 || index >= m_PetList.Length)
        {
            return false;
        }
        if (m_PetList[index].IsPetOwned())
        {
            return true;
        }
        // Show pets when we are within the starts and expires time of the offer.
        return IsPetWithinTimeRange(index);
    }

    /// <summary>
    /// Range-checks the index and then defers to the pet template itself.
    /// </summary>
    public bool IsPetWithinTimeRange(int index)
    {
        if( index < 0 || index >= m_PetList.Length)
        {
            return false;
        }
        return m_PetList[index].IsPetWithinTimeRange();
    }
}
