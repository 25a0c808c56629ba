// Stand-in for Unity's GameObject (UnityEngine is not in this build); see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal string m_Tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, typeof(Transform))
		{
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, Type transformType)
		{
			m_Name = name;
			Engine.s_GameObjects.Add(this);
			AddBare(transformType);
		}

		internal Component AddBare(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			if (c is Transform)
			{
				m_Transform = (Transform)c;
			}
			m_Components.Add(c);
			if (c is MonoBehaviour)
			{
				Engine.s_Behaviours.Add((MonoBehaviour)c);
			}
			return c;
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf)
				{
					return false;
				}
				Transform p = m_Transform.m_Parent;
				return (object)p == null || p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}

		public string tag
		{
			get { return m_Tag; }
			// The setter takes any string in this stub, unlike Unity, which throws when the tag is
			// not defined in the project's tag list.
			set { m_Tag = value; }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (!componentType.IsInstanceOfType(m_Transform))
				{
					Transform old = m_Transform;
					m_Components.Remove(old);
					AddBare(componentType);
					m_Components.Remove(m_Transform);
					m_Components.Insert(0, m_Transform);
					m_Transform.TakeOver(old);
				}
				return m_Transform;
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null)
				{
					AddComponent(rc.m_Type0);
				}
			}
			Component c = AddBare(componentType);
			if (activeInHierarchy)
			{
				Engine.Refresh(c);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> result = new List<Component>();
			Collect(type, false, true, false, result);
			return result.ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Cast<T>(GetComponents(typeof(T)));
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			Collect(type, true, includeInactive, true, result);
			return result.Count > 0 ? result[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			Collect(type, true, includeInactive, false, result);
			return result.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Cast<T>(GetComponentsInChildren(typeof(T), false));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		public Component GetComponentInParent(Type type)
		{
			Component[] all = GetComponentsInParent(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				t.m_GameObject.Collect(type, false, includeInactive, false, result);
			}
			return result.ToArray();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return Cast<T>(GetComponentsInParent(typeof(T), includeInactive));
		}

		void Collect(Type type, bool children, bool includeInactive, bool firstOnly, List<Component> result)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					result.Add(c);
					if (firstOnly)
					{
						return;
					}
				}
			}
			if (!children)
			{
				return;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				child.m_GameObject.Collect(type, true, includeInactive, firstOnly, result);
				if (firstOnly && result.Count > 0)
				{
					return;
				}
			}
		}

		static T[] Cast<T>(Component[] all)
		{
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
			{
				result[i] = (T)(object)all[i];
			}
			return result;
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				return null;
			}
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in Engine.s_GameObjects)
			{
				if (go.m_Destroyed || go.m_Name != parts[0] || (name.StartsWith("/") && (object)go.m_Transform.m_Parent != null))
				{
					continue;
				}
				Transform t = rest.Length > 0 ? go.m_Transform.Find(rest) : go.m_Transform;
				if ((object)t != null && t.m_GameObject.activeInHierarchy)
				{
					return t.m_GameObject;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in Engine.s_GameObjects)
			{
				if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy)
				{
					result.Add(go);
				}
			}
			return result.ToArray();
		}
	}
}
