// Stand-in for Unity's AnimationState (the engine is not in this build); see README.
namespace UnityEngine
{
	public class AnimationState
	{
		float m_Time;
		float m_Stamp;
		float m_Speed = 1f;
		public float length;

		public AnimationState(AnimationClip clip)
		{
			length = clip != null ? clip.length : 1f;
			m_Stamp = Time.time;
		}

		public float time
		{
			get { return m_Time + m_Speed * (Time.time - m_Stamp); }
			set
			{
				m_Time = value;
				m_Stamp = Time.time;
			}
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				time = time;
				m_Speed = value;
			}
		}
	}
}
