/*
 * Runs the loading scene: Awake picks a quality level, Start either shows a prompt for the missing
 * storage permission or starts loading scene 1 asynchronously with a progress bar. The prompt's
 * buttons call OnPopup, which moves between the request, warning and off modes kept in popupMode.
 * Showing off starts loading, while setting popupMode to off directly after a permanent denial
 * makes the next answer quit the app. OnApplicationQuit opens the app's settings if that answer
 * was ok.
 */
using UnityEngine;
using System.Collections.Generic;
using DeadMosquito.AndroidGoodies;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class QualitySetter : MonoBehaviour
{
	private static readonly string[] permissions = { "android.permission.WRITE_EXTERNAL_STORAGE" };

	public UnityEngine.UI.Text requestPopupText;
	public GameObject objRequest;
	public Slider progressBar;
	public const string keyOld = "savegame13";
	public const string keyNew = "savegame15";

	private PermissionRequestMode popupMode;
	private bool openSettingsOnClose;

	private AsyncOperation sceneAO;
	private List<string> permissionsToGrant = new List<string>();

	void Awake()
	{
		// Kept while loading; Load sets it back to 1 once the scene is done.
		QualitySettings.vSyncCount = 3;
		Debug.Log("QualitySetter: Awake()");

		// With no stored choice, memory in MB and the longer screen side decide: 1024 MB on
		// 1280x720 gives high, 600 MB gives medium, and a 720-pixel longer side gives low whatever
		// the memory.
		if(!PlayerPrefs.HasKey("quality"))
		{
			if(SystemInfo.systemMemorySize < 400 || Mathf.Max(Screen.height, Screen.width) < 800)
			{
				Game.SetQuality(QualityLevel.low);
			}
			else if(SystemInfo.systemMemorySize < 800 || Mathf.Max(Screen.height, Screen.width) < 1200)
			{
				Game.SetQuality(QualityLevel.medium);
			}
			else
			{
				Game.SetQuality(QualityLevel.high);
			}
		}
		else
		{
			//qualität basierend auf user setting
			string readQuality = PlayerPrefs.GetString("quality");
			// Any stored value other than "high" or "medium" gives low.
			if(readQuality.Equals("high"))
			{
				Game.SetQuality(QualityLevel.high);
			}
			else if(readQuality.Equals("medium"))
			{
				Game.SetQuality(QualityLevel.medium);
			}
			else
			{
				Game.SetQuality(QualityLevel.low);
			}
		}

		progressBar.value = 0f;
		objRequest.SetActive(false);
	}

	void Start()
	{
		permissionsToGrant = new List<string>();
		for (int i = 0; i < permissions.Length; i++)
		{
			if (!AGPermissions.IsPermissionGranted(permissions[i]))
				permissionsToGrant.Add(permissions[i]);
		}

		// In editor mode the prompt is shown even when no permission is missing.
		if (permissionsToGrant.Count > 0 || Game.editorMode)
		{
			ShowPopup(PermissionRequestMode.request);
		}
		else
		{
			StartLoading();
		}
	}

	private void StartLoading()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();

		objRequest.SetActive(false);
		PlayerPrefs.SetInt(keyNew, 1);

		StartCoroutine(Load());
	}

	public void OnPopup(bool _ok)
	{
		if (popupMode == PermissionRequestMode.request)
		{
			if (_ok)
			{
				TryGrantPermissions();
			}
			else
			{
				ShowPopup(PermissionRequestMode.warning);
			}
		}
		else if (popupMode == PermissionRequestMode.warning)
		{
			if (_ok)
			{
				TryGrantPermissions();
			}
			else
			{
				Application.Quit();
			}
		}
		else
		{
			openSettingsOnClose = _ok;
			Application.Quit();
		}
	}
	
	IEnumerator Load()
	{
		// Yields once, so the scene load begins in a later frame and not inside StartLoading.
		yield return new WaitForSeconds(0f);
		Debug.Log("QualitySetter: LoadLevel(1)");


		sceneAO = SceneManager.LoadSceneAsync(1);
		
		while(!sceneAO.isDone)
		{
			progressBar.value = sceneAO.progress >= 0.98f ? 1f : sceneAO.progress;
			yield return null; // wait until next frame
		}


		
		progressBar.gameObject.SetActive(false);
		Handheld.StopActivityIndicator();
        QualitySettings.vSyncCount = 1;
	}

	public void ShowPopup(PermissionRequestMode _mode)
	{
		// Any mode but off shows the prompt; off hides it and starts loading at once.
		objRequest.SetActive(_mode != PermissionRequestMode.off);
		switch (_mode)
		{
			case PermissionRequestMode.request:
				requestPopupText.text = LocaManager.GetString("PERMISSION_REQUEST");
				break;
			case PermissionRequestMode.warning:
				requestPopupText.text = LocaManager.GetString("PERMISSION_DENIED");
				break;
			case PermissionRequestMode.off:
			default:
				requestPopupText.text = string.Empty;
				StartLoading();
				break;
		}
	   
		// Stored after the switch, so for off it is set only after StartLoading has run.
		popupMode = _mode;
	}

	void TryGrantPermissions()
	{
		// Reached when nothing was missing at Start, as on the editor path; the prompt closes and
		// loading begins.
		if(permissionsToGrant.Count == 0)
		{
			ShowPopup(PermissionRequestMode.off);
			return;
		}

		AGPermissions.RequestPermissions(permissions, 
			results => 
			{
				bool permissionsDenied = false;
				bool permissionsDeniedForever = false;
				foreach (AGPermissions.PermissionRequestResult result in results)
				{
					if (result.Status == AGPermissions.PermissionStatus.Denied)
					{
						permissionsDenied = true;
						// A denial without rationale is permanent: the system asks no more, so
						// the same warning's ok opens the app's settings instead.
						if (!result.ShouldShowRequestPermissionRationale)
						{
							permissionsDeniedForever = true;
						}
					}
				}

				if (permissionsDenied)
				{
					ShowPopup(PermissionRequestMode.warning);
					// OnPopup's last branch: quit, and on ok open the settings on quit.
					if (permissionsDeniedForever)
						popupMode = PermissionRequestMode.off;
				}
				else
				{
					ShowPopup(PermissionRequestMode.off);
				}
			});
	}

	private void OnApplicationQuit()
	{
		// Set only by OnPopup's off branch, where an ok answer quits and then opens the app's
		// details page in system settings.
		if(openSettingsOnClose)
		{
			AGSettings.OpenApplicationDetailsSettings(Application.identifier);
		}
	}
}
