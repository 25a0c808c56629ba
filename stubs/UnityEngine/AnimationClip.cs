// Stand-in for Unity's AnimationClip (the engine is not in this build); see README.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float frameRate = 60f;
		public float length = 1f;
		// As the asset says; a clip that does not loop counts as finished at once.
		public bool isLooping;
	}
}
