// Stand-in for Unity's Canvas (the engine is not in this build); see README.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}
}
