// Stands in for the Android permissions of the AndroidGoodies plugin
// (DeadMosquito.AndroidGoodies.AGPermissions): every permission is granted.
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

		public static bool IsPermissionGranted(string _permission)
		{
			return true;
		}

		public static void RequestPermissions(string[] _permissions, Action<PermissionRequestResult[]> _onRequestPermissionsResults)
		{
			PermissionRequestResult[] results = new PermissionRequestResult[_permissions.Length];
			for(int i = 0; i < _permissions.Length; ++i)
			{
				results[i] = new PermissionRequestResult { Status = PermissionStatus.Granted };
			}
			_onRequestPermissionsResults(results);
		}
	}
}
