// Stand-in for Unity's UIBehaviour (the engine is not in this build); see README.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}
