// Stand-in for Unity's MonoBehaviour (UnityEngine is not in this build); see README.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Live;
		internal bool m_Started;
		internal bool m_StartQueued;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			Engine.s_Coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.s_Coroutines)
			{
				if (co.m_Owner == this)
				{
					co.m_Done = true;
				}
			}
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (Engine.FindMethod(GetType(), methodName) == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Engine.s_Invokes.Add(new Engine.InvokeEntry(this, methodName, Time.s_Time + time, repeatRate));
		}

		public void CancelInvoke()
		{
			foreach (Engine.InvokeEntry e in Engine.s_Invokes)
			{
				if (e.m_Owner == this)
				{
					e.m_Cancelled = true;
				}
			}
		}
	}
}
