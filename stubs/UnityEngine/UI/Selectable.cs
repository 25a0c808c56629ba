// Stand-in for Unity's Selectable (the engine is not in this build); see README.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public bool interactable = true;

		protected bool IsInteractable()
		{
			return interactable && isActiveAndEnabled;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (IsInteractable())
			{
				DoStateTransition(SelectionState.Pressed, false);
			}
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			DoStateTransition(IsInteractable() ? SelectionState.Normal : SelectionState.Disabled, false);
		}

		/// <summary>
		/// Empty body: unlike Unity, no color, sprite or animation transition happens.
		/// </summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
		}

		protected enum SelectionState
		{
			Normal,
			Highlighted,
			Pressed,
			Disabled,
		}
	}
}
