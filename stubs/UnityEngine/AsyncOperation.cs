// Stand-in for Unity's AsyncOperation (UnityEngine is not in this build); see README. Nothing loads, so each operation is done at once.

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}
	}
}
