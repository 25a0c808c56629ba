// Stand-in for Unity's Object (UnityEngine is not in this build); see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID = 1;
		internal int m_InstanceID;
		internal string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_Dying;

		public Object()
		{
			m_InstanceID = s_NextID++;
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return m_Name;
		}

		internal virtual void SetName(string value)
		{
			m_Name = value;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		internal static bool IsNull(Object o)
		{
			return (object)o == null || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a);
			bool bn = IsNull(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		internal Object ShallowClone()
		{
			Object o = (Object)MemberwiseClone();
			o.m_InstanceID = s_NextID++;
			o.m_Destroyed = false;
			o.m_Dying = false;
			return o;
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				Engine.s_Destroys.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
			{
				Engine.DestroyNow(obj);
			}
		}

		/// <summary>
		/// This stub's body is empty, so Frame.Reset destroys the target with the rest of the
		/// scene, unlike Unity, which keeps it alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in Engine.s_GameObjects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					result.Add(go);
				}
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c))
					{
						result.Add(c);
					}
				}
			}
			return result.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			Array.Copy(all, result, all.Length);
			return result;
		}
	}
}
