// Stand-in for UnityEngine.QualitySettings (Unity 4 API): the chosen quality level, kept.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_Level;

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			s_Level = index;
		}
	}
}
