// Stand-in for Unity's IPointerDownHandler (the engine is not in this build); see README.
namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
