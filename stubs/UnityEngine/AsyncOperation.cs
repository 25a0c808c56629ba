// Stand-in for Unity's AsyncOperation (UnityEngine is not in this build); see README.

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_Progress; }
		}

		public bool allowSceneActivation { get; set; } = true;

		public int priority { get; set; }
	}
}
