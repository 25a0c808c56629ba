// Stand-in for Unity's Animator (the engine is not in this build); see README.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		string m_State = string.Empty;
		float m_StateStart;
		HashSet<string> m_Triggers = new HashSet<string>();
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public void SetTrigger(string name)
		{
			// Triggers are stored but never drive a transition here; Unity's Animator consumes
			// them.
			m_Triggers.Add(name);
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool v;
			m_Bools.TryGetValue(name, out v);
			return v;
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float v;
			m_Floats.TryGetValue(name, out v);
			return v;
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		/// <summary>
		/// layer and normalizedTime are ignored here, unlike Unity.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName;
			m_StateStart = Time.time;
		}

		public void Rebind()
		{
			m_Triggers.Clear();
			m_State = string.Empty;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			RuntimeAnimatorController c = runtimeAnimatorController;
			if (c != null && enabled && !c.loopingStates.Contains(m_State) && (Time.time - m_StateStart) * speed >= c.stateLength)
			{
				Play(c.exitState);
			}
			return new AnimatorStateInfo(m_State);
		}
	}
}
