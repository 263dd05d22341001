using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The minigames: the minigame UI's screens, and one prefab per therapy, loaded by the therapy's name, built
	/// from its minigame class with the objects it looks up and blank placeholders for art.
	/// </summary>
	public static partial class MainScene
	{
		/// <summary>Layer of the minigames' own colliders (mask 1024).</summary>
		public const int layerMinigame = 10;
		/// <summary>Layer of the animals' colliders (Game.layerMaskAnimal).</summary>
		public const int layerAnimal = 9;

		public static MinigameUI minigameUI;

		static partial void BuildMinigames()
		{
			LayerMask.SetLayerName(layerMinigame, "Minigame");
			Diseases diseases = globals.GetComponentInChildren<Diseases>(true);
			diseases.Set("__therapies", Join((Therapy[])diseases.Get("__therapies"), Data.MinigameTherapies()));
			diseases.Set("__diseases", Join((DiseaseInfo[])diseases.Get("__diseases"), Data.MinigameDiseases()));
			foreach(GameObject animal in new GameObject[]{ animalPrefab, catPrefab })
			{
				foreach(AnimalObject part in animal.GetComponentsInChildren<AnimalObject>(true))
				{
					part.gameObject.layer = layerAnimal;
				}
			}
			MinigameScreens();

			foreach(TherapyID care in new TherapyID[]{ TherapyID.giveFood, TherapyID.giveWater, TherapyID.giveTreat, TherapyID.cleanBox })
			{
				Minigame<MinigameSimpleItemDrop>(care, MinigameScreenID.none, 5, "__itemType", CareItem(care));
			}
			Medication(TherapyID.medication_Antibiotic, ItemType.antibiotic);
			Medication(TherapyID.medication_Antacid, ItemType.antacid);
			Medication(TherapyID.medication_Painkiller, ItemType.painkiller);
			Medication(TherapyID.medication_Anthelmintic, ItemType.anthelmintic);
			Medication(TherapyID.vaccination, ItemType.vaccine);

			Minigame<MinigameStroke>(TherapyID.stroke, MinigameScreenID.none, 5);

			Minigame<MinigameReport>(TherapyID.report, MinigameScreenID.report, 0, "__animalTarget", AnimalTargetType.undef);

			Minigame<MinigameDischarge>(TherapyID.discharge, MinigameScreenID.none, 0, "fxPrefabHealed", FxPrefab("FxHealed"), "fxPrefabReferred", FxPrefab("FxReferred"));
		}

		static T[] Join<T>(T[] _first, T[] _second)
		{
			T[] all = new T[_first.Length + _second.Length];
			_first.CopyTo(all, 0);
			_second.CopyTo(all, _first.Length);
			return all;
		}

		/// <summary>
		/// A medication: its item dropped on the animal's head.
		/// </summary>
		static void Medication(TherapyID _therapy, ItemType _item)
		{
			Minigame<MinigameSimpleItemDrop>(_therapy, MinigameScreenID.none, 10, "__itemType", _item, "__itemTargets", new AnimalObjectPosition[]{ AnimalObjectPosition.head });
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

namespace Host
{
	public static partial class Data
	{
		/// <summary>
		/// The therapies of the minigames that the hospital's diseases do not use, with the rooms
		/// they take.
		/// </summary>
		public static Therapy[] MinigameTherapies()
		{
			return new Therapy[]{
				Therapy(TherapyID.medication_Antibiotic, TherapyType.medication, RoomType.box),
				Therapy(TherapyID.medication_Antacid, TherapyType.medication, RoomType.box),
				Therapy(TherapyID.medication_Painkiller, TherapyType.medication, RoomType.box),
			};
		}

		/// <summary>
		/// Diseases whose therapies play the minigames: gastritis takes three medications in the box.
		/// </summary>
		public static DiseaseInfo[] MinigameDiseases()
		{
			return new DiseaseInfo[]{
				Disease(DiseaseID.G_gastritis, DiagnosisType.diagnosisAfterFirstTherapy, TherapyID.medication_Antibiotic, TherapyID.medication_Antacid, TherapyID.medication_Painkiller, TherapyID.report),
			};
		}
	}
}
