// Stand-in for Unity's Button (the engine is not in this build); see README.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsInteractable())
			{
				onClick.Invoke();
			}
		}

		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}
	}
}
