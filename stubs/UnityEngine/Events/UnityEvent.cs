// Stand-in for Unity's UnityEvent (the engine is not in this build); see README.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		// a call the inspector stores (target and method name), kept when the object is cloned
		[Serializable]
		public class PersistentCall
		{
			public Object m_Target;
			public string m_MethodName;
		}

		List<UnityAction> m_Listeners = new List<UnityAction>();
		[SerializeField]
		List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		public void AddListener(UnityAction call)
		{
			m_Listeners.Add(call);
		}

		// Stand-in-only: what UnityEditor.Events.UnityEventTools.AddPersistentListener sets up in the scene.
		public void AddPersistentListener(UnityAction call)
		{
			PersistentCall persistent = new PersistentCall();
			persistent.m_Target = (Object)call.Target;
			persistent.m_MethodName = call.Method.Name;
			m_PersistentCalls.Add(persistent);
		}

		public void Invoke()
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				call.m_Target.GetType().GetMethod(call.m_MethodName, Type.EmptyTypes).Invoke(call.m_Target, null);
			}
			foreach (UnityAction call in m_Listeners.ToArray())
			{
				call();
			}
		}
	}
}
