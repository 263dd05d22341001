/*
 * Online whenever the device reports any network reachability; no server is contacted.
 */
using UnityEngine;

public static class OnlineTester
{
	public static bool online
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}
}
