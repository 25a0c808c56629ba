// Stand-in for Unity's Resources (UnityEngine is not in this build); see README.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_Extensions = { ".xml", ".txt", ".json", ".bytes" };
		static List<KeyValuePair<string, Object>> s_Registered = new List<KeyValuePair<string, Object>>();

		public static void Register(string path, Object asset)
		{
			s_Registered.Add(new KeyValuePair<string, Object>(path, asset));
		}

		internal static void Reset()
		{
			s_Registered.Clear();
		}

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>
		/// Unlike Unity, this stub checks objects given to Register first, then loads only
		/// TextAssets from .xml, .txt, .json or .bytes files in a Resources folder beside the
		/// application.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (KeyValuePair<string, Object> kv in s_Registered)
			{
				if (kv.Key == path && systemTypeInstance.IsInstanceOfType(kv.Value) && kv.Value)
				{
					return kv.Value;
				}
			}
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				return null;
			}
			foreach (string ext in s_Extensions)
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file))
				{
					return LoadText(file);
				}
			}
			return null;
		}

		static TextAsset LoadText(string file)
		{
			TextAsset asset = new TextAsset();
			asset.m_Name = Path.GetFileNameWithoutExtension(file);
			asset.m_Bytes = File.ReadAllBytes(file);
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] result = new T[all.Length];
			Array.Copy(all, result, all.Length);
			return result;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> result = new List<Object>();
			string prefix = path.TrimEnd('/');
			foreach (KeyValuePair<string, Object> kv in s_Registered)
			{
				if ((prefix.Length == 0 || kv.Key == prefix || kv.Key.StartsWith(prefix + "/")) && systemTypeInstance.IsInstanceOfType(kv.Value) && kv.Value)
				{
					result.Add(kv.Value);
				}
			}
			string dir = Path.Combine(Root, prefix);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
			{
				List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
				files.Sort(StringComparer.Ordinal);
				foreach (string file in files)
				{
					if (Array.IndexOf(s_Extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
					{
						result.Add(LoadText(file));
					}
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Empty body: nothing is unloaded, unlike Unity.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
