// Stands in for UnityEngine.SystemInfo: the device's facts (settable by the host).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static int systemMemorySize = 4096;

		static SystemInfo() { EngineHost.onReset += () => systemMemorySize = 4096; }
	}
}
