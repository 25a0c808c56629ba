// Stand-in for Unity's AndroidJavaClass (the engine is not in this build); see README. There is no Java VM here.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
