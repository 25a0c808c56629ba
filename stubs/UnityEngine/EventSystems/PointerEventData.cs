// Stand-in for Unity's PointerEventData (the engine is not in this build); see README.
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public InputButton button;

		public enum InputButton
		{
			Left,
			Right,
			Middle,
		}
	}
}
