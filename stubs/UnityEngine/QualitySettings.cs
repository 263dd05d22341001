// Stands in for UnityEngine.QualitySettings: the named quality levels and the current one.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level = 2;

		public static string[] names { get { return new string[] { "low", "medium", "high" }; } }
		public static int vSyncCount;

		static QualitySettings() { EngineHost.onReset += () => { level = 2; vSyncCount = 0; }; }

		public static void SetQualityLevel(int _index) { level = Mathf.Clamp(_index, 0, names.Length - 1); }
	}
}
