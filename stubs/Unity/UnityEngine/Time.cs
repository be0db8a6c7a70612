// Stand-in for UnityEngine.Time (Unity 4 API). The player loop steps a fixed frame time
// (EngineLoop.FrameTime); deltaTime and time are that step scaled by timeScale, realtimeSinceStartup
// counts the unscaled steps.
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(float step)
		{
			deltaTime = step * s_TimeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
			++frameCount;
		}

		internal static void Reset()
		{
			s_TimeScale = 1f;
			deltaTime = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
