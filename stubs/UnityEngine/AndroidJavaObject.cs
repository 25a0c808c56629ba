// Stand-in for Unity's AndroidJavaObject (the engine is not in this build); see README. There is no Java VM here.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className)
		{
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType GetStatic<ReturnType>(string fieldName) { return default(ReturnType); }
	}
}
