// Stand-in for UnityEngine.Screen (Unity 4 API): a fixed 1280x720 landscape screen; what the game sets
// is kept.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }
	}
}
