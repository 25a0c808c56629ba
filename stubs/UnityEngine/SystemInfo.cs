// Stand-in for Unity's SystemInfo (the engine is not in this build); see README.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 6.0 / API-23"; } }
	}
}
