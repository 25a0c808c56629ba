// Stand-in for Unity's Input, Touch, TouchPhase (UnityEngine is not in this build); see README.

namespace UnityEngine
{
	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static Vector3 s_MousePosition;

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		/// <summary>
		/// Unity's Input has no such setter. In this stub it is the only source of touches: it
		/// copies the array it gets, and null clears the touches.
		/// </summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		public static void SetMousePosition(Vector3 position)
		{
			s_MousePosition = position;
		}

		internal static void Reset()
		{
			s_Touches = new Touch[0];
			s_MousePosition = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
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
