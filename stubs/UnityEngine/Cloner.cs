// Stand-in for Unity's Instantiate copying (UnityEngine is not in this build); see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();
		static Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();

		internal static Object Clone(Object original)
		{
			if ((object)original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcGo = original as GameObject;
			if ((object)srcGo == null && original is Component)
			{
				srcGo = ((Component)original).m_GameObject;
			}
			if ((object)srcGo == null)
			{
				Object copy = original.ShallowClone();
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject root = CloneTree(srcGo, null, map, sources);
			foreach (Component src in sources)
			{
				CopyFields(src, map[src], map, 0);
			}
			root.m_Name = srcGo.m_Name + "(Clone)";
			root.m_Transform.m_LocalPosition = srcGo.m_Transform.position;
			root.m_Transform.m_LocalRotation = srcGo.m_Transform.rotation;
			if (root.activeInHierarchy)
			{
				Engine.RefreshTree(root);
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject dst = new GameObject(src.m_Name, src.m_Transform.GetType());
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.m_Tag = src.m_Tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			dst.m_Transform.CopyFrom(src.m_Transform);
			dst.m_Transform.SetParentSilently(parent);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component nc = dst.AddBare(c.GetType());
				if (c is Behaviour)
				{
					((Behaviour)nc).m_Enabled = ((Behaviour)c).m_Enabled;
				}
				map[c] = nc;
				sources.Add(c);
			}
			foreach (Transform child in src.m_Transform.m_Children)
			{
				CloneTree(child.m_GameObject, dst.m_Transform, map, sources);
			}
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in GetFields(src.GetType()))
			{
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			// A null reference stays null in this stub, while Unity's serializer gives a null
			// field of a serializable class, array or list a new empty instance in the copy.
			if (value == null)
			{
				return null;
			}
			object mapped;
			if (value is Object)
			{
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string)
			{
				return value;
			}
			if (depth > 10)
			{
				return null;
			}
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				}
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					r.Add(CopyValue(item, map, depth + 1));
				}
				return r;
			}
			object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(value, o, map, depth + 1);
			return o;
		}

		static List<FieldInfo> GetFields(Type type)
		{
			List<FieldInfo> list;
			if (s_Fields.TryGetValue(type, out list))
			{
				return list;
			}
			list = new List<FieldInfo>();
			Assembly engine = typeof(Object).Assembly;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
				{
					continue;
				}
				bool inEngine = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType, true))
					{
						continue;
					}
					if (inEngine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
					{
						list.Add(f);
					}
				}
			}
			s_Fields[type] = list;
			return list;
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			bool result;
			if (allowCollection && s_Serializable.TryGetValue(t, out result))
			{
				return result;
			}
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				result = true;
			}
			else if (t.IsArray)
			{
				result = allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			}
			else if (t.IsGenericType)
			{
				result = allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0], false);
			}
			else if (t.IsValueType)
			{
				result = t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
			}
			else
			{
				result = t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace != null && t.Namespace.StartsWith("System"));
			}
			if (allowCollection)
			{
				s_Serializable[t] = result;
			}
			return result;
		}
	}
}
