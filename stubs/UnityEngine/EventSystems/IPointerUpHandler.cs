// Stand-in for Unity's IPointerUpHandler (the engine is not in this build); see README.
namespace UnityEngine.EventSystems
{
	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
