/*
 * Drives in-game tutorials: containers register by ID, and TriggerTutorial makes one the active
 * tutorial and runs it, while its steps call back into the public helpers to show a description,
 * modal backgrounds, the helping hand, popups and highlighted objects. Highlighting reparents UI
 * objects into the visual root's content root or pushes 3D objects along z, recording what
 * RevertObject needs to undo it. EndTutorial tears all of that down, then records completion
 * through cBackupManager either at once or, when a level objective exists, once the objective is
 * fulfilled. Listeners are notified after a tutorial ends and after each popup finishes.
 */
using ElneRex;
using ElneRex.EasyUI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class cTutorialManager : cBaseListenerManager
{
    public enum eModalBackgroundType
    { Fullscreen, Partial, LockControllers, Count }

    public enum eHelpingHandAnimation
    { Drag, Press, Point }

    public enum eTutorialEndType
    { Now, EndOfLevel }

    private Camera m_TutorialCamera;
    /// <summary>
    /// Keyed by each container's m_TutorialID; RegisterTutorial creates it on first use, so it
    /// stays null until the first registration.
    /// </summary>
    public Dictionary<int /*Tutorial Index*/, cTutorialContainer> m_Tutorials;
    /// <summary>
    /// Null while no tutorial runs; TriggerTutorial sets it and EndTutorial clears it.
    /// </summary>
    public cTutorialContainer m_ActiveTutorial;
    /// <summary>
    /// ID whose backup waits for the level objective, set together with registering OnLevelEnd on
    /// cLevelObjective; -1 means nothing is pending.
    /// </summary>
    private int m_TutorialToEndOfTheLevelID = -1;

    protected override void OnInitialise()
    {
        // Subscribes so that a context change back to 0 ends any running tutorial.
        Main.Get<cContextManager>().RegisterListener(OnContextChanged, ePriority.NORMAL);
        base.OnInitialise();
        m_ActiveTutorial = null;
    }

    protected override void OnDeinitialise()
    {
        base.OnDeinitialise();
        // GetIfExists with a null check lets deinitialisation proceed when no context manager is
        // present.
        cContextManager __contextManager = Main.GetIfExists<cContextManager>();
        if (__contextManager != null)
        {
            __contextManager.UnregisterListener(OnContextChanged, ePriority.NORMAL);
        }
    }

    private void OnContextChanged()
    {
        // Acts only once the context has finished changing and the new context is 0; any other
        // state or context leaves the tutorial running.
        if (Main.Get<cContextManager>().m_State == cContextManager.eState.ContextChanged && Main.Get<cContextManager>().GetContext() == 0)
        {
            if (Main.Get<cTutorialManager>().m_ActiveTutorial != null)
            {
                EndTutorial(eTutorialEndType.Now);
            }
        }
    }

    public void RegisterTutorial(cTutorialContainer source)
    {
        if (m_Tutorials == null)
        { m_Tutorials = new Dictionary<int, cTutorialContainer>(); }
        // Indexer assignment means a second container with the same ID replaces the first instead
        // of throwing.
        m_Tutorials[source.m_TutorialID] = source;
    }

    public void PointingHand3D(GameObject referenceObject, float angle, eHelpingHandAnimation animType, VisibilityState state)
    {
        // The hand is one shared transform, so both PointingHand variants move the same object and
        // the last call wins.
        Transform __transform = (m_VisualRoot as cTutorialVisualRoot).m_HelpingHand;
        if (referenceObject != null)
        {
            // Takes the reference's world x and y but keeps the hand's own z, so the hand stays at
            // its depth; angle is a z rotation in degrees, e.g. 90 turns the hand a quarter turn.
            Vector3 __pos = referenceObject.transform.position;
            __pos.z = __transform.transform.position.z;
            __transform.transform.position = __pos;
            __transform.transform.localEulerAngles = Vector3.forward * angle;
        }
        // Show gives true, Hide false, Toggle the inverse of the current active state; with a null
        // reference only visibility changes.
        bool __state = state == VisibilityState.Show || (state == VisibilityState.Toggle && !__transform.gameObject.activeSelf);
        __transform.gameObject.SetActive(__state);
        if (!__state)
        { return; }
        // Triggers go to the Animator on the hand's first child, and only when the hand ends up
        // shown.
        switch (animType)
        {
            case eHelpingHandAnimation.Drag:
                __transform.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Drag");
                break;
            case eHelpingHandAnimation.Point:
                __transform.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Point");
                break;
            case eHelpingHandAnimation.Press:
                __transform.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Press");
                break;
        }
    }

    public void PointingHand(GameObject referenceObject, eHelpingHandAnimation animType, VisibilityState state)
    {
        Transform __transform = (m_VisualRoot as cTutorialVisualRoot).m_HelpingHand;
        if (referenceObject != null)
        {
            // Parenting under the reference and zeroing local position and rotation with unit
            // local scale snaps the hand onto the reference's pivot with its world rotation and
            // scale; reparenting back keeps world values, so that pose survives in the original
            // parent.
            Transform __parent = __transform.parent;
            Vector3 __scale = __transform.localScale;
            __transform.SetParent(referenceObject.transform);
            __transform.localScale = Vector3.one;
            __transform.localPosition = Vector3.zero;
            __transform.localRotation = Quaternion.identity;
            __transform.SetParent(__parent);
        }
        bool __state = state == VisibilityState.Show || (state == VisibilityState.Toggle && !__transform.gameObject.activeSelf);
        __transform.gameObject.SetActive(__state);
        if (!__state)
        { return; }
        switch (animType)
        {
            case eHelpingHandAnimation.Drag:
                __transform.GetChild(0).GetComponent<Animator>().SetTrigger("Drag");
                break;
            case eHelpingHandAnimation.Point:
                __transform.GetChild(0).GetComponent<Animator>().SetTrigger("Point");
                break;
            case eHelpingHandAnimation.Press:
                __transform.GetChild(0).GetComponent<Animator>().SetTrigger("Press");
                break;
        }
    }

    public void UnregisterTutorial(cTutorialContainer source)
    {
        // Removes by ID, so it drops whatever container is currently registered under that ID,
        // even if it is a different one.
        m_Tutorials.Remove(source.m_TutorialID);
    }

    public void SetDescription(string text, RectTransform boundary = null, bool withLuna = false, bool withButton = false)
    {
        cTutorialVisualRoot __visualRoot = m_VisualRoot as cTutorialVisualRoot;
        // An empty text hides the description and returns before the frame, labels and button are
        // touched.
        if (text != string.Empty)
        {
            __visualRoot.SetDescriptionVisibility(true);
            if (boundary != null)
            {
                // Copies the boundary's rect, then its world x and y, keeping the frame's own z.
                cBaseVisualRoot.SyncRectTransform(__visualRoot.m_DescriptionFrame, boundary);
                Vector3 __pos = boundary.position;
                __pos.z = __visualRoot.m_DescriptionFrame.position.z;
                __visualRoot.m_DescriptionFrame.position = __pos;
            }
        }
        else
        {
            __visualRoot.SetDescriptionVisibility(false);
            return;
        }
        // Only one label carries the text; the other is cleared so earlier text does not remain in
        // it.
        if (withLuna)
        {
            __visualRoot.m_Luna.gameObject.SetActive(true);
            __visualRoot.m_DescriptionLabel.SetText(string.Empty, true);
            __visualRoot.m_LunaDescriptionLabel.SetText(text, true);
        }
        else
        {
            __visualRoot.m_Luna.gameObject.SetActive(false);
            __visualRoot.m_DescriptionLabel.SetText(text, true);
            __visualRoot.m_LunaDescriptionLabel.SetText(string.Empty, true);
        }
        __visualRoot.m_DescriptionButton.gameObject.SetActive(withButton);
    }

    public void SetModalBackground(VisibilityState state, eModalBackgroundType modalType = eModalBackgroundType.Fullscreen)
    {
        cTutorialVisualRoot __visualRoot = m_VisualRoot as cTutorialVisualRoot;
        // Toggle resolves to the opposite of the type's current flag, so it always flips; Show or
        // Hide that matches the current flag returns without firing any listener.
        bool __state = state == VisibilityState.Show || (state == VisibilityState.Toggle && !__visualRoot.m_BackgroundVisible[(int)modalType]);
        if (__state == __visualRoot.m_BackgroundVisible[(int)modalType])
        { return; }
        if (__state)
        {
            // Showing one type first hides every other visible type. Example: Partial shown, then
            // Show Fullscreen: the loop skips index 0, finds Partial at 1 visible, clears it and
            // fires its disable listener, skips LockControllers, then Fullscreen is set and fires
            // its enable listener.
            for (int i = 0; i < (int)eModalBackgroundType.Count; i++)
            {
                if ((int)modalType == i)
                { continue; }
                if (__visualRoot.m_BackgroundVisible[i])
                {
                    __visualRoot.m_BackgroundVisible[i] = false;
                    __visualRoot.m_OnBackgroundDisable[i].Invoke(__visualRoot.m_OnBackgroundDisableFieldIndex[i]);
                }
            }
        }
        if (__state)
        {
            __visualRoot.m_BackgroundVisible[(int)modalType] = __state;
            __visualRoot.m_OnBackgroundEnable[(int)modalType].Invoke(__visualRoot.m_OnBackgroundEnableFieldIndex[(int)modalType]);
        }
        else
        {
            __visualRoot.m_BackgroundVisible[(int)modalType] = __state;
            // Hiding also hides the hand and reverts the active tutorial's highlighted objects
            // before the disable listener fires, so a hidden overlay leaves no highlight behind.
            PointingHand(null, eHelpingHandAnimation.Drag, VisibilityState.Hide);
            RevertHighlightedObjects(m_ActiveTutorial);
            __visualRoot.m_OnBackgroundDisable[(int)modalType].Invoke(__visualRoot.m_OnBackgroundDisableFieldIndex[(int)modalType]);
        }
    }

    public void HighlightObject(GameObject source, VisibilityState state)
    {
        if (source == null || m_ActiveTutorial == null)
        { return; }
        // Matches by GameObject reference, skipping null entries.
        int __index = m_ActiveTutorial.m_HighlightedObjects.FindIndex((x) => { return x != null && x.m_Object == source; });
        // Absent with Show or Toggle adds an entry and shows it; present with Hide or Toggle hides
        // and removes it; Show on a present object or Hide on an absent one does nothing, so an
        // object is not highlighted twice.
        if (__index == -1 && (state == VisibilityState.Show || state == VisibilityState.Toggle))
        {
            // The entry is stored before the private HighlightObject runs, so the parent and
            // sibling index it records land in the list entry used later for reverting.
            m_ActiveTutorial.m_HighlightedObjects.Add(new cTutorialContainer.ActiveObject());
            __index = m_ActiveTutorial.m_HighlightedObjects.Count - 1;
            m_ActiveTutorial.m_HighlightedObjects[__index].m_Object = source;
            state = VisibilityState.Show;
        }
        else if (__index != -1 && (state == VisibilityState.Hide || state == VisibilityState.Toggle))
        { state = VisibilityState.Hide; }
        else
        { return; }
        cTutorialContainer.ActiveObject __target = m_ActiveTutorial.m_HighlightedObjects[__index];
        if (state == VisibilityState.Show)
        { HighlightObject(__target); }
        else
        {
            RevertObject(__target);
            m_ActiveTutorial.m_HighlightedObjects.Remove(__target);
        }
    }

    public bool IsAnyTutorialActive()
    {
        return m_ActiveTutorial != null;
    }

    public bool TriggerTutorial(int index)
    {
        // An unknown index or no registrations yields false without ending the current tutorial.
        if (m_Tutorials == null || !m_Tutorials.ContainsKey(index))
        { return false; }
        return TriggerTutorial(m_Tutorials[index]);
    }

    private bool TriggerTutorial(cTutorialContainer source)
    {
        // The pending end-of-level ID is cleared before the checks, so even a refused trigger
        // drops it.
        m_TutorialToEndOfTheLevelID = -1;
        // Refused when the container is inactive or disabled, or when cBackupManager's
        // RestoreTutorial returns true for its ID; IsTutorialReady uses the same check negated.
        if (!source.isActiveAndEnabled || Main.Get<cBackupManager>().RestoreTutorial(source.m_TutorialID))
        { return false; }
        // A running tutorial is ended with Now, so it is backed up immediately, before the new one
        // becomes active and runs.
        EndTutorial(eTutorialEndType.Now);
        m_ActiveTutorial = source;
        source.Run();
        return true;
    }

    public bool IsTutorialReady(int tutorialIndex)
    {
        return !Main.Get<cBackupManager>().RestoreTutorial(tutorialIndex);
    }

    public bool DisplayAnimatedPopupWindow(string description, RectTransform animatedObjectTemplate)
    {
        RectTransform __animatedObject = Instantiate(animatedObjectTemplate);
        cElementContainer __holder = (m_VisualRoot as cTutorialVisualRoot).m_PopupAnimatedContainer.GetComponent<cElementContainer>();
        Transform __holderRT = __holder.m_ContentInstance.GetComponent<cDynamicObject>()._TargetObject;
        // Destroy is deferred to the end of the frame, so childCount stays stable while the loop
        // walks every previous child.
        for (int i = 0; i < __holderRT.childCount; i++)
        { Destroy(__holderRT.GetChild(i).gameObject); }
        __animatedObject.SetParent(__holderRT);
        // Copies the template's rect settings onto the instance after it is parented under the
        // holder.
        cBaseVisualRoot.SyncRectTransform(__animatedObject, animatedObjectTemplate);
        // The same container as __holder; the caption is set and refreshed before the visibility
        // change, and TrySetVisibility's result is returned as is.
        cElementContainer __container = (m_VisualRoot as cTutorialVisualRoot).m_PopupAnimatedContainer;
        __container.m_ContentInstance.GetComponent<cDynamicLabel>()._Caption = description;
        __container.m_ContentInstance.GetComponent<cDynamicLabel>().Refresh();
        return __container.TrySetVisibility(true);
    }

    public bool DisplayPopupWindow(string description)
    {
        cElementContainer __container = (m_VisualRoot as cTutorialVisualRoot).m_PopupContainer;
        __container.m_ContentInstance.GetComponent<cDynamicLabel>()._Caption = description;
        __container.m_ContentInstance.GetComponent<cDynamicLabel>().Refresh();
        return __container.TrySetVisibility(true);
    }

    /// <summary>
    /// Connected to event "Notify Tutorial Popup is Finished"
    /// </summary>
    public void OnPopupFinished()
    {
        NotifyListeners();//So other classes can know that a popup has been finished even if we are between tutorials during that time (ie. at the start of the level we might show two tutorial backgrounds)
    }

    public void EndTutorial(int tutorialIndex)
    {
        // Any ID other than the active tutorial's is ignored, so no teardown or notification
        // happens.
        if (m_ActiveTutorial == null || m_ActiveTutorial.m_TutorialID != tutorialIndex)
        { return; }
        EndTutorial(eTutorialEndType.Now);
    }

    public void OnLevelEnd()
    {
        // Notifications before the objective is fulfilled are ignored and leave this listener
        // registered.
        if (Main.Get<cLevelObjective>().m_ObjectiveState != cLevelObjective.ObjectiveState.ObjectiveFullfiled)
        { return; }
        // Unregisters itself so the deferred backup happens once.
        Main.Get<cLevelObjective>().UnregisterListener(OnLevelEnd, ePriority.NORMAL);
        if (m_TutorialToEndOfTheLevelID != -1)
        {
            Main.Get<cBackupManager>().BackupTutorial(m_TutorialToEndOfTheLevelID);
            m_TutorialToEndOfTheLevelID = -1;           
        }
    }

    public void EndTutorial(eTutorialEndType endType)
    {
        // With no active tutorial, only a pending end-of-level deferral is cancelled.
        if (m_ActiveTutorial == null)
        {
            if (m_TutorialToEndOfTheLevelID != -1)
            {
                m_TutorialToEndOfTheLevelID = -1;
                Main.Get<cLevelObjective>().UnregisterListener(OnLevelEnd, ePriority.NORMAL);
            }
            return;
        }
        // Each SetModalBackground Hide that finds its flag already false returns early, so the
        // revert and Clear below still cover highlights made while no background was shown.
        SetDescription(string.Empty);
        SetModalBackground(VisibilityState.Hide, eModalBackgroundType.LockControllers);
        SetModalBackground(VisibilityState.Hide, eModalBackgroundType.Partial);
        SetModalBackground(VisibilityState.Hide, eModalBackgroundType.Fullscreen);
        RevertHighlightedObjects(m_ActiveTutorial);
        m_ActiveTutorial.m_HighlightedObjects.Clear();
        PointingHand(null, eHelpingHandAnimation.Drag, VisibilityState.Hide);
        // EndOfLevel without a cLevelObjective falls back to Now, so the tutorial is still backed
        // up.
        if (endType == eTutorialEndType.EndOfLevel)
        {
            cLevelObjective __levelObjective = Main.GetIfExists<cLevelObjective>();
            if (__levelObjective == null)
            { endType = eTutorialEndType.Now; }
            else
            {
                m_TutorialToEndOfTheLevelID = m_ActiveTutorial.m_TutorialID;
                __levelObjective.RegisterListener(OnLevelEnd, ePriority.NORMAL);
            }
        }
        if (endType == eTutorialEndType.Now)
        {
            Main.Get<cBackupManager>().BackupTutorial(m_ActiveTutorial.m_TutorialID);
        }
        // Cleared before the board calls and NotifyListeners, so listeners see IsAnyTutorialActive
        // return false.
        m_ActiveTutorial = null;
        cGameBoard __gameBoard = Main.Get<cGameBoard>();
        // Post-tutorial board actions run only while the board object is active; each active boss
        // breathes fire once.
        if (__gameBoard != null && __gameBoard.gameObject.activeSelf)
        {
            __gameBoard.SpawnPetSpecialsPostTutorial();
            List<cBoss> __bosses = Main.Get<cLevelObjective>().GetBossesList();
            for (int i = 0; i < __bosses.Count; i++)
            {
                if (__bosses[i].gameObject.activeSelf)
                { __bosses[i].BreatheFire(); }
            }
        }
        NotifyListeners();
    }

    private void HighlightObject(cTutorialContainer.ActiveObject target)
    {
        // Objects with a RectTransform are lifted into the content root; others are moved 10 units
        // toward negative z instead.
        if (target.m_Object.GetComponent<RectTransform>() != null)
        {
            Transform __parentRoot = (m_VisualRoot as cTutorialVisualRoot).m_ContentRoot;
            Transform __targetRoot = target.m_Object.transform;
            //we gotta disable it first since otherwise uses of OnEnable/Start in the object will mishappen
            __targetRoot.gameObject.SetActive(false);
            // World position and global scale are captured before reparenting and reapplied after,
            // so the object looks unchanged; parent and sibling index are kept for RevertObject.
            Vector3 __targetPos = __targetRoot.position;
            Vector3 __scale = GetGlobalScale(__targetRoot);
            target.m_Parent = __targetRoot.parent;
            target.m_SiblingsIndex = __targetRoot.GetSiblingIndex();
            // Passing false keeps local values, which are then overwritten from the saved world
            // scale and position.
            __targetRoot.SetParent(__parentRoot, false);
            SetGlobalScale(__targetRoot, __scale);
            __targetRoot.position = __targetPos;
            __targetRoot.gameObject.SetActive(true);
        }
        else
        {//Fancy unity animation moving uses localPosition forcefully (Dumb. 3D \|/ 2D)
            // RevertObject adds these 10 units back, so each highlight needs exactly one revert or
            // the z offset accumulates.
            target.m_Object.transform.position -= Vector3.forward * 10f;
        }
    }

    private void RevertObject(cTutorialContainer.ActiveObject target)
    {
        // Entries whose object no longer exists are skipped.
        if (target.m_Object == null)
        { return; }
        if (target.m_Object.GetComponent<RectTransform>() != null)
        {//Revert culprit.
            // Mirrors HighlightObject: world position and global scale taken in the content root
            // are restored under the saved parent, then the saved sibling index returns the object
            // to its old place among its siblings.
            Vector3 __targetPos = target.m_Object.transform.position;
            Vector3 __scale = GetGlobalScale(target.m_Object.transform);
            //this culprit was the one that disabled & enabled the object which caused OnEnable/Start to be executed due to our hack here!
            target.m_Object.transform.SetParent(target.m_Parent, false);
            SetGlobalScale(target.m_Object.transform, __scale);
            target.m_Object.transform.position = __targetPos;
            target.m_Object.transform.SetSiblingIndex(target.m_SiblingsIndex);
        }
        else
        {//Fancy unity animation making me move it back far far away from the action
            target.m_Object.transform.position += Vector3.forward * 10f;
        }
    }

    public void RevertHighlightedObjects(cTutorialContainer source)
    {
        if (source == null)
        { return; }
        // Reverts every entry and then empties the list, so a second call on the same container
        // does nothing.
        for (int i = 0; i < source.m_HighlightedObjects.Count; i++)
        { RevertObject(source.m_HighlightedObjects[i]); }
        source.m_HighlightedObjects.Clear();
    }

    private void SetGlobalScale(Transform root, Vector3 value)
    {
        // Divides by the parent's global scale to get the local scale. Example: a wanted global 1
        // under a parent of global scale 2 gives local 0.5; a zero parent axis gives infinity.
        Vector3 __parentScale = GetGlobalScale(root.transform.parent);
        value.x /= __parentScale.x;
        value.y /= __parentScale.y;
        value.z /= __parentScale.z;
        root.localScale = value;
    }

    private Vector3 GetGlobalScale(Transform root)
    {
        // Multiplies local scales from root up to the first Canvas, which counts as 1 with its own
        // scale excluded. Example: Canvas > A (2) > B (0.5) gives B a global scale of 1. The
        // recursion has no other stop, so root must lie under a Canvas.
        if (root.GetComponent<Canvas>() != null)
        { return Vector3.one; }
        Vector3 __parentScale = GetGlobalScale(root.parent);
        __parentScale.x *= root.localScale.x;
        __parentScale.y *= root.localScale.y;
        __parentScale.z *= root.localScale.z;
        return __parentScale;
    }

    private void Update()
    {
        // Logs the manager and active tutorial each frame only while this object's local z is
        // exactly 123; otherwise nothing happens.
        if (transform.localPosition.z != 123)
        { return; }
        Debug.Log(this + ", " + m_ActiveTutorial);
    }
}
