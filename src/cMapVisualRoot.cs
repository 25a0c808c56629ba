/*
 * Drives the map screen: it owns a pool of friend avatar markers and toggles notification badges
 * on the sticker book and mail buttons. Initialising registers the map manager and a currency
 * listener. Enabling subscribes to highlighted-sticker changes, refreshes pets, pre-builds hidden
 * avatars and shows the daily play button only once a first sticker exists. Badge changes go
 * through Invoke indices 0 to 3, which match GetInvokeDescriptions in order. Avatar methods
 * address the pool by index and silently ignore indexes outside it.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using ElneRex.ZendeNor;
using ElneRex.AI;
using ElneRex.Gifting;
using ElneRex.Helpshift;

public class cMapVisualRoot : cBaseVisualRoot, IInvokable, IForkable
{
    public Transform m_BackgroundRoot;
    public Transform m_LevelsRoot;
    public cPlayerPosition m_PlayerPosition;
    public GameObject m_FriendAvatarTemplate;
    public GameObject m_FriendAvatarParent;
    public int m_NumInitialFriendAvatars = 5;
    public GameObject m_OnEnableObject;
    public InvokableListenerBehaviour m_DailyPlayCheckEvent;
    public int m_DailyPlayCheckEventFieldIndex;
    public cEasyButtonContainer m_StickerBookButton;
    public cEasyButtonContainer m_MailButton;
    public GameObject m_DailyPlayButton;

    /// <summary>
    /// Grows only through AddNewFriendAvatars and is never shrunk here; hiding an avatar keeps its
    /// slot.
    /// </summary>
    private List<cPlayerPosition> m_FriendPositions = new List<cPlayerPosition>();

    protected override void OnInitialise()
    {
        RegisterManager<cMapManager>();

        // OnDeinitialise undoes both registrations, checking that the currency manager still
        // exists.
        Main.Get<cCurrencyManager>().RegisterListener(OnCurrencyChange, cBaseListenerManager.ePriority.NORMAL);
    }

    protected override void OnDeinitialise()
    {
        UnregisterManager<cMapManager>();

        cCurrencyManager currencyManager = Main.GetIfExists<cCurrencyManager>();
        if (currencyManager != null)
        {
            currencyManager.UnregisterListener(OnCurrencyChange, cBaseListenerManager.ePriority.NORMAL);
        }
    }

    void OnEnable()
    {
        cStickerManager stickerManager = Main.GetIfExists<cStickerManager>();
        if (stickerManager != null)
        {
            stickerManager.RegisterListener(OnHighlightedStickerCountChanged, cBaseListenerManager.ePriority.NORMAL);
        }
        else
        {
            // With no sticker manager to report changes, the sticker badge is turned off.
            Invoke(1);
        }

        if (Main.GetIfExists<cPetManager>() != null)
        {
            Main.Get<cPetManager>().RefreshAllPets();
        }

        AddNewFriendAvatars(m_NumInitialFriendAvatars);

        // Shown only after the player owns a first sticker; CheckDailyPlayVisibility repeats the
        // same test.
        m_DailyPlayButton.gameObject.SetActive(Main.Get<cStickerManager>().HasFirstSticker());
    }


    protected override void OnDisable()
    {
        base.OnDisable();

        cStickerManager stickerManager = Main.GetIfExists<cStickerManager>();
        if (stickerManager != null)
        {
            stickerManager.UnregisterListener(OnHighlightedStickerCountChanged, cBaseListenerManager.ePriority.NORMAL);
        }
    }

    /// <summary>
    /// Uses the same test as SolveCondition: any highlighted sticker shows the badge via index 0,
    /// and zero hides it via index 1.
    /// </summary>
    private void OnHighlightedStickerCountChanged()
    {
        if (Main.Get<cStickerManager>().GetStickerHighlightedCount() > 0)
        {
            Invoke(0);
        }
        else
        {
            Invoke(1);
        }
    }

    private void OnCurrencyChange()
    {
        // Currency changes while the map is inactive do not fire the daily play check.
        if (gameObject.activeInHierarchy)
        {
            m_DailyPlayCheckEvent.Invoke(m_DailyPlayCheckEventFieldIndex);
        }
    }

    public void CheckDailyPlayVisibility()
    {
        m_DailyPlayButton.gameObject.SetActive(Main.Get<cStickerManager>().HasFirstSticker());
    }
    
    /// <summary>
    /// Clones the template until the pool holds totalNeeded entries; for example, 3 existing and 5
    /// needed gives 2 clones. A smaller total adds nothing, and a missing template or parent stops
    /// the loop with fewer avatars than asked.
    /// </summary>
    public void AddNewFriendAvatars(int totalNeeded, bool disable = true)
    {
        while (m_FriendPositions.Count < totalNeeded
            && m_FriendAvatarTemplate != null
            && m_FriendAvatarParent != null)
        {
            GameObject friendAvatarLocation = GameObject.Instantiate(m_FriendAvatarTemplate) as GameObject;
            // The local scale is saved and restored because SetParent keeps the world transform by
            // default and would otherwise rescale the clone under the parent.
            Vector3 vec = friendAvatarLocation.transform.localScale;
            friendAvatarLocation.transform.SetParent(m_FriendAvatarParent.transform);
            friendAvatarLocation.transform.localScale = vec;
            if (m_FriendPositions == null)
            {
                m_FriendPositions = new List<cPlayerPosition>();
            }
            m_FriendPositions.Add(friendAvatarLocation.GetComponent<cPlayerPosition>());

            if (disable)
            {
                friendAvatarLocation.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Appends exactly one avatar at the current count (a pool of 5 yields index 5), assigns the
    /// social player to it and returns it.
    /// </summary>
    public cPlayerPosition AddNewOneFriendAvatar(cSocialPlayer socialPlayer, bool disable = false)
    {
        int index = m_FriendPositions.Count;
        AddNewFriendAvatars(index + 1, disable);
        UpdateFriendAvatar(index, socialPlayer);

        return m_FriendPositions[index];
    }

    public void EnableFriendAvatar(int index, bool enable)
    {
        int total = m_FriendPositions.Count;
        if (index < 0 || index >= total)
        {
            return;
        }
        // SetActive is only called when the state actually changes.
        if (m_FriendPositions[index].gameObject.activeSelf != enable)
        {
            m_FriendPositions[index].gameObject.SetActive(enable);
        }
    }

    public void EnableAllAvatars()
    {
        int total = m_FriendPositions.Count;
        for (int i = 0; i < total; ++i)
        {
            m_FriendPositions[i].gameObject.SetActive(true);
        }
    }

    public void DisableAllAvatars()
    {
        int total = m_FriendPositions.Count;
        for (int i = 0; i < total; ++i)
        {
            m_FriendPositions[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// First half of a two-step sweep: every avatar whose flag is still set when
    /// DisableAllAvatarsWithSetToDisableFlag runs is hidden, so marking must come first.
    /// </summary>
    public void MarkAllAvatarsForPotentialDisable()
    {
        int total = m_FriendPositions.Count;
        for (int i = 0; i < total; ++i)
        {
            m_FriendPositions[i].SetToDisable(true);
        }
    }

    public void DisableAllAvatarsWithSetToDisableFlag()
    {
        int total = m_FriendPositions.Count;
        for (int i = 0; i < total; ++i)
        {
            if (m_FriendPositions[i].IsSetToDisable())
            {
                m_FriendPositions[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Linear search returning the first avatar that matches the player, or null when none does.
    /// </summary>
    public cPlayerPosition GetPlayerPositionForSocialPlayer(cSocialPlayer socialPlayer)
    {
        int total = m_FriendPositions.Count;
        for (int i = 0; i < total; ++i)
        {
            if (m_FriendPositions[i].CheckIsSocialPlayer(socialPlayer))
            {
                return m_FriendPositions[i];
            }
        }
        return null;
    }

    public void UpdateFriendAvatar(int index, cSocialPlayer socialPlayer)
    {
        int total = m_FriendPositions.Count;
        if (index < 0 || index >= total)
        {
            return;
        }

        m_FriendPositions[index].UpdatePlayerAvatar(socialPlayer);
    }

    public void UpdateFriendPosition(int index, cEasyButtonContainer mapNode)
    {
        int total = m_FriendPositions.Count;
        if (index < 0 || index >= total)
        {
            return;
        }

        // Moves the avatar to the node's world position; the node must not be null.
        m_FriendPositions[index].SetPosition(mapNode.transform.position);
    }

    public string GetForkDescription()
    {
        return "Are there any highlighted stickers?";
    }

    /// <summary>
    /// Fork condition: true when at least one sticker is highlighted.
    /// </summary>
    public bool SolveCondition()
    {
        return Main.Get<cStickerManager>().GetStickerHighlightedCount() > 0;
    }

    public void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Set Sticker Book Button Notification ON");
        reference.Add("Set Sticker Book Button Notification OFF");
        reference.Add("Set Mail Button Notification ON");
        reference.Add("Set Mail Button Notification OFF");
    }

    /// <summary>
    /// Indices 0 and 1 toggle the map manager's book button animation along with the badge object,
    /// while 2 and 3 only toggle the mail badge. Any other index does nothing.
    /// </summary>
    public void Invoke(int index)
    {
        switch (index)
        {
            case 0: // on
            {
                Main.Get<cMapManager>().SetBookButtonAnimated(true);
                m_StickerBookButton.GetInstance().GetComponent<cDynamicObject>()._TargetObject.gameObject.SetActive(true);
            }
            break;
            case 1: // off
            {
                Main.Get<cMapManager>().SetBookButtonAnimated(false);
                m_StickerBookButton.GetInstance().GetComponent<cDynamicObject>()._TargetObject.gameObject.SetActive(false);
            }
            break;
            case 2: // on
            {
                m_MailButton.GetInstance().GetComponent<cDynamicObject>()._TargetObject.gameObject.SetActive(true);
            }
            break;
            case 3: // off
            {
                m_MailButton.GetInstance().GetComponent<cDynamicObject>()._TargetObject.gameObject.SetActive(false);
            }
            break;
        }
    }
}
