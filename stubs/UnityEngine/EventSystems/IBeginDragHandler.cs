// Stand-in for Unity's IBeginDragHandler (the engine is not in this build); see README.
namespace UnityEngine.EventSystems
{
	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
