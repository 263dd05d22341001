using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The minigames: the full-screen catcher that hands the scene's pointer events to SceneInput,
	/// the minigame UI's screens, and one prefab per therapy, loaded by the therapy's name, built
	/// from its minigame class with the objects it looks up and blank placeholders for art.
	/// </summary>
	public static partial class MainScene
	{
		/// <summary>Layer of the minigames' own colliders (mask 1024).</summary>
		public const int layerMinigame = 10;

		public static MinigameUI minigameUI;

		static partial void BuildMinigames()
		{
			LayerMask.SetLayerName(layerMinigame, "Minigame");
			SceneInputCatcher();
			MinigameScreens();

			foreach(TherapyID care in new TherapyID[]{ TherapyID.giveFood, TherapyID.giveWater, TherapyID.giveTreat, TherapyID.cleanBox })
			{
				Minigame<MinigameSimpleItemDrop>(care, MinigameScreenID.none, 5, "__itemType", CareItem(care));
			}
			Minigame<MinigameSimpleItemDrop>(TherapyID.medication_Antibiotic, MinigameScreenID.none, 10, "__itemType", ItemType.antibiotic,
				"__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.head });

			Minigame<MinigameStroke>(TherapyID.stroke, MinigameScreenID.none, 5);

			Minigame<MinigameReport>(TherapyID.report, MinigameScreenID.report, 0, "__animalTarget", AnimalTargetType.undef);

			Minigame<MinigameDischarge>(TherapyID.discharge, MinigameScreenID.none, 0, "fxPrefabHealed", FxPrefab("FxHealed"), "fxPrefabReferred", FxPrefab("FxReferred"));
		}

		static ItemType CareItem(TherapyID _care)
		{
			switch(_care)
			{
				case TherapyID.giveFood: return ItemType.food;
				case TherapyID.giveWater: return ItemType.water;
				case TherapyID.giveTreat: return ItemType.treat;
			}
			return ItemType.clean;
		}

		/// <summary>
		/// The catcher behind every UI group: it covers the screen, and what no UI takes reaches
		/// SceneInput.
		/// </summary>
		static void SceneInputCatcher()
		{
			Image catcher = Make.Child<RectTransform>(canvas, "SceneInput").gameObject.AddComponent<Image>();
			RectTransform rect = catcher.rectTransform;
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.one;
			rect.sizeDelta = Vector2.zero;
			rect.anchoredPosition = Vector2.zero;
			catcher.transform.SetAsFirstSibling();
			catcher.gameObject.AddComponent<SceneInput>();
		}

		/// <summary>
		/// The minigame UI's screens: a help screen (pointing hand and its alternate) for each
		/// minigame that shows one.
		/// </summary>
		static void MinigameScreens()
		{
			minigameUI = canvas.GetComponentInChildren<MinigameUI>(true);
			GameObject screens = Make.Object("Screens", minigameUI.transform);
			minigameUI.Set("screensParent", screens);
			for(MinigameScreenID id = MinigameScreenID.rub; id < MinigameScreenID.COUNT; ++id)
			{
				SimpleHelpScreen screen = Make.Child<SimpleHelpScreen>(screens.transform, "Screen_" + id);
				screen.Set("__id", id);
				screen.helpObject = Make.Child<RectTransform>(screen.transform, "Help").gameObject;
				screen.helpObjectAlternate = Make.Child<RectTransform>(screen.transform, "HelpAlternate").gameObject;
			}
		}

		/// <summary>
		/// The prefab of a therapy's minigame, registered under the therapy's name: the minigame
		/// with its settings (name and value pairs), an AudioSource, and blanks for what is left.
		/// </summary>
		public static T Minigame<T>(TherapyID _therapy, MinigameScreenID _screen, int _xp, params object[] _settings) where T : IMinigame
		{
			GameObject prefab = EngineHost.NewPrefab(_therapy.ToString());
			prefab.AddComponent<AudioSource>();
			T game = prefab.AddComponent<T>();
			game.Set("__therapy", _therapy).Set("screenID", _screen).Set("rewardXP", _xp).Set("locaHint", "HINT_" + _therapy.ToString().ToUpper());
			for(int i=0; i<_settings.Length; i+=2)
			{
				game.Set((string)_settings[i], _settings[i+1]);
			}
			Make.Fill(game);
			Resources.Register(_therapy.ToString(), prefab);
			return game;
		}

		/// <summary>
		/// An effect that ends with its particles.
		/// </summary>
		static GameObject FxPrefab(string _name)
		{
			GameObject prefab = EngineHost.NewPrefab(_name);
			Fx fx = prefab.AddComponent<Fx>();
			fx.destroyOn = FxDestructionType.particlesDone;
			fx.particles = prefab.AddComponent<ParticleSystem>().Set("duration", 1f).Set("loop", false).Set("startLifetime", 0.5f);
			return prefab;
		}
	}
}
