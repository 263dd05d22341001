// Stands in for the cross-promotion SDK's component (CrossPromo.CrossPromo): it records what it
// is given and has no banners, so it reports nothing new.
using System;
using UnityEngine;

namespace CrossPromo
{
	public class CrossPromo : MonoBehaviour
	{
		public static Action onButtonClick = () => {};
		public static Action<int> onNewBannerCountChanged = a => {};

		public static int newBannersCount { get { return 0; } }
		public static bool deactivated { get { return false; } }

		/// <summary>
		/// Recorded: the parental mode given to Init and whether the panel is shown.
		/// </summary>
		public static bool parentalMode { get; private set; }
		public static bool shown { get; private set; }

		/// A fresh start of the engine is a fresh start of the SDK.
		static CrossPromo() { EngineHost.onReset += () => { onButtonClick = () => {}; onNewBannerCountChanged = a => {}; parentalMode = false; shown = false; }; }

		public void Init(bool _parentalMode)
		{
			parentalMode = _parentalMode;
		}

		public static void Show(bool _show)
		{
			shown = _show;
		}

		/// <summary>
		/// The back key closes the panel when it is shown.
		/// </summary>
		public static bool OnBackButton()
		{
			if(!shown)
			{
				return false;
			}
			shown = false;
			return true;
		}

		public static RetVal LoadSingleBanner(ref Sprite _sprite, ref string _link, ref string _bannerID)
		{
			return RetVal.noBanner;
		}
	}
}
