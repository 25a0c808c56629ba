// Stand-in for Unity's Animation (the engine is not in this build); see README.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public AnimationClip clip = new AnimationClip();
		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		bool m_Playing;

		// A looping clip plays until stopped; any other counts as finished at once.
		public bool isPlaying
		{
			get { return m_Playing && clip != null && clip.isLooping; }
		}

		/// <summary>
		/// Always true; Unity returns false with no clip.
		/// </summary>
		public bool Play()
		{
			m_Playing = true;
			return true;
		}

		public void Stop()
		{
			m_Playing = false;
		}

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
