// Stand-in for UnityEngine.Input (Unity 4 API). There is no device: the host program (or a test)
// presses keys and moves and presses the mouse through PressKey and SetMouse, and the game reads them
// in the next frame as Unity would.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly bool[] s_Button = new bool[3];
		static readonly bool[] s_ButtonBefore = new bool[3];
		static readonly bool[] s_ButtonNext = new bool[3];

		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; }
		public static IMECompositionMode imeCompositionMode { get; set; }

		/// <summary>Not Unity API: the key reads as pressed down in the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			lock (s_Queued)
				s_Queued.Add(key);
		}

		/// <summary>Not Unity API: the mouse position and a button's state from the next frame on.</summary>
		public static void SetMouse(Vector3 position, int button, bool pressed)
		{
			mousePosition = position;
			s_ButtonNext[button] = pressed;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Down.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return s_Button[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return s_Button[button] && !s_ButtonBefore[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !s_Button[button] && s_ButtonBefore[button];
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		internal static void BeginFrame()
		{
			lock (s_Queued)
			{
				s_Down.UnionWith(s_Queued);
				s_Queued.Clear();
			}
			for (int i = 0; i < s_Button.Length; ++i)
			{
				s_ButtonBefore[i] = s_Button[i];
				s_Button[i] = s_ButtonNext[i];
			}
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
		}

		internal static void Reset()
		{
			s_Queued.Clear();
			s_Down.Clear();
			for (int i = 0; i < s_Button.Length; ++i)
				s_Button[i] = s_ButtonBefore[i] = s_ButtonNext[i] = false;
			mousePosition = Vector3.zero;
		}
	}
}
