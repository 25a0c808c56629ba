// Stand-in for Unity's AndroidJNI (the engine is not in this build); see README.
namespace UnityEngine
{
	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}
}
