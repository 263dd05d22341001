// Stands in for UnityEngine.Application: the app's data, paths and the calls it makes to the device.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string dataFolder;

		/// Where PlayerPrefs and saves go; the host sets it (a fresh temporary folder by default).
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					dataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "engine-" + System.Guid.NewGuid().ToString("N"));
					System.IO.Directory.CreateDirectory(dataFolder);
				}
				return dataFolder;
			}
			set
			{
				dataFolder = value;
				System.IO.Directory.CreateDirectory(value);
				PlayerPrefs.Unload();
			}
		}
		public static string dataPath { get { return persistentDataPath; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string version = "1.0";
		public static string identifier = "com.example.hospital";
		public static int targetFrameRate = -1;

		/// The URLs opened and how often Quit was called, for the host to read.
		public static readonly List<string> openedURLs = new List<string>();
		public static int quitCalls;
		/// The device is online unless the host says otherwise.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		static Application() { EngineHost.onReset += () => { openedURLs.Clear(); quitCalls = 0; targetFrameRate = -1; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }; }

		public static void OpenURL(string _url) { openedURLs.Add(_url); }
		public static void Quit() { quitCalls++; }
	}
}
