/*
 * Counts app starts in PlayerPrefs, each Check call counting as one, and asks through the popup
 * system for a store rating until the user answers yes or no; later brings the prompt back on a
 * following round.
 */
using UnityEngine;

public class RateMyApp : MonoBehaviour
{
	private static string keyStarts = "RateMyAppStarts";
	private static string keyDone = "rateMyAppDone";
	
	[SerializeField]
	protected bool forceInEditor;
	[SerializeField]
	protected bool showRateMyAppPopup;
	[SerializeField]
	protected int showAfterNStarts = 10;

	public void Check()
	{
		if(!showRateMyAppPopup)
		{
			if(!Game.editorMode || !forceInEditor)
			{
				return;
			}
		}
		int starts = PlayerPrefs.GetInt(keyStarts, 0) + 1;

		bool done = PlayerPrefs.HasKey(keyDone);
		
		// With the default 10, starts 10, 20 and 30 show the prompt; forceInEditor in editor mode
		// shows it every time, even after an answer.
		bool firstShow = (starts % showAfterNStarts) == 0;
		
		if((forceInEditor && Game.editorMode) || (firstShow && !done))
		   {
			UISystem.ShowPopup(PopupType.rateMyApp, string.Empty, OnRateMyApp);
		}
		PlayerPrefs.SetInt(keyStarts, starts);
    }
	
	public ClosePopupRetval OnRateMyApp(PopupRetval _retVal)
	{
		switch(_retVal)
		{
			case PopupRetval.yes:
				if(Game.editorMode)
				{
					Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
				}
				else
				{
					Application.OpenURL("market://details?id=" + Application.identifier);
				}
				PlayerPrefs.SetInt(keyDone, 1);
				break;

			case PopupRetval.no:
				PlayerPrefs.SetInt(keyDone, 1);
				break;

			case PopupRetval.later:
			default:
				break;
		}

		return ClosePopupRetval.std;
	}
	
}
