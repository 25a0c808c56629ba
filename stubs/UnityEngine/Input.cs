// Stand-in for Unity's Input, Touch, TouchPhase, KeyCode (UnityEngine is not in this build); see README.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static Vector3 s_MousePosition;
		static List<KeyCode> s_KeysDown = new List<KeyCode>();

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		public static void SetMousePosition(Vector3 position)
		{
			s_MousePosition = position;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_KeysDown.Contains(key);
		}

		public static void SetKeyDown(params KeyCode[] keys)
		{
			s_KeysDown = new List<KeyCode>(keys);
		}

		internal static void EndFrame()
		{
			s_KeysDown.Clear();
		}

		internal static void Reset()
		{
			s_KeysDown.Clear();
			s_Touches = new Touch[0];
			s_MousePosition = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}
}
