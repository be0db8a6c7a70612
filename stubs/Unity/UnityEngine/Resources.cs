// Stand-in for UnityEngine.Resources (Unity 4 API): loads what lies under the folder Resources/ of the
// game (the folder that the environment variable GAME_RESOURCES names, else the first folder named
// Resources found upward from the current folder or from this program's folder). A path is matched
// without regard to case and without its file ending. A GameObject (or a component of one) comes
// from a view file, "<path>.view" (see ViewLoader); a TextAsset from any other file. Missing art
// (textures, materials, audio, fonts, atlases, effects, models) is a blank placeholder of the type
// asked for; a missing text file is null. What is loaded is kept and handed out again.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static string s_Root;

		/// <summary>Not Unity API: the folder that Load reads.</summary>
		public static string RootFolder
		{
			get
			{
				if (s_Root == null)
					s_Root = FindRoot();
				return s_Root;
			}
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			bool wantsObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (wantsObject)
			{
				GameObject go = LoadView(path);
				if (go != null)
					return type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				TextAsset text = LoadText(path);
				if (text != null || type == typeof(TextAsset))
					return text;
			}
			if (type == typeof(Object))
				return null;

			string key = type.FullName + ":" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached))
				return cached;
			string name = Path.GetFileName(path);
			Object placeholder;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogWarning("Resources.Load: no view for '" + path + "', a blank placeholder stands in");
				GameObject go = new GameObject(name, true);
				placeholder = type == typeof(GameObject) ? go : (Object)go.AddComponent(type);
			}
			else
			{
				placeholder = (Object)Activator.CreateInstance(type, true);
				placeholder.name = name;
			}
			s_Cache[key] = placeholder;
			return placeholder;
		}

		public static void UnloadUnusedAssets()
		{
		}

		internal static void Reset()
		{
			s_Cache.Clear();
		}

		static GameObject LoadView(string path)
		{
			string key = "view:" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached))
				return (GameObject)cached;
			string file = FindFile(path, true);
			if (file == null)
				return null;
			GameObject go = ViewLoader.Load(file);
			s_Cache[key] = go;
			return go;
		}

		static TextAsset LoadText(string path)
		{
			string key = "text:" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached))
				return (TextAsset)cached;
			string file = FindFile(path, false);
			if (file == null)
				return null;
			TextAsset text = new TextAsset();
			text.name = Path.GetFileName(path);
			text.m_Bytes = File.ReadAllBytes(file);
			s_Cache[key] = text;
			return text;
		}

		/// <summary>Not Unity API: the file for a resource path, or null.</summary>
		public static string FindFile(string path, bool view)
		{
			string dir = RootFolder;
			if (dir == null)
				return null;
			string[] parts = path.Replace('\\', '/').Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < parts.Length - 1; ++i)
			{
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
				{
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						next = d;
						break;
					}
				}
				if (next == null)
					return null;
				dir = next;
			}
			if (parts.Length == 0)
				return null;
			foreach (string f in Directory.GetFiles(dir))
			{
				string ext = Path.GetExtension(f);
				if (string.Equals(ext, ".view", StringComparison.OrdinalIgnoreCase) != view)
					continue;
				if (string.Equals(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase))
					return f;
			}
			return null;
		}

		static string FindRoot()
		{
			string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
			if (!string.IsNullOrEmpty(env))
				return env;
			foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "Resources");
					if (Directory.Exists(candidate))
						return candidate;
				}
			}
			return null;
		}
	}
}
