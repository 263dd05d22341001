using UnityEngine;

namespace Host
{
	/// <summary>
	/// Scene 1, the main scene, built as the scene file holds it. Each area builds its part in its
	/// own file (Main.Core, Main.UI, Main.Store, Main.Facility; the data in Data); a later area adds its
	/// part by implementing one of the partial hooks below in a file of its own (e.g. Main.Hospital.cs
	/// with "static partial void BuildHospital()"), and its data in a Data partial file. A hook runs
	/// before the scene wakes: it gives the objects already made their data (Make.Find, Set), adds
	/// its own (Global, Group, Panel, AddRoom, Make.Child, Make.Button); what it leaves empty is
	/// filled with blanks (Make.Finish).
	/// </summary>
	public static partial class MainScene
	{
		/// <summary>The object that holds Game, News, RateMyApp and the game's AudioSource.</summary>
		public static Game game;
		/// <summary>Game.globalObject: every IGlobal that is not a UI group, and the facility.</summary>
		public static Transform globals;
		/// <summary>The canvas under UISystem: every UI group.</summary>
		public static Transform canvas;
		public static UISystem ui;

		public static void Build()
		{
			BuildCore();
			BuildUi();
			BuildInventory();
			BuildStore();
			BuildFacility();
			BuildHospital();
			BuildMinigames();
			BuildDeco();
			BuildProgression();
			BuildShop();
			if(customize != null){
				customize();
			}
		}

		/// <summary>
		/// Run after the scene is built and before it wakes: a test's own change of the scene's data.
		/// </summary>
		public static System.Action customize;

		/// <summary>Patients, rooms and their furniture beyond the base facility (H jobs).</summary>
		static partial void BuildHospital();
		/// <summary>Minigame prefabs, screens and their data (M jobs).</summary>
		static partial void BuildMinigames();
		/// <summary>Deco variations, inventory items and helpers (D jobs).</summary>
		static partial void BuildDeco();
		/// <summary>Quests, daily rewards, lexicon, loot, rewards, postcards (P jobs).</summary>
		static partial void BuildProgression();
		/// <summary>Store categories, items and the store UI's pages (T jobs).</summary>
		static partial void BuildShop();
	}
}
