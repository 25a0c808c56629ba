// Stand-in for Unity's AndroidJavaObject (the engine is not in this build); see README. There is no Java VM here: of the
// Java classes only the RalsaTro plugin's own (stood in with the plugin) is found, and it prints each static call.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		const string PLUGIN_CLASS = "com/elnerex/android/RalsaTro";
		string m_ClassName;

		public AndroidJavaObject(string className)
		{
			if (className != PLUGIN_CLASS)
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
			m_ClassName = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine(m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public ReturnType GetStatic<ReturnType>(string fieldName)
		{
			return default(ReturnType);
		}
	}
}
