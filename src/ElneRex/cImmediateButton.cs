using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ElneRex
{
    public class cImmediateButton : Button
    {
        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            base.DoStateTransition(state, instant);
            if (state == SelectionState.Pressed)
            {
                onClick.Invoke();
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
