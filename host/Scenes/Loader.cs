using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Scene 0, the loader: QualitySetter with its permission panel (text, ok and cancel) and its
	/// progress bar.
	/// </summary>
	public static class LoaderScene
	{
		public static QualitySetter qualitySetter;

		public static void Build()
		{
			qualitySetter = Host.Build.Child<QualitySetter>(null, "Loader");
			Canvas canvas = Host.Build.Child<Canvas>(qualitySetter.transform, "Canvas");
			qualitySetter.objRequest = Host.Build.Object("PermissionPanel", canvas.transform);
			qualitySetter.requestPopupText = Host.Build.Child<Text>(qualitySetter.objRequest.transform, "Text");
			Host.Build.Button(qualitySetter.objRequest.transform, "ok", () => qualitySetter.OnPopup(true));
			Host.Build.Button(qualitySetter.objRequest.transform, "cancel", () => qualitySetter.OnPopup(false));
			qualitySetter.progressBar = Host.Build.Child<Slider>(canvas.transform, "ProgressBar");
		}
	}
}
