// Stand-in for the engine's Input: the host sets the mouse, the touches and the keys; the edges
// (Down, Up) hold for the one frame in which the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly bool[] buttons = new bool[3];
		static readonly bool[] buttonsBefore = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		static Touch[] touches = new Touch[0];
		static float scroll;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touches.Length; } }
		public static bool multiTouchEnabled { get; set; } = true;

		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonsBefore[button]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0f; }

		/// <summary>Host side: where the mouse is and whether its left button is held.</summary>
		public static void SetMouse(Vector2 position, bool pressed)
		{
			mousePosition = new Vector3(position.x, position.y, 0f);
			buttons[0] = pressed;
		}
		/// <summary>Host side: the touches of this frame.</summary>
		public static void SetTouches(params Touch[] current) { touches = current ?? new Touch[0]; }
		/// <summary>Host side: a key held or let go.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held) keys.Add(key);
			else keys.Remove(key);
		}
		/// <summary>Host side: the scroll wheel this frame.</summary>
		public static void SetScroll(float value) { scroll = value; }

		internal static void BeginFrame() { }
		internal static void EndFrame()
		{
			for (int i = 0; i < buttons.Length; i++) buttonsBefore[i] = buttons[i];
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
		}
		internal static void Reset()
		{
			for (int i = 0; i < buttons.Length; i++) buttons[i] = buttonsBefore[i] = false;
			keys.Clear();
			keysBefore.Clear();
			touches = new Touch[0];
			scroll = 0f;
			mousePosition = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, F = 102, Home = 278,
		RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
	}
}
