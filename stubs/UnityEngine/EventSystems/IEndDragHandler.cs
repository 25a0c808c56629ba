// Stand-in for Unity's IEndDragHandler (the engine is not in this build); see README.
namespace UnityEngine.EventSystems
{
	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
