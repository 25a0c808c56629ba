// Stand-in for Unity's UnityAction (the engine is not in this build); see README.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
