// Stand-in for Unity's QualitySettings (the engine is not in this build); see README.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_Level;

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			s_Level = index;
		}
	}
}
