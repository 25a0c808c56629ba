// Stand-in for Unity's Texture (the engine is not in this build); see README.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}
}
