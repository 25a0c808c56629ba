// Stand-in for Unity's AudioClip (the engine is not in this build); see README.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
