// Stand-in for Unity's TextureWrapMode (the engine is not in this build); see README.
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat,
		Clamp,
	}
}
