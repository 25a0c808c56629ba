// Stand-in for Unity's Screen (UnityEngine is not in this build); see README.

namespace UnityEngine
{
	public static class Screen
	{
		static int s_Width = 1080;
		static int s_Height = 1920;

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		public static ScreenOrientation orientation = ScreenOrientation.Portrait;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}

		internal static void Reset()
		{
			s_Width = 1080;
			s_Height = 1920;
			orientation = ScreenOrientation.Portrait;
		}
	}
}
