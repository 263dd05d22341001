using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Scene 0, the loader: QualitySetter with its permission panel (text, ok and cancel) and its
	/// progress bar; kept through the load of the main scene, then faded out and destroyed.
	/// </summary>
	public static class LoaderScene
	{
		public static QualitySetter qualitySetter;

		public static void Build()
		{
			qualitySetter = Make.Child<QualitySetter>(null, "Loader");
			qualitySetter.gameObject.AddComponent<DontDestroy>();
			qualitySetter.gameObject.AddComponent<CanvasGroup>();
			qualitySetter.gameObject.AddComponent<AutoFadeOut>().objToDestroy = qualitySetter.gameObject;
			Canvas canvas = Make.Child<Canvas>(qualitySetter.transform, "Canvas");
			qualitySetter.objRequest = Make.Object("PermissionPanel", canvas.transform);
			qualitySetter.requestPopupText = Make.Child<Text>(qualitySetter.objRequest.transform, "Text");
			Make.Button(qualitySetter.objRequest.transform, "ok", qualitySetter, "OnPopup", "true");
			Make.Button(qualitySetter.objRequest.transform, "cancel", qualitySetter, "OnPopup", "false");
			qualitySetter.progressBar = Make.Child<Slider>(canvas.transform, "ProgressBar");
		}
	}
}
