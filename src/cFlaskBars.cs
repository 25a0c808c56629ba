using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyUI;
using ElneRex.EasyEvent;

#region cFlaskBars

/// <summary>
/// Drives a flask's liquid level from currency progress toward the current flask's cap. Invoke
/// indices 0 to 2 match the strings in GetInvokeDescriptions, and the fork reports whether the
/// flask is full.
/// </summary>
[System.Serializable]
public class cFlaskBars : InvokableListenerBehaviour, IInvokableTimed, IForkable
{
    public float m_BarSpeed = 1f;
    public InvokableListenerBehaviour m_OnFlaskUpdateEvent;
    public int m_OnFlaskUpdateEventFieldIndex = 0;
    public InvokableListenerBehaviour m_OnRewardGeneratedEvent;
    public int m_OnRewardGeneratedEventFieldIndex = 0;
    public InvokableListenerBehaviour m_OnNoRewardGeneratedEvent;
    public int m_OnNoRewardGeneratedEventFieldIndex = 0;

    //This is to manage the reward animation
    public List<RectTransform> m_GroupThumbnails;
    cRewardManager.eRewardGroup m_CurrentFlaskGroup;
    int m_CurrentFlaskGroupIndex;
    RectTransform m_CurrentFlaskThumbnail;


    // the currency this flask is showing progress towards.
    public int m_CurrencyIndex;

    // the Unity animation component to animate liquid level
    public Animation m_BarAnimation;
    /// <summary>
    /// Cap for each flask index. Its count also sizes m_FlaskFillImages, so any flask index used
    /// must be below it.
    /// </summary>
    public List<int> m_CapOverrides;
    int m_CurrentFlaskIndex;
    AnimationState m_AnimationState;
    Image[] m_FlaskFillImages;

    // which amount was the animation showing
    float m_ActualValue;

    // the value we want to change the animation to show
    float m_TargetValue;


    #region execution of current flask and other visuals
    /// <summary>
    /// Only affects sticker groups. When no new sticker can be achieved, it replaces the group and
    /// index and destroys the thumbnail, so a new one is built for the new group.
    /// </summary>
    void CheckStickerProbability()
    {
        // This is a shit hack to be fair
        // If it's a sticker reward group and there's no sticker left to give
        // Then calculate something new to appear
        if (m_CurrentFlaskGroup != cRewardManager.eRewardGroup.StickerSingle &&
            m_CurrentFlaskGroup != cRewardManager.eRewardGroup.StickerPack &&
            m_CurrentFlaskGroup != cRewardManager.eRewardGroup.StickerDouble)
        {
            return;
        }
        
        if (!Main.Get<cStickerManager>().IsNewStickerAchieveable())
        {
            //Redetermine type
            Main.Get<cRewardManager>().GetVisualRoot().PredictNewFlaskReward(out m_CurrentFlaskGroup, out m_CurrentFlaskGroupIndex);

            //Reset the thumbnail
            if (m_CurrentFlaskThumbnail != null)
            {
                Destroy(m_CurrentFlaskThumbnail.gameObject);
                m_CurrentFlaskThumbnail = null;
            }
        }
    }
    void DisplayActiveFlask()
    {
        //Turn off all special containers
        for (int iChild = 0; iChild < m_BarAnimation.transform.childCount; iChild++)
        {
            // The child shown is picked by the visual root's index, while the container below is
            // read with m_CurrentFlaskIndex. The two refer to the same child only when these
            // indices agree.
            m_BarAnimation.transform.GetChild(iChild).gameObject.SetActive(iChild == Main.Get<cRewardManager>().GetVisualRoot().m_CurrentFlaskIndex);
        }
        var container = m_BarAnimation.transform.GetChild(m_CurrentFlaskIndex).GetComponent<cElementContainer>().GetInstance();
        Transform containerSticker = container.GetComponent<cDynamicObject>()._TargetObject;

        // Must run before GetThumbnailVisualIndex, because it can change the group and clear the
        // thumbnail.
        CheckStickerProbability();
        SetFlaskImageDirty(m_CurrentFlaskIndex);

        int iThumbnailIndex = GetThumbnailVisualIndex();

        if (m_CurrentFlaskThumbnail == null)
        {
            if (m_GroupThumbnails[iThumbnailIndex] != null)
            {
                m_CurrentFlaskThumbnail = GameObject.Instantiate(m_GroupThumbnails[iThumbnailIndex].gameObject).GetComponent<RectTransform>();
            }
            // With no template for this group there is nothing to parent, so layout is skipped.
            if (m_CurrentFlaskThumbnail == null)
            {
                return;
            }
        }

        // Reset local positions/rotations to zero, etc
        if (m_CurrentFlaskThumbnail.parent != containerSticker)
        {
            m_CurrentFlaskThumbnail.transform.SetParent(containerSticker);
            cBaseVisualRoot.SyncRectTransform(m_CurrentFlaskThumbnail, m_GroupThumbnails[iThumbnailIndex]);
        }
    }

    /// <summary>
    /// With m_CurrentFlaskGroupIndex of -1 the group value itself is the index. Otherwise it is
    /// counted on from Currency; for example, index 2 gives (int)Currency + 2. m_GroupThumbnails
    /// must be ordered to match.
    /// </summary>
    int GetThumbnailVisualIndex()
    {
        return (int)(m_CurrentFlaskGroupIndex == -1 ? m_CurrentFlaskGroup : cRewardManager.eRewardGroup.Currency + m_CurrentFlaskGroupIndex);
    }


    /// <summary>
    /// Initialises the flask visuals with the cached type of reward
    /// And makes a very fancy sticker thumbnail
    /// </summary>
    public void InitialiseFlask(int index, cRewardManager.eRewardGroup rewardGroup, int rewardGroupIndex)
    {
        m_CurrentFlaskIndex = index;
        m_CurrentFlaskGroup = rewardGroup;
        m_CurrentFlaskGroupIndex = rewardGroupIndex;

        // If we have a thumbnail already, kill it
        if (m_CurrentFlaskThumbnail != null)
        {
            Destroy(m_CurrentFlaskThumbnail.gameObject);
        }

        // Make thumbnail
        int iThumbnailIndex = GetThumbnailVisualIndex();
        if (m_GroupThumbnails[iThumbnailIndex] != null)
        {
            // Created without a parent. DisplayActiveFlask attaches it to the sticker target.
            m_CurrentFlaskThumbnail = GameObject.Instantiate(m_GroupThumbnails[iThumbnailIndex].gameObject).GetComponent<RectTransform>();
        }
    }
    #endregion

    #region getting the proper fill images and dirtying
    /// <summary>
    /// Caches each flask's fill Image on first use. If the content instance does not exist yet,
    /// nothing is cached and the next call tries again.
    /// </summary>
    void SetFlaskImageDirty(int index)
    {
        if (m_FlaskFillImages == null)
            m_FlaskFillImages = new Image[m_CapOverrides.Count];
        
        if (m_FlaskFillImages[index] == null)
        {
            var containerInstance = m_BarAnimation.transform.GetChild(index).GetComponent<cElementContainer>().m_ContentInstance;
            if (containerInstance == null)
            {
                return;
            }

            m_FlaskFillImages[index] = containerInstance.GetComponent<Image>();
        }

        // Forces a UI rebuild so the animated fill is redrawn.
        m_FlaskFillImages[index].SetAllDirty();
    }
    #endregion

    #region bar management
    // this is needed here so we can query the animation time of the bar visual
    void SetClip()
    {
        if (m_AnimationState == null)
        {
            // Cached once. The clip name must exist on m_BarAnimation.
            m_AnimationState = m_BarAnimation["Capsule_bottle_fill"];
        }
    }

    /// <summary>
    /// This simply returns a value between 0 and 1
    /// inclusively representing the what percentage
    /// of the current flask's cap has been met
    /// </summary>
    /// <returns>The value between 0 and 1, inclusively</returns>
    float GetCurrencyRelativeValue()
    {
        // Clamped above at 1 but not below. For example, 30 of a cap of 120 gives 0.25, and 150
        // gives 1.
        return Mathf.Min((float)Main.Get<cCurrencyManager>().GetValue(m_CurrencyIndex) / (float) m_CapOverrides[m_CurrentFlaskIndex], 1);
    }

    void SetValueImmediate()
    {
        m_ActualValue = m_TargetValue = GetCurrencyRelativeValue();

        Debug.Log("Setting flask value to " + m_ActualValue);

        m_BarAnimation.Play();
        // Maps progress onto clip time: 0.25 of a 2 s clip is 0.5 s. Speed 0 holds that frame.
        m_AnimationState.time = m_ActualValue * m_AnimationState.length;
        m_AnimationState.speed = 0;
    }

    /// <summary>
    /// This function returns the "time" of the transfrom animation
    /// as a normalised value (between 0 and 1) relative to it's length
    /// </summary>
    /// <returns></returns>
    float GetAnimationValue()
    {
        // Negative time from reverse playback reads as 0.
        return Mathf.Max(m_AnimationState.time, 0) / m_AnimationState.length;
    }
    #endregion
    #region UnityCallbacks
    public void OnEnable()
    {
        // Re-enabling snaps straight to the current value, so any level change in progress is
        // lost.
        Initialise();
    }

    public void OnDisable()
    {
    }
    #endregion
    #region public functions
    void Initialise()
    {
        // get the bar animation playing
        SetClip();

        // jump straight to the required amount
        SetValueImmediate();
    }

    /// <summary>
    /// This sets the value (after calling Prepare)
    /// and then sets the speed relative to the current value
    /// in order to animate the level towards the new value
    /// </summary>
    public void SetValueAnimated()
    {
        // remember the expected value
        m_TargetValue = GetCurrencyRelativeValue();

        Debug.Log("Setting flask level from " + m_ActualValue + " to " + m_TargetValue);

        // which way do we want to animate?  and how fast?
        if (m_TargetValue == m_ActualValue)
        {
            // if we are at the required value, consider the animation complete
            NotifyListeners();
            return;
        }
        // The sign of the speed sets the direction. Update stops once the level reaches or crosses
        // the target.
        if (m_TargetValue >= m_ActualValue)
        {
            m_AnimationState.speed = m_BarSpeed;
        }
        else
        {
            m_AnimationState.speed = -m_BarSpeed;
        }
    }
    #endregion
    // unity callback
    void Update()
    {
        // if the animation speed is zero, the animation is complete
        if (m_AnimationState.speed == 0)
        {
            return;
        }

        SetFlaskImageDirty(m_CurrentFlaskIndex);



        // if animating upwards, and animation time has reached or passed our target
        // OR animating downwards and animation time has met or passed target
        if ((m_AnimationState.speed > 0 && GetAnimationValue() >= m_TargetValue) ||
            (m_AnimationState.speed < 0 && GetAnimationValue() <= m_TargetValue))
        {
            // animation has completed - set animation to complete state
            SetValueImmediate();

            // and tell our observers?
            NotifyListeners();
        }
    }

    #region IInvokable interface functions
    /// <summary>
    /// The order here must match the case numbers in Invoke.
    /// </summary>
    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Display Active Flask");
        reference.Add("Animate Flask Level");
        reference.Add("Generate Reward");
    }

    public override void Invoke(int index)
    {
        switch(index)
        {
            case 0: DisplayActiveFlask(); break;
            case 1: SetValueAnimated(); break;
            // Passes the visual root's flask index plus one, not m_CurrentFlaskIndex. Listeners
            // are notified straight after generation.
            case 2: Main.Get<cRewardManager>().GenerateRandomReward(transform, Main.Get<cRewardManager>().GetVisualRoot().m_CurrentFlaskIndex+1, m_CurrentFlaskGroup, m_CurrentFlaskGroupIndex); NotifyListeners(); break;
        }
    }
    #endregion

    #region IForkable interface functions

    public string GetForkDescription()
    {
        return "Is flask Full?";
    }

    public bool SolveCondition()
    {
        // The value is clamped at 1, so "full" means currency is at or above the cap.
        return GetCurrencyRelativeValue() >= 1f;
    }

    #endregion
}
#endregion
