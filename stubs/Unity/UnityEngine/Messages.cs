// Part of the Unity engine stand-in (not Unity API): calls a script's methods by name through
// reflection, as Unity does for its messages (Awake, Update, ...), SendMessage, Invoke and
// StartCoroutine(string). A method of any access, declared in the class or a base class, is found;
// a method that returns IEnumerator is started as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// The methods of that name with no or one parameter, most derived first.
		static MethodInfo[] Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(key, out found))
					return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						list.Add(m);
				}
			}
			found = list.ToArray();
			lock (s_Cache)
				s_Cache[key] = found;
			return found;
		}

		static MethodInfo Pick(Type type, string name, object value, bool withValue)
		{
			MethodInfo noArg = null;
			foreach (MethodInfo m in Find(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (noArg == null)
						noArg = m;
				}
				else if (withValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					return m;
			}
			return noArg;
		}

		static object Invoke(MonoBehaviour target, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// SendMessage: every script on the object that has the method receives it.
		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				MethodInfo m = Pick(mb.GetType(), name, value, true);
				if (m == null)
					continue;
				received = true;
				StartIfRoutine(mb, Invoke(mb, m, value));
			}
			return received;
		}

		internal static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = Pick(mb.GetType(), name, null, false);
			if (m != null)
				StartIfRoutine(mb, Invoke(mb, m, null));
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Pick(mb.GetType(), name, null, false);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			StartIfRoutine(mb, Invoke(mb, m, null));
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Pick(mb.GetType(), name, value, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
				return null;
			return Invoke(mb, m, value) as IEnumerator;
		}

		static void StartIfRoutine(MonoBehaviour mb, object result)
		{
			IEnumerator routine = result as IEnumerator;
			if (routine != null && !mb.m_Destroyed)
				mb.StartCoroutine(routine);
		}
	}
}
