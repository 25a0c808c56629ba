/*
 * Shows and hides one UI element's content instance according to the active context and the
 * requested visibility. On initialise it hides its placeholder children, registers with
 * cElementManager under m_ElementIndex and with the context manager, and applies the current
 * context at once. TrySetVisibility creates the content instance lazily once a context change has
 * completed. It can delay hiding until an optional disable event reports completion through
 * OnDisableFinished. OnContextChange re-runs TrySetVisibility on every context change, while
 * m_DisableEventInProgress and m_DisableEventFinished carry a pending hide across calls.
 */
using UnityEngine;
using ElneRex;
using ElneRex.EasyEvent;
using System;
using System.Collections.Generic;

namespace ElneRex.EasyUI
{
    [System.Serializable]
    public class cElementContainer : cBaseElementContainer, IInvokable
    {
        /// <summary>
        /// Bitmask of the contexts in which the content may be shown: bit n allows context n. The
        /// default -1 sets every bit, so context 3 gives (1 &lt;&lt; 3) &amp; -1 = 8, which is
        /// non-zero.
        /// </summary>
        public int m_ContextMask = -1;

        private bool m_Visible;
        public InvokableListenerBehaviour m_OnEnableEvent;
        public int m_OnEnableEventFieldIndex;
        
        public InvokableListenerBehaviour m_OnDisableEvent;
        public int m_OnDisableEventFieldIndex;

        /// <summary>
        /// Set once the disable event has been fired while the content is still shown, waiting for
        /// OnDisableFinished.
        /// </summary>
        public bool m_DisableEventInProgress;
        /// <summary>
        /// Set by OnDisableFinished when the disable event has completed after the context change.
        /// </summary>
        public bool m_DisableEventFinished;

        protected override void OnInitialise()
        {
            m_DisableEventInProgress = false;
            m_DisableEventFinished = false;
            m_Visible = false;

            HideChildrenObjects();

            Main.Get<cElementManager>().RegisterContainer<cElementContainer>(m_ElementIndex, this);
            Main.Get<cContextManager>().RegisterListener(OnContextChange, cBaseListenerManager.ePriority.HIGH);
            // Called once directly so the element reflects the context already active when it
            // registers.
            OnContextChange();
        }

        private void HideChildrenObjects()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }

            Animator anim = GetComponent<Animator>();
            if (anim)
            {
                anim.enabled = false;
            }
        }   

        protected override void OnDeinitialise()
        {
            cElementManager instance = Main.GetIfExists<cElementManager>();
            if (instance != null)
            {
                instance.ReleaseContainer<cElementContainer>(m_ElementIndex, this);
            }

            cContextManager instanceContextManager = Main.GetIfExists<cContextManager>();
            if (instanceContextManager != null)
            {
                instanceContextManager.UnregisterListener(OnContextChange, cBaseListenerManager.ePriority.HIGH);
            }
        }

        /// <summary>
        /// index is ignored; every invocation asks for the content to be shown.
        /// </summary>
        public void Invoke(int index)
        { 
            TrySetVisibility(true);
        }

        public void GetInvokeDescriptions(List<string> reference)
        {
            if (m_ContentTemplate != null)
            {
                reference.Add("Set " + m_ContentTemplate.name + " Visible");
                return;
            }

            reference.Add("No Template Selected");
        }

        private void SetVisiblityLocal(bool state)
        {
            Animator anim = GetComponent<Animator>();
            if (anim)
            {
                anim.enabled = state;
            }

            if (m_ContentInstance)
            {
                m_ContentInstance.gameObject.SetActive(state);
            }

            m_Visible = state;
        }

        public bool TrySetVisibility(bool state)
        {
            if (m_ContentTemplate == null)
            {
                return false;
            }

            cContextManager cm = Main.Get<cContextManager>();
            cContextManager.eState contextState = cm.m_State;

            // Example: new context 2 with mask 0b0100 gives 4 & 4 = 4, so the element is valid;
            // with mask 0b0011 it gives 0, so the element is hidden in that context.
            bool validInNewContext = ((1 << cm.GetNewContext()) & m_ContextMask) != 0;

            // Nothing to do when there is no instance and none may exist in this context, or when
            // the instance is already in the requested state; the current activeSelf is returned,
            // or false without an instance.
            if (m_ContentInstance == null && !validInNewContext || (m_ContentInstance != null && m_ContentInstance.activeSelf == (state && validInNewContext)))
            {
                return m_ContentInstance != null ? m_ContentInstance.activeSelf : false;
            }
            
            if (validInNewContext && m_ContentInstance == null)
            {
                // The instance is created only after the context change has completed; before that
                // the call returns false and creates nothing. Existing children are destroyed
                // first so the new instance becomes the only child.
                if (contextState == cContextManager.eState.ContextChanged)
                {
                    for (int i = 0; i < transform.childCount; ++i)
                    {
                        UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
                    }

                    CreateInstance();
                    // A newly created instance that is asked to be hidden has its Animator rebound
                    // and stays hidden, and listeners are not notified.
                    if (state == false)
                    {
                        RefreshAnimatorIfExists();
                        SetVisiblityLocal(false);
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }

            // Hiding a visible instance that has a disable event is deferred. The first call fires
            // the event and leaves the content shown. Later calls hide it only after the context
            // change has completed and either the event has reported completion or a loading
            // screen is involved. This branch always returns true and does not notify listeners.
            if (m_ContentInstance != null && m_ContentInstance.activeInHierarchy && !(state && validInNewContext) && m_OnDisableEvent != null)
            {
                if (!m_DisableEventInProgress)
                {
                    m_OnDisableEvent.RegisterListener(OnDisableFinished);
                    m_OnDisableEvent.Invoke(m_OnDisableEventFieldIndex);
                    m_DisableEventInProgress = true;
                    m_DisableEventFinished = false;
                }
                else
                {
                    if (Main.Get<cContextManager>().m_State == cContextManager.eState.ContextChanged)
                    {
                        bool complete = Main.Get<cContextManager>().IsLoadingScreenInvolved() || m_DisableEventFinished;
                        if (complete)
                        {
                            m_DisableEventInProgress = false;
                            SetVisiblityLocal(state && validInNewContext);
                        }
                    }
                }

                return true;
            }

            // Content is shown only when it is both requested and allowed by the context; showing
            // also cancels any pending disable and fires the enable event.
            SetVisiblityLocal(state && validInNewContext);
            if ((state && validInNewContext))
            {
                m_DisableEventInProgress = false;
                if (m_OnEnableEvent != null)
                {
                    m_OnEnableEvent.Invoke(m_OnEnableEventFieldIndex);
                }

            }

            NotifyListeners();
            return true;
        }


        private void RefreshAnimatorIfExists()
        {
            Animator anim = GetComponent<Animator>();
            if (anim != null)
            {
                anim.Rebind();
            }
        }

        public void OnDisableFinished()
        {
            // The content is hidden only if the context change has already completed; otherwise
            // the hide is left to a later TrySetVisibility call. The listener is removed in both
            // cases.
            if (Main.Get<cContextManager>().m_State == cContextManager.eState.ContextChanged)
            {
                m_ContentInstance.gameObject.SetActive(false);
                m_Visible = false;
                m_DisableEventFinished = true;
            }

            m_OnDisableEvent.UnregisterListener(OnDisableFinished);
        }

        public void OnContextChange()
        {
            // An element that is visible on start but not yet shown waits for the context change
            // to finish instead of trying to show during the trigger phase.
            if (m_VisibleOnStart && !m_Visible && Main.Get<cContextManager>().m_State == cContextManager.eState.ContextChangeTriggered)
            {
                return;
            }

            // While a disable event is pending, m_Visible is still true, so requesting
            // m_VisibleOnStart || m_Visible would show the content again and cancel the hide;
            // passing false keeps the pending hide going.
            if (m_DisableEventInProgress && !m_VisibleOnStart && m_Visible)
            {
                TrySetVisibility(false);
            }
            else
            {
                TrySetVisibility(m_VisibleOnStart || m_Visible);
            }
        }
    }
}
