// Stand-in for Unity's TextureFormat (the engine is not in this build); see README.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
	}
}
