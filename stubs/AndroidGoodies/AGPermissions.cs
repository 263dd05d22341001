// Stands in for the Android permissions of the AndroidGoodies plugin
// (DeadMosquito.AndroidGoodies.AGPermissions): it answers from the device's state, which the host sets:
// whether the permissions are granted already, what the system's dialog answers, and whether a denial may be
// asked again. A fresh start of the engine is a device that has granted them.
using System;

namespace DeadMosquito.AndroidGoodies
{
	public static class AGPermissions
	{
		public enum PermissionStatus
		{
			Granted,
			Denied,
		}

		public class PermissionRequestResult
		{
			public PermissionStatus Status;
			public bool ShouldShowRequestPermissionRationale;
		}

		/// The device's state: whether the permissions are granted, what the system's dialog answers, and
		/// whether a denial may be asked again (false: the user chose that the system asks no more).
		public static bool granted = true;
		public static PermissionStatus dialogAnswer = PermissionStatus.Granted;
		public static bool askAgain = true;

		static AGPermissions() { UnityEngine.EngineHost.onReset += () => { granted = true; dialogAnswer = PermissionStatus.Granted; askAgain = true; }; }

		public static bool IsPermissionGranted(string _permission)
		{
			return granted;
		}

		/// The system's dialog: a grant is kept by the device; a denial can be asked again unless the
		/// device asks no more.
		public static void RequestPermissions(string[] _permissions, Action<PermissionRequestResult[]> _onRequestPermissionsResults)
		{
			granted = granted || dialogAnswer == PermissionStatus.Granted;
			PermissionRequestResult[] results = new PermissionRequestResult[_permissions.Length];
			for(int i = 0; i < _permissions.Length; ++i)
			{
				results[i] = new PermissionRequestResult { Status = granted ? PermissionStatus.Granted : PermissionStatus.Denied, ShouldShowRequestPermissionRationale = !granted && askAgain };
			}
			_onRequestPermissionsResults(results);
		}
	}
}
