/*
 * Caches one manager per type: a lookup checks the cache, then searches the loaded scene, and Get
 * creates a new GameObject holding the component when neither finds one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElneRex
{
	public static class Main
	{
		private static Dictionary<Type, cBaseManager> m_Managers = new Dictionary<Type, cBaseManager>();

		public static T Get<T>() where T : cBaseManager
		{
			T manager = GetIfExists<T>();
			if (manager == null)
			{
				manager = new GameObject(typeof(T).Name).AddComponent<T>();
				m_Managers[typeof(T)] = manager;
			}
			return manager;
		}

		public static T GetIfExists<T>() where T : cBaseManager
		{
			return (T)GetIfExists(typeof(T));
		}

		public static cBaseManager GetIfExists(Type type)
		{
			cBaseManager manager;
			// manager != null uses Unity's destroyed-object check, so a destroyed cached manager
			// falls through to a fresh scene search.
			if (m_Managers.TryGetValue(type, out manager) && manager != null)
			{
				return manager;
			}

			manager = (cBaseManager)UnityEngine.Object.FindObjectOfType(type);
			if (manager != null)
			{
				m_Managers[type] = manager;
				return manager;
			}

			// Drops the stale entry so a failed lookup leaves no destroyed manager cached.
			m_Managers.Remove(type);
			return null;
		}

		public static void Drop(cBaseManager manager)
		{
			List<Type> keys = new List<Type>();
			foreach (KeyValuePair<Type, cBaseManager> entry in m_Managers)
			{
				if (ReferenceEquals(entry.Value, manager))
				{
					keys.Add(entry.Key);
				}
			}

			// Keys are removed after the loop because changing a Dictionary during foreach throws.
			for (int i = 0; i < keys.Count; ++i)
			{
				m_Managers.Remove(keys[i]);
			}
		}
	}
}
