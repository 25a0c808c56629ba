/*
 * Holds the scene references cTutorialManager drives, plus the visibility state behind them.
 * Background visibility lives per eModalBackgroundType in m_BackgroundVisible, which the manager
 * reads and writes while firing the paired enable or disable listeners. Description visibility
 * changes only through SetDescriptionVisibility, which fires a listener on each real change.
 */
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using System.Collections.Generic;
using UnityEngine;

public class cTutorialVisualRoot : cBaseVisualRoot, IInvokable
{
    public GameObject m_PartialBackground;
    public GameObject m_FullscreenBackground;
    /// <summary>
    /// Parallel to m_BackgroundVisible and indexed by eModalBackgroundType; this array, its disable
    /// counterpart and both field-index arrays need at least Count (3) entries.
    /// </summary>
    public InvokableListenerBehaviour[] m_OnBackgroundEnable;
    public int[] m_OnBackgroundEnableFieldIndex;
    public InvokableListenerBehaviour[] m_OnBackgroundDisable;
    public int[] m_OnBackgroundDisableFieldIndex;
    public bool[] m_BackgroundVisible;

    public InvokableListenerBehaviour m_OnDescriptionEnable;
    public int m_OnDescriptionEnableFieldIndex;
    public InvokableListenerBehaviour m_OnDescriptionDisable;
    public int m_OnDescriptionDisableFieldIndex;

    public Transform m_ContentRoot;
    public cDynamicLabel m_DescriptionLabel;
    public cDynamicLabel m_LunaDescriptionLabel;
    public Transform m_Luna;
    public RectTransform m_DescriptionFrame;
    /// <summary>
    /// Mirrors the last state passed to SetDescriptionVisibility so that repeated calls fire no
    /// listener.
    /// </summary>
    private bool m_DescriptionFrameVisibleLocal = false;
    public cEasyButtonContainer m_DescriptionButton;
    public Transform m_HelpingHand;
    public cElementContainer m_PopupContainer,
        m_PopupAnimatedContainer;

    public void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Hide Description Screen Properly");
    }

    /// <summary>
    /// Any index hides the description, firing the disable listener only if it was shown.
    /// </summary>
    public void Invoke(int index)
    {
        SetDescriptionVisibility(false);
    }

    public void SetDescriptionVisibility(bool state)
    {
        if (m_DescriptionFrameVisibleLocal == state)
        { return; }
        m_DescriptionFrameVisibleLocal = state;
        if (state)
        { m_OnDescriptionEnable.Invoke(m_OnDescriptionEnableFieldIndex); }
        else
        { m_OnDescriptionDisable.Invoke(m_OnDescriptionDisableFieldIndex); }
    }

    protected override void OnInitialise()
    {
        // Created here, so every flag starts false, matching the inactive backgrounds set below.
        m_BackgroundVisible = new bool[(int)cTutorialManager.eModalBackgroundType.Count];
        m_DescriptionFrame.gameObject.SetActive(false);
        m_DescriptionFrameVisibleLocal = false;
        m_PartialBackground.gameObject.SetActive(false);
        m_FullscreenBackground.gameObject.SetActive(false);
        RegisterManager<cTutorialManager>();
        m_HelpingHand.gameObject.SetActive(false);
    }

    protected override void OnDeinitialise()
    {
        UnregisterManager<cTutorialManager>();
    }
}
