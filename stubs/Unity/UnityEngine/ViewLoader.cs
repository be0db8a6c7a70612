// Part of the Unity engine stand-in (not Unity API): builds a prefab from a view file. A prefab ships
// as a small text file, Resources/<path>.view, holding only what the code looks up or binds. One
// line an item; the number of leading tabs gives its depth:
//
//   Name              an object. The first line is the root; an object one tab deeper than another
//                     object is its child. "!Name" starts inactive.
//   +Type             a component (the class name) on the object one tab less deep. "+Transform" is
//                     the object's own transform.
//   .field = value    a field (or settable property) of the component or object one tab less deep.
//   # ...             a comment; blank lines are skipped.
//
// Values: numbers; true/false; enum names (A|B for flags); text as it stands, or "..." to keep spaces
// (with \n, \" and \\); (x, y), (x, y, z), (x, y, z, w) for vectors, quaternions, colours (r, g, b[, a])
// and rects (x, y, width, height); [a, b, c] for arrays and lists; null; @ for the root object and
// @Child/Grandchild for an object of the view by its path of names (a field of a component type takes
// that object's component of the field's type; @Path:Type names the component); view:UI/Other for
// another view (its root object, or its component of the field's type).
// A loaded view is an asset: its scripts do not wake until Object.Instantiate copies it into the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class ViewLoader
	{
		sealed class Assignment
		{
			public object target;
			public string field;
			public string value;
			public int line;
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		public static GameObject Load(string file)
		{
			string[] lines = File.ReadAllLines(file, Encoding.UTF8);
			List<object> slots = new List<object>();
			List<Assignment> assignments = new List<Assignment>();
			GameObject root = null;
			for (int i = 0; i < lines.Length; ++i)
			{
				string raw = lines[i];
				int depth = 0;
				while (depth < raw.Length && raw[depth] == '\t')
					++depth;
				string text = raw.Substring(depth).Trim();
				if (text.Length == 0 || text[0] == '#')
					continue;
				object owner = depth > 0 && depth - 1 < slots.Count ? slots[depth - 1] : null;
				if (depth > 0 && owner == null)
					throw Error(file, i, "nothing one tab less deep to belong to");
				object item;
				if (text[0] == '.')
				{
					int eq = text.IndexOf('=');
					if (eq < 0)
						throw Error(file, i, "a field line needs '='");
					Assignment a = new Assignment();
					a.target = owner;
					a.field = text.Substring(1, eq - 1).Trim();
					a.value = text.Substring(eq + 1).Trim();
					a.line = i;
					assignments.Add(a);
					continue;
				}
				if (text[0] == '+')
				{
					GameObject go = owner as GameObject;
					if (go == null)
						throw Error(file, i, "a component belongs to an object");
					Type type = ResolveType(text.Substring(1).Trim());
					if (type == null || !typeof(Component).IsAssignableFrom(type))
						throw Error(file, i, "no component class '" + text.Substring(1).Trim() + "'");
					item = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				}
				else
				{
					bool inactive = text[0] == '!';
					string name = inactive ? text.Substring(1).Trim() : text;
					GameObject go = new GameObject(name, true);
					go.m_ActiveSelf = !inactive;
					if (depth == 0)
					{
						if (root != null)
							throw Error(file, i, "a view has one root object");
						root = go;
					}
					else
					{
						Transform parent = owner is GameObject ? ((GameObject)owner).transform : null;
						if (parent == null)
							throw Error(file, i, "an object's parent is an object");
						go.transform.m_Parent = parent;
						parent.m_Children.Add(go.transform);
					}
					item = go;
				}
				while (slots.Count > depth)
					slots.RemoveAt(slots.Count - 1);
				slots.Add(item);
			}
			if (root == null)
				throw Error(file, 0, "no root object");
			foreach (Assignment a in assignments)
			{
				try
				{
					Assign(a.target, a.field, a.value, root);
				}
				catch (Exception e)
				{
					throw Error(file, a.line, e.Message);
				}
			}
			return root;
		}

		static FormatException Error(string file, int line, string what)
		{
			return new FormatException(file + ":" + (line + 1) + ": " + what);
		}

		internal static Type ResolveType(string name)
		{
			Type found;
			lock (s_Types)
			{
				if (s_Types.TryGetValue(name, out found))
					return found;
			}
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = asm.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = Array.FindAll(e.Types, t => t != null);
				}
				foreach (Type t in types)
				{
					// Only components count: the process may hold other types of the same name.
					if (!typeof(Component).IsAssignableFrom(t))
						continue;
					if (t.FullName == name || (t.Name == name && !t.IsNested && found == null))
						found = t;
				}
			}
			if (found != null)
			{
				lock (s_Types)
					s_Types[name] = found;
			}
			return found;
		}

		static void Assign(object target, string name, string value, GameObject root)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, Parse(value, f.FieldType, root));
					return;
				}
				PropertyInfo p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite)
				{
					p.SetValue(target, Parse(value, p.PropertyType, root));
					return;
				}
			}
			throw new FormatException("no field '" + name + "' on " + target.GetType().Name);
		}

		// Also read by the PlayMaker replacement for the field values of its state machine files.
		internal static object Parse(string value, Type type, GameObject root)
		{
			if (value == "null" && !type.IsValueType)
				return null;
			if (type == typeof(string))
				return Unquote(value);
			if (type.IsEnum)
				return Enum.Parse(type, value.Replace('|', ','));
			if (type == typeof(bool))
				return bool.Parse(value);
			if (type.IsPrimitive)
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type))
				return Reference(value, type, root);
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<string> items = SplitList(value);
				IList list = type.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; ++i)
				{
					object item = Parse(items[i], et, root);
					if (type.IsArray)
						list[i] = item;
					else
						list.Add(item);
				}
				return list;
			}
			float[] n = Numbers(value);
			if (type == typeof(Vector2))
				return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3))
				return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
			if (type == typeof(Vector4))
				return new Vector4(n[0], n[1], n[2], n[3]);
			if (type == typeof(Quaternion))
				return new Quaternion(n[0], n[1], n[2], n[3]);
			if (type == typeof(Color))
				return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
			if (type == typeof(Rect))
				return new Rect(n[0], n[1], n[2], n[3]);
			throw new FormatException("cannot read a value of type " + type.Name);
		}

		static float[] Numbers(string value)
		{
			string inner = value.Trim();
			if (!inner.StartsWith("(") || !inner.EndsWith(")"))
				throw new FormatException("expected (x, y, ...), got " + value);
			string[] parts = inner.Substring(1, inner.Length - 2).Split(',');
			float[] n = new float[parts.Length];
			for (int i = 0; i < parts.Length; ++i)
				n[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
			return n;
		}

		static object Reference(string value, Type type, GameObject root)
		{
			GameObject go;
			string componentName = null;
			if (value.StartsWith("view:"))
				go = Resources.Load<GameObject>(value.Substring(5).Trim());
			else if (value.StartsWith("@"))
			{
				string path = value.Substring(1);
				int colon = path.IndexOf(':');
				if (colon >= 0)
				{
					componentName = path.Substring(colon + 1).Trim();
					path = path.Substring(0, colon);
				}
				path = path.Trim().Trim('/');
				Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
				if (t == null)
					throw new FormatException("no object '" + path + "' in the view");
				go = t.gameObject;
			}
			else
				throw new FormatException("expected @path, view:path or null, got " + value);
			if (go == null)
				return null;
			if (componentName != null)
			{
				Type ct = ResolveType(componentName);
				Component c = ct == null ? null : go.GetComponent(ct);
				if (c == null)
					throw new FormatException("no component " + componentName + " on " + go.name);
				return c;
			}
			if (type.IsAssignableFrom(typeof(GameObject)))
				return go;
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component c = go.GetComponent(type);
				if (c == null)
					throw new FormatException("no " + type.Name + " on " + go.name);
				return c;
			}
			throw new FormatException("cannot point a " + type.Name + " at an object");
		}

		static string Unquote(string value)
		{
			if (value.Length < 2 || value[0] != '"' || value[value.Length - 1] != '"')
				return value;
			StringBuilder sb = new StringBuilder();
			for (int i = 1; i < value.Length - 1; ++i)
			{
				char c = value[i];
				if (c == '\\' && i + 1 < value.Length - 1)
				{
					char e = value[++i];
					sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e);
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		// Splits "[a, (1, 2), "x, y"]" at the commas that stand outside brackets and quotes (the
		// PlayMaker replacement's state machine files use it too).
		internal static List<string> SplitList(string value)
		{
			string inner = value.Trim();
			if (!inner.StartsWith("[") || !inner.EndsWith("]"))
				throw new FormatException("expected [a, b, ...], got " + value);
			inner = inner.Substring(1, inner.Length - 2);
			List<string> items = new List<string>();
			int level = 0;
			bool quoted = false;
			int start = 0;
			for (int i = 0; i < inner.Length; ++i)
			{
				char c = inner[i];
				if (c == '\\' && quoted)
					++i;
				else if (c == '"')
					quoted = !quoted;
				else if (!quoted && (c == '(' || c == '['))
					++level;
				else if (!quoted && (c == ')' || c == ']'))
					--level;
				else if (!quoted && level == 0 && c == ',')
				{
					items.Add(inner.Substring(start, i - start).Trim());
					start = i + 1;
				}
			}
			string last = inner.Substring(start).Trim();
			if (last.Length > 0 || items.Count > 0)
				items.Add(last);
			return items;
		}
	}
}
