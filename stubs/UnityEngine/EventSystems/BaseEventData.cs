// Stand-in for Unity's BaseEventData (the engine is not in this build); see README.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}
}
