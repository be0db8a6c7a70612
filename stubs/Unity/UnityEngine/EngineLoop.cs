// Stand-in for the Unity engine's player loop. Not Unity API: the entry that the host program and the
// tests call. Step() runs one frame as Unity orders it: Start, Update, coroutines, Invoke timers,
// LateUpdate, end-of-frame coroutines, destruction at the end of the frame, then a pending
// Application.LoadLevel (the old scene's objects go, those kept by DontDestroyOnLoad stay, and
// LevelLoaded lets the host create the new scene's frame object), then a pending Application.Quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
		}

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();
		static string s_PendingLevel;

		/// <summary>Seconds of unscaled time that one Step advances.</summary>
		public static float FrameTime = 1f / 30f;

		/// <summary>Called with the scene's name when Application.LoadLevel has cleared the old scene.</summary>
		public static Action<string> LevelLoaded;

		/// <summary>Every line that Debug writes, with its kind.</summary>
		public static event Action<LogType, string> LogWritten;

		/// <summary>True once Application.Quit has run its end of frame: the host stops stepping.</summary>
		public static bool HasQuit { get; private set; }

		/// <summary>
		/// Step never calls FixedUpdate or OnGUI and runs no physics step, though Unity's loop does
		/// all of these each frame, so code that relies on them never runs here.
		/// </summary>
		public static void Step()
		{
			Time.BeginFrame(FrameTime);
			Input.BeginFrame();

			// Scripts made during this frame start in the next one, so one list serves the frame.
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (Runs(b) && !b.m_Started)
				{
					b.m_Started = true;
					Messages.CallLifecycle(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (Runs(b) && b.m_Started)
					Messages.CallLifecycle(b, "Update");
			}
			ResumeCoroutines(false);
			RunInvokes();
			foreach (MonoBehaviour b in behaviours)
			{
				if (Runs(b) && b.m_Started)
					Messages.CallLifecycle(b, "LateUpdate");
			}
			ResumeCoroutines(true);
			ProcessDestroys();

			if (s_PendingLevel != null)
				LoadPendingLevel();

			Input.EndFrame();
			if (Application.s_QuitRequested && !HasQuit)
				Quit();
		}

		/// <summary>Clears every object, timer and flag, as at the start of a fresh run (tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_DestroyQueue.Clear();
			s_DelayedDestroy.Clear();
			s_PendingLevel = null;
			HasQuit = false;
			Application.s_QuitRequested = false;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
		}

		internal static void Log(LogType type, string line)
		{
			Action<LogType, string> handler = LogWritten;
			if (handler != null)
				handler(type, line);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return s_Objects.ToArray().Where(go => !go.m_Destroyed);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
						list.Add(mb);
				}
			}
			return list;
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.m_Destroyed && b.m_Awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static Type FindType(string name)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null)
					return t;
			}
			return null;
		}

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		// A component added to an object that is active in the scene wakes at once.
		internal static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_Awoken)
				return;
			mb.m_Awoken = true;
			Messages.CallLifecycle(mb, "Awake");
			if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				Messages.CallLifecycle(mb, "OnEnable");
		}

		// Objects of the subtree that became active wake and enable; those that stopped being active
		// disable and lose their coroutines.
		internal static void ApplyActivation(List<GameObject> subtree, bool[] before)
		{
			for (int i = 0; i < subtree.Count; ++i)
			{
				GameObject go = subtree[i];
				if (go.m_IsAsset || go.m_Destroyed)
					continue;
				bool now = go.activeInHierarchy;
				if (now == before[i])
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed)
						continue;
					if (now)
					{
						if (!mb.m_Awoken)
							Activate(mb);
						else if (mb.enabled)
							Messages.CallLifecycle(mb, "OnEnable");
					}
					else
					{
						if (mb.m_Awoken && mb.enabled)
							Messages.CallLifecycle(mb, "OnDisable");
						StopCoroutines(mb, co => true);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || mb.m_Destroyed || mb.gameObject.m_IsAsset || !mb.gameObject.activeInHierarchy)
				return;
			Messages.CallLifecycle(mb, mb.enabled ? "OnEnable" : "OnDisable");
		}

		// A copied or loaded tree becomes part of the scene: its active objects wake.
		internal static void AdoptIntoScene(GameObject root)
		{
			List<GameObject> subtree = new List<GameObject>();
			root.transform.CollectSubtree(subtree);
			foreach (GameObject go in subtree)
			{
				go.m_IsAsset = false;
				Register(go);
			}
			foreach (GameObject go in subtree)
			{
				if (!go.activeInHierarchy || go.m_Destroyed)
					continue;
				foreach (Component c in go.m_Components.ToArray())
					Activate(c);
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (t > 0f)
			{
				s_DelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
				return;
			}
			if (obj.m_DestroyQueued)
				return;
			obj.m_DestroyQueued = true;
			s_DestroyQueue.Add(obj);
		}

		static void ProcessDestroys()
		{
			for (int i = s_DelayedDestroy.Count - 1; i >= 0; --i)
			{
				if (Time.time >= s_DelayedDestroy[i].Value)
				{
					QueueDestroy(s_DelayedDestroy[i].Key, 0f);
					s_DelayedDestroy.RemoveAt(i);
				}
			}
			while (s_DestroyQueue.Count > 0)
			{
				Object[] queue = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object obj in queue)
					DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> subtree = new List<GameObject>();
				go.transform.CollectSubtree(subtree);
				foreach (GameObject g in subtree)
				{
					if (!g.activeInHierarchy || g.m_IsAsset)
						continue;
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_Awoken && mb.enabled && !mb.m_Destroyed)
							Messages.CallLifecycle(mb, "OnDisable");
					}
				}
				foreach (GameObject g in subtree)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
							Messages.CallLifecycle(mb, "OnDestroy");
					}
				}
				Transform parent = go.transform.m_Parent;
				if (parent != null)
					parent.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				foreach (GameObject g in subtree)
				{
					foreach (Component c in g.m_Components)
						Forget(c);
					g.m_Destroyed = true;
					s_Objects.Remove(g);
				}
			}
			else if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
					return;
				}
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.m_Awoken && !comp.gameObject.m_IsAsset)
				{
					if (mb.enabled && comp.gameObject.activeInHierarchy)
						Messages.CallLifecycle(mb, "OnDisable");
					// No check here stops removing a component that another component's
					// RequireComponent needs, whereas Unity refuses that removal and logs an
					// error.
					Messages.CallLifecycle(mb, "OnDestroy");
				}
				comp.gameObject.m_Components.Remove(comp);
				Forget(comp);
			}
			else
				obj.m_Destroyed = true;
		}

		static void Forget(Component c)
		{
			c.m_Destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			StopCoroutines(mb, co => true);
			s_Invokes.RemoveAll(e => e.owner == mb);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (ReferenceEquals(c.m_Owner, owner) && which(c))
				{
					c.m_Done = true;
					s_Coroutines.Remove(c);
				}
			}
		}

		static void Advance(Coroutine c)
		{
			c.m_LastFrame = Time.frameCount;
			while (!c.m_Done)
			{
				if (c.m_Stack.Count == 0)
				{
					c.m_Done = true;
					break;
				}
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.m_Done = true;
					break;
				}
				if (c.m_Done)
					break;
				if (!moved)
				{
					c.m_Stack.Pop();
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					c.m_Stack.Push(nested);
					continue;
				}
				c.m_Waiting = y;
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null)
					c.m_ResumeTime = Time.time + wait.m_Seconds;
				return;
			}
			s_Coroutines.Remove(c);
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done)
					continue;
				if (c.m_Owner.m_Destroyed)
				{
					c.m_Done = true;
					s_Coroutines.Remove(c);
					continue;
				}
				object w = c.m_Waiting;
				bool ready;
				if (w is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame || c.m_LastFrame == Time.frameCount)
					ready = false;
				else if (w is WaitForSeconds)
					ready = Time.time >= c.m_ResumeTime;
				else if (w is Coroutine)
					ready = ((Coroutine)w).m_Done;
				else if (w is WWW)
					ready = ((WWW)w).isDone;
				else
					ready = true;
				if (ready)
					Advance(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.due = Time.time + time;
			e.repeat = repeat;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_Invokes.Exists(e => e.owner == owner && e.method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e) || Time.time < e.due)
					continue;
				if (e.repeat < 0f)
					s_Invokes.Remove(e);
				else
					e.due += Math.Max(e.repeat, 0.0001f);
				if (!e.owner.m_Destroyed)
					Messages.Call(e.owner, e.method);
			}
		}

		internal static void RequestLevel(string name)
		{
			s_PendingLevel = name;
		}

		static void LoadPendingLevel()
		{
			string name = s_PendingLevel;
			s_PendingLevel = null;
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad)
					DestroyNow(go);
			}
			Application.loadedLevelName = name;
			Debug.Log("Loading scene " + name);
			// Only the host is told of the new scene: OnLevelWasLoaded, which Unity sends to
			// scripts after a level loads, is never called in this stub.
			if (LevelLoaded != null)
				LevelLoaded(name);
		}

		static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.m_Awoken && !b.m_Destroyed)
					Messages.CallLifecycle(b, "OnApplicationQuit");
			}
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && go.transform.m_Parent == null)
					DestroyNow(go);
			}
			PlayerPrefs.Save();
			HasQuit = true;
		}
	}
}
