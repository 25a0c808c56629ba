// Stand-in for Unity's player loop, driven by the host through Frame.Run (UnityEngine is not in this build); see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Frame
	{
		public static void Run(float deltaTime)
		{
			Time.Advance(deltaTime);
			Engine.s_InFrame = true;
			Engine.s_EndOfFrame = false;
			Engine.RunStarts();
			// Only Update and LateUpdate are broadcast by this loop; Unity also sends FixedUpdate
			// on its physics steps, and no FixedUpdate method is ever called here.
			Engine.Broadcast("Update");
			Engine.RunInvokes();
			Engine.RunCoroutines(false);
			Engine.Broadcast("LateUpdate");
			Engine.s_EndOfFrame = true;
			Engine.RunCoroutines(true);
			Engine.RunDestroys();
			Engine.s_InFrame = false;
			Engine.s_EndOfFrame = false;
		}

		public static void Reset()
		{
			// the scene is unloaded as in Unity: its objects get OnDisable and OnDestroy
			foreach (GameObject go in Engine.s_GameObjects.ToArray())
			{
				if ((object)go.m_Transform.m_Parent == null)
				{
					Engine.DestroyNow(go);
				}
			}
			foreach (GameObject go in Engine.s_GameObjects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
				{
					c.m_Destroyed = true;
				}
			}
			Engine.s_GameObjects.Clear();
			Engine.s_Behaviours.Clear();
			Engine.s_PendingStart.Clear();
			Engine.s_Coroutines.Clear();
			Engine.s_Invokes.Clear();
			Engine.s_Destroys.Clear();
			Engine.s_InFrame = false;
			Engine.s_EndOfFrame = false;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Resources.Reset();
		}
	}

	internal static class Engine
	{
		internal class InvokeEntry
		{
			internal MonoBehaviour m_Owner;
			internal string m_Method;
			internal double m_Time;
			internal float m_Rate;
			internal bool m_Cancelled;

			internal InvokeEntry(MonoBehaviour owner, string method, double time, float rate)
			{
				m_Owner = owner;
				m_Method = method;
				m_Time = time;
				m_Rate = rate;
			}
		}

		internal static List<GameObject> s_GameObjects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		internal static List<Object> s_Destroys = new List<Object>();
		internal static bool s_InFrame;
		internal static bool s_EndOfFrame;
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				s_Methods[type] = byName;
			}
			MethodInfo found;
			if (byName.TryGetValue(name, out found))
			{
				return found;
			}
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			byName[name] = found;
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return null;
		}

		internal static void Refresh(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null || mb.m_Destroyed)
			{
				return;
			}
			GameObject go = mb.m_GameObject;
			bool active = go.activeInHierarchy;
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
				if (mb.m_Destroyed)
				{
					return;
				}
				active = go.activeInHierarchy;
			}
			bool live = active && mb.m_Enabled && !go.m_Dying && !mb.m_Dying;
			if (live && !mb.m_Live)
			{
				mb.m_Live = true;
				if (!mb.m_Started && !mb.m_StartQueued)
				{
					mb.m_StartQueued = true;
					s_PendingStart.Add(mb);
				}
				Call(mb, "OnEnable");
			}
			else if (!live && mb.m_Live)
			{
				mb.m_Live = false;
				Call(mb, "OnDisable");
			}
			if (!go.activeInHierarchy)
			{
				mb.StopAllCoroutines();
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				Refresh(c);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (!child.m_GameObject.m_Destroyed)
				{
					RefreshTree(child.m_GameObject);
				}
			}
		}

		internal static void RunStarts()
		{
			while (s_PendingStart.Count > 0)
			{
				MonoBehaviour[] pending = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				foreach (MonoBehaviour mb in pending)
				{
					mb.m_StartQueued = false;
					if (mb.m_Destroyed || mb.m_Started || !mb.m_Live)
					{
						continue;
					}
					mb.m_Started = true;
					IEnumerator routine = Call(mb, "Start") as IEnumerator;
					if (routine != null && !mb.m_Destroyed)
					{
						mb.StartCoroutine(routine);
					}
				}
			}
		}

		internal static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Live && mb.m_Started && !mb.m_Destroyed)
				{
					Call(mb, message);
				}
			}
		}

		internal static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.m_Cancelled || e.m_Owner.m_Destroyed)
				{
					e.m_Cancelled = true;
					continue;
				}
				if (Time.s_Time + 1e-5 < e.m_Time)
				{
					continue;
				}
				if (e.m_Rate > 0f)
				{
					e.m_Time += e.m_Rate;
				}
				else
				{
					e.m_Cancelled = true;
				}
				Call(e.m_Owner, e.m_Method);
			}
			s_Invokes.RemoveAll(e => e.m_Cancelled);
		}

		internal static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && co.Ready(endOfFrame))
				{
					co.Step();
				}
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		internal static void RunDestroys()
		{
			while (s_Destroys.Count > 0)
			{
				Object[] due = s_Destroys.ToArray();
				s_Destroys.Clear();
				foreach (Object o in due)
				{
					DestroyNow(o);
				}
			}
			s_GameObjects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed || obj.m_Dying)
			{
				return;
			}
			obj.m_Dying = true;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if ((object)go != null)
			{
				DestroyGameObject(go);
			}
			else if ((object)comp != null)
			{
				DestroyComponent(comp);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is Transform)
			{
				c.m_Dying = false;
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				Unhook(mb);
			}
			c.m_GameObject.m_Components.Remove(c);
			if ((object)mb != null && mb.m_Awoken)
			{
				Call(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		static void Unhook(MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			mb.CancelInvoke();
			if (mb.m_Live)
			{
				mb.m_Live = false;
				Call(mb, "OnDisable");
			}
		}

		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject go in all)
			{
				go.m_Dying = true;
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour)
					{
						Unhook((MonoBehaviour)c);
					}
				}
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					c.m_Dying = true;
					if ((object)mb != null && mb.m_Awoken)
					{
						Call(mb, "OnDestroy");
					}
				}
			}
			Transform parent = root.m_Transform.m_Parent;
			if ((object)parent != null)
			{
				parent.m_Children.Remove(root.m_Transform);
			}
			foreach (GameObject go in all)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
				{
					c.m_Destroyed = true;
				}
			}
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
			{
				Collect(child.m_GameObject, all);
			}
		}
	}
}
