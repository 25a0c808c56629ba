// Stand-in for Unity's ScreenOrientation (the engine is not in this build); see README.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Portrait = 1,
		LandscapeLeft = 3,
	}
}
