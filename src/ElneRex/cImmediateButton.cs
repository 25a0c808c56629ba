/*
 * A Button that invokes onClick as soon as the pointer goes down, instead of on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ElneRex
{
    public class cImmediateButton : Button
    {
        private bool m_PressPending;

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);
            // The flag is true only inside OnPointerDown for the left button, so onClick fires
            // once for that press and not for other transitions to Pressed.
            if (state == SelectionState.Pressed && m_PressPending)
            {
                m_PressPending = false;
                onClick.Invoke();
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            m_PressPending = eventData.button == PointerEventData.InputButton.Left;
            base.OnPointerDown(eventData);
            m_PressPending = false;
        }

        /// <summary>
        /// Left empty so the release click does not invoke onClick a second time.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
