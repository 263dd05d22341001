// Stands in for UnityEngine.Time: the frame clock, advanced by EngineHost.Step.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			time = deltaTime = 0f;
			frameCount = 0;
		}

		internal static void Advance(float _dt)
		{
			frameCount++;
			deltaTime = _dt;
			time += deltaTime;
		}
	}
}
