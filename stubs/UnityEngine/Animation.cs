// Stand-in for Unity's Animation (the engine is not in this build); see README.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public AnimationClip clip = new AnimationClip();
		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		public bool isPlaying { get { return false; } }
		public bool Play() { return true; }
		public void Stop() { }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_States.TryGetValue(name, out state))
				{
					state = new AnimationState(clip);
					m_States[name] = state;
				}
				return state;
			}
		}
	}
}
