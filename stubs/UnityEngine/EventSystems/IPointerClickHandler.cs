// Stand-in for Unity's IPointerClickHandler (the engine is not in this build); see README.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
