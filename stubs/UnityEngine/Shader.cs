// Stand-in for Unity's Shader (the engine is not in this build); see README.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static int globalMaximumLOD;
	}
}
