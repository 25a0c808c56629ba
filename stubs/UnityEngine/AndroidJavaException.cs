// Stand-in for Unity's AndroidJavaException (the engine is not in this build); see README.
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}
}
