// Stand-in for the engine's Time: simulated, stepped by Host with a fixed frame time, so runs repeat.
namespace UnityEngine
{
	/// <summary>
	/// realtimeSinceStartup grows a frame time per Advance after the first, unlike Unity's wall
	/// clock.
	/// </summary>
	public static class Time
	{
		static float unscaled;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedTime { get { return time; } }
		public static float fixedDeltaTime { get { return Host.FrameTime; } }
		public static float realtimeSinceStartup { get { return unscaled; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			if (frameCount > 0)
			{
				deltaTime = Host.FrameTime * timeScale;
				time += deltaTime;
				unscaled += Host.FrameTime;
			}
			else deltaTime = Host.FrameTime * timeScale;
			frameCount++;
		}

		internal static void Reset()
		{
			time = 0f;
			unscaled = 0f;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
