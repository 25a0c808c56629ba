/*
 * Wraps UI content that is built lazily from a template and hooks a press on that content's
 * cTouchListener, or failing that its Button, to Invoke. Invoke forwards to m_EventContainer at
 * m_EventContainerFieldIndex and then notifies listeners, or only notifies them when no container
 * is set. The back-button handler reaches the same Invoke while the component is enabled with
 * m_RespondToBackButton set. Label text, interactable state and the "Animated" animator flag are
 * pushed into components found on the content instance.
 */
using ElneRex;
using ElneRex.EasyUI;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace ElneRex.EasyEvent
{
    public class cEasyButtonContainer : cBaseElementContainer, IInvokableTimed, IInvokable, IUIBackButtonListener
    {
        public InvokableListenerBehaviour m_EventContainer;
        public int m_EventContainerFieldIndex;
        private bool m_Animated;
        public bool m_RespondToBackButton;
        public bool m_bDoNotTranslate;
        /// <summary>
        /// When set, a mouse position outside this rectangle, tested with Camera.main, makes Invoke
        /// do nothing and IsInteractable return false.
        /// </summary>
        public RectTransform m_MaskCheck;
        public string m_ButtonLabel_EN;

        void OnEnable()
        {
            // RefreshAnimated skips the animator while the object is inactive, so an animated flag
            // set during that time is re-applied here; a false flag is not re-sent.
            if (m_ContentInstance != null && m_Animated)
            {
                this.RefreshAnimated();
            }

            if (m_RespondToBackButton) RegisterBackButton();
        }

        void OnDisable()
        {
            if (m_RespondToBackButton)
                DeregisterBackButton();
        }

        public void RegisterBackButton()
        {
            if (cUIBackButtonHandler.GetInstance() != null)
                cUIBackButtonHandler.GetInstance().RegisterBackButton(this);
        }

        public void DeregisterBackButton()
        {
            if (cUIBackButtonHandler.GetInstance() != null)
                cUIBackButtonHandler.GetInstance().DeRegisterBackButton(this);
        }

        /// <summary>
        /// The result depends only on activeSelf; Invoke applies its own mask and
        /// isActiveAndEnabled checks afterwards.
        /// </summary>
        public bool BackButtonPressed()
        {
            if (this.gameObject.activeSelf)
            {
                Invoke();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects the container's descriptions into a separate list and appends only the entry at
        /// m_EventContainerFieldIndex, prefixed "Button-&gt;". Nothing is appended when the
        /// container yields as many entries as reference held on entry, for example when reference
        /// starts empty and the container yields nothing.
        /// </summary>
        public void GetInvokeDescriptions(List<string> reference)
        {
            if (m_EventContainer != null)
            {
                List<string> subList = new List<string>();
                int refCount = reference.Count;

                m_EventContainer.GetInvokeDescriptions(subList);

                if (subList.Count == refCount)
                    return;

                StringBuilder desc = new StringBuilder();
                desc.Append("Button->").Append(subList[m_EventContainerFieldIndex]);

                reference.Add(desc.ToString());
            }
            else
            {
                reference.Add("Button Event is not Defined");
            }
        }

        public void Invoke()
        {
            this.Invoke(m_EventContainerFieldIndex);
        }

        /// <summary>
        /// The mask check runs first, then isActiveAndEnabled; a press failing either is dropped
        /// entirely, without notifying listeners.
        /// </summary>
        public void Invoke(int index)
        {
            if (this.m_MaskCheck != null && RectTransformUtility.RectangleContainsScreenPoint(this.m_MaskCheck, Input.mousePosition, Camera.main) == false)
                return;

            if (this.isActiveAndEnabled)
            {
                if (m_EventContainer != null)
                {
                    this.m_EventContainer.Invoke(this.m_EventContainerFieldIndex);
                    NotifyListeners();
                }
                else
                {
                    this.NotifyListeners();
                }
            }
        }

        public GameObject GetInstance()
        {
            if (m_ContentInstance == null)
            {
                if (m_ContentTemplate == null)
                    return null;

                CreateInstance();
            }

            return m_ContentInstance;
        }

        /// <summary>
        /// Can create the content instance as a side effect; returns null when there is no template
        /// or the content lacks a TEntry component.
        /// </summary>
        TEntry GetInstance<TEntry>() where TEntry : class
        {
            if (m_ContentInstance == null)
            {
                if (m_ContentTemplate == null)
                    return null;

                CreateInstance();
            }

            return m_ContentInstance.GetComponent(typeof(TEntry)) as TEntry;
        }


        /// <summary>
        /// A cTouchListener on the content takes precedence over a Button; content with neither
        /// counts as not interactable.
        /// </summary>
        public bool IsInteractable()
        {
            if (this.enabled == false)
                return false;

            if (this.m_MaskCheck != null && RectTransformUtility.RectangleContainsScreenPoint(this.m_MaskCheck, Input.mousePosition, Camera.main) == false)
                return false;

            cTouchListener touchListener = this.GetInstance<cTouchListener>();
            if (touchListener != null)
                return touchListener.m_Interactable;

            Button button = this.GetInstance<Button>();
            if (button != null)
                return button.interactable;

            return false;
        }

        public void SetAnimated(bool state)
        {
            m_Animated = state;
            this.RefreshAnimated();
        }

        private void RefreshAnimated()
        {
            if (this.gameObject.activeInHierarchy)
            {
                Animator anim = this.GetInstance<Animator>();

                if (anim != null)
                {
                    anim.SetBool("Animated", m_Animated);
                }
            }
        }

        /// <summary>
        /// Uses the same precedence as IsInteractable: with a cTouchListener the Button is left
        /// untouched, and with neither nothing changes.
        /// </summary>
        public void SetInteractable(bool state)
        {
            cTouchListener touchListener = this.GetInstance<cTouchListener>();
            if (touchListener != null)
            {
                touchListener.SetInteractable(state);
                return;
            }

            Button button = this.GetInstance<Button>();
            if (button != null)
            {
                button.interactable = state;
            }
        }

        public void SetLabel()
        {
            cDynamicLabel label = this.GetInstance<cDynamicLabel>();

            if (label == null)
                return;

            label.m_bDoNotTranslate = this.m_bDoNotTranslate;
            label._Caption = this.m_ButtonLabel_EN;
            label.Refresh();
        }

        /// <summary>
        /// Builds the content instance during initialisation instead of on first access.
        /// </summary>
        protected override void OnInitialise()
        {
            this.GetInstance();
        }

        /// <summary>
        /// The label is set first, then Invoke is hooked to exactly one input source: the
        /// cTouchListener if present, otherwise the Button's onClick.
        /// </summary>
        protected override void OnInstanceCreated()
        {
            base.OnInstanceCreated();
            this.SetLabel();

            cTouchListener touchListener = this.GetInstance<cTouchListener>();
            if (touchListener != null)
            {
                touchListener.RegisterListener(Invoke);
                return;
            }

            Button button = this.GetInstance<Button>();
            if (button != null)
            {
                button.onClick.AddListener(Invoke);

                return;
            }
        }
    }
}
