// Stand-in for Unity's Time (UnityEngine is not in this build); see README.

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static float s_DeltaTime;
		internal static int s_FrameCount;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Advance(float dt)
		{
			s_DeltaTime = dt;
			s_Time += s_DeltaTime;
			s_FrameCount++;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_DeltaTime = 0f;
			s_FrameCount = 0;
		}
	}
}
