// Stand-in for Unity's RuntimePlatform (the engine is not in this build); see README.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
	}
}
