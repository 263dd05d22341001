using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Decoration: the DecoManager's table (every room type, a carpet with three variations, a
	/// plant), the deco models registered as resources under "&lt;DecoType&gt;_&lt;variation&gt;_&lt;level&gt;",
	/// a carpet spot and two locked plant spots in the house, DecoMode with its slot templates, level
	/// display and upgrade buttons, the scene input behind the UI, and the helper entries' buttons.
	/// </summary>
	public static partial class MainScene
	{
		public static DecoManager decoManager;
		public static DecoMode decoMode;
		public static DecoContainer carpet;
		public static DecoContainer plant;
		public static DecoContainer questPlant;

		static partial void BuildDeco()
		{
			SceneInputLayer();
			decoManager = globals.Find("DecoManager").GetComponent<DecoManager>();
			List<DecoInfo> decos = new List<DecoInfo>();
			for(DecoType type = DecoType.furnitureBox; type <= DecoType.furnitureCardioroom; ++type)
			{
				decos.Add(Deco(type, type == DecoType.furnitureExaminationroom ? Data.examUpgrades : type == DecoType.furnitureLaboratory ? Data.labUpgrades : new string[0], 0));
			}
			decos.Add(Deco(DecoType.carpet, new string[0], 0, 1, 2));
			decos.Add(Deco(DecoType.plantsindoor, new string[0], 0));
			decoManager.Set("decos", decos.ToArray()).Set("placeHolderPrefabs", new GameObject[]{ Model<DecoObject>(DecoType.undef, -1, 0).gameObject, Model<DecoObject>(DecoType.undef, -1, 1).gameObject });

			Furniture upgraded = Model<Furniture>(DecoType.furnitureExaminationroom, 0, 2);
			upgraded.Set("__standard", true);
			for(int variation=0; variation<3; ++variation)
			{
				Model<DecoObject>(DecoType.carpet, variation, 1).Set("__lexiconID", "lexicon_carpet_" + variation);
			}
			Model<DecoObject>(DecoType.plantsindoor, 0, 1).Set("__lexiconID", "lexicon_plant");

			carpet = Spot(DecoType.carpet, 101, new Vector3(-2f, 3f, 10f), string.Empty).Set("__allowEmpty", true);
			Make.Child<DecoObject>(carpet.decoAnchor, "carpet").Set("__id", DecoType.carpet).Set("__level", 1).Set("__variation", 0).Set("__lexiconID", "lexicon_carpet_0");
			plant = Spot(DecoType.plantsindoor, 102, new Vector3(2f, 3f, 10f), Data.plantUnlock);
			questPlant = Spot(DecoType.plantsindoor, 103, new Vector3(0f, 3f, 10f), Data.questPlantUnlock);

			List<Store.IapItem> items = new List<Store.IapItem>(store.items);
			items.AddRange(Data.DecoStoreItems());
			store.items = items.ToArray();

			DecoModeGroup();
			HelperButtons();
			// The inventory's slot of a used-up consumable buys it.
			GameObject empty = (GameObject)inventory.Get("slotPrefabEmpty");
			Make.Wire(empty.transform, inventory, "OnBuyButton").objectArgument = empty.GetComponent<Slot>();
		}

		/// <summary>
		/// The table entry of a deco type: variation store ids "&lt;type&gt;_NN" and the upgrade ids.
		/// </summary>
		static DecoInfo Deco(DecoType _type, string[] _upgrades, params int[] _variations)
		{
			List<DecoVariationInfo> variations = new List<DecoVariationInfo>();
			foreach(int variation in _variations)
			{
				variations.Add(Serialized.New<DecoVariationInfo>("__storeID", _type + "_" + variation.ToString("00"), "__icon", Assets.Sprite(_type + "_" + variation), "__locked", false));
			}
			return Serialized.New<DecoInfo>("editorID", _type.ToString(), "__type", _type, "__locked", false, "__icon", Assets.Sprite(_type.ToString()), "__variations", variations.ToArray(), "__upgradeIds", _upgrades);
		}

		/// <summary>
		/// A deco model as an asset, registered under its resource name unless one is there already
		/// (a variation below 0 is a placeholder and is not registered).
		/// </summary>
		static T Model<T>(DecoType _type, int _variation, int _level) where T : DecoObject
		{
			string name = _variation < 0 ? "placeholder_" + _level : DecoManager.GetName(_type, _variation, _level);
			T model = EngineHost.NewPrefab(name).AddComponent<T>();
			model.Set("__id", _type).Set("__level", _level).Set("__variation", _variation);
			if(_variation >= 0 && Resources.Load(name) == null){
				Resources.Register(name, model.gameObject);
			}
			return model;
		}

		/// <summary>
		/// A deco spot of the house at a place in front of the camera, with its collider that deco
		/// mode switches on.
		/// </summary>
		static DecoContainer Spot(DecoType _type, int _id, Vector3 _position, string _unlockID)
		{
			DecoContainer spot = Make.Child<DecoContainer>(house.transform, _type + "_" + _id);
			spot.transform.position = _position;
			Transform anchor = Make.Object("DecoAnchor", spot.transform).transform;
			GameObject collider = Make.Object("Collider", spot.transform);
			collider.AddComponent<BoxCollider>();
			spot.Set("__id", _id).Set("__decoType", _type).Set("__decoAnchor", anchor).Set("__unlockID", _unlockID).Set("objCollider", collider).Set("clickTargetType", ClickTargetType.deco);
			spot.Set("__decoCamTarget", Make.Child<CameraTarget>(spot.transform, "CamTarget")).Set("textureTargets", new DecoTextureTarget[0]);
			// A locked spot's unlock plays its animation, then the camera goes back to the facility view
			// (where it stands at the start).
			Animation unlock = Make.Child<Animation>(spot.transform, "Unlock");
			unlock.clip = Assets.Animation("unlock", 1f);
			CameraTarget leave = Make.Child<CameraTarget>(spot.transform, "CamLeave");
			leave.transform.position = camera.transform.position;
			spot.Set("unlockAnimation", unlock).Set("camTargetLeave", leave);
			return spot;
		}

		/// <summary>
		/// The full-screen catcher behind the UI (on an overlay canvas of its own, drawn below the
		/// others) that hands taps on the scene to SceneInput.
		/// </summary>
		static void SceneInputLayer()
		{
			RectTransform root = Make.Object("SceneInputCanvas", null).AddComponent<RectTransform>();
			root.gameObject.AddComponent<Canvas>().sortingOrder = -1;
			RectTransform rect = Make.Child<RectTransform>(root, "SceneInput");
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.one;
			rect.gameObject.AddComponent<Image>();
			rect.gameObject.AddComponent<SceneInput>();
		}

		/// <summary>
		/// DecoMode's slot bar: one template per slot kind (an owned or selected variation places it,
		/// a buyable one previews and opens the store), the level display and an upgrade button per
		/// level; its animator switches between spots and tells when one is selected.
		/// </summary>
		static void DecoModeGroup()
		{
			decoMode = canvas.Find("DecoMode").GetComponent<DecoMode>();
			decoMode.animator.runtimeAnimatorController = Animators.DecoMode(EngineHost.NewPrefab("DecoModeAnimator")).runtimeAnimatorController;
			Transform bar = Make.Object("Slots", decoMode.transform).transform;
			decoMode.Set("slotBackground", bar.gameObject);
			decoMode.Set("prefabAvailable", SlotTemplate(bar, "available", "SetVariation"));
			decoMode.Set("prefabSelected", SlotTemplate(bar, "selected", "SetVariation"));
			decoMode.Set("prefabEmpty", SlotTemplate(bar, "empty", "SetVariation"));
			decoMode.Set("prefabEmptySelected", SlotTemplate(bar, "emptySelected", "SetVariation"));
			decoMode.Set("prefabBuy", SlotTemplate(bar, "buy", "BuyVariation"));
			decoMode.Set("prefabLocked", SlotTemplate(bar, "locked", null));
			decoMode.Set("prefabUnavailable", SlotTemplate(bar, "unavailable", null));
			decoMode.Set("prefabLockedIndicator", Make.Child<Image>(decoMode.transform, "LockedIndicator").gameObject);
			List<Button> upgrades = new List<Button>();
			for(int level=0; level<3; ++level)
			{
				upgrades.Add(Make.Button(decoMode.transform, "upgrade_" + level, decoMode, "OnUpgrade"));
			}
			decoMode.Set("btnUpgrade", upgrades.ToArray());
		}

		/// <summary>
		/// A hidden slot that DecoMode clones; pressing a clone calls the method with the clone.
		/// </summary>
		static GameObject SlotTemplate(Transform _bar, string _name, string _method)
		{
			GameObject obj = Make.Child<RectTransform>(_bar, "slot_" + _name).gameObject;
			obj.AddComponent<Slot>();
			if(_method != null){
				Make.Wire(obj.AddComponent<Button>(), decoMode, _method).objectArgument = obj;
			}
			return obj;
		}

		/// <summary>
		/// Each helper entry's states: the price to hire (its click hires), too expensive (its click
		/// opens the diamond shop), active. The private helper's animal list: the select button
		/// opens it, a row (a copy of the template, named by the animal's id) picks its animal.
		/// </summary>
		static void HelperButtons()
		{
			Helpers helpers = canvas.Find("Helpers").GetComponent<Helpers>();
			foreach(HelperEntry entry in helpers.GetComponentsInChildren<HelperEntry>(true))
			{
				entry.Set("objAvailable", Make.Button(entry.transform, "hire", entry, "OnClick").gameObject);
				entry.Set("objLowMoney", Make.Button(entry.transform, "tooExpensive", entry, "OnClickTooExpensive").gameObject);
			}
			GameObject list = Make.Object("AnimalList", helpers.transform);
			HelperBoxEntry row = Make.Child<HelperBoxEntry>(list.transform, "AnimalRow");
			Make.Wire(row, helpers, "OnHelperBoxEntry").objectArgument = row;
			helpers.Set("animalList", list).Set("prefabAnimalSelection", row.gameObject).Set("btnSelectAnimal", Make.Button(helpers.transform, "selectAnimal", helpers, "ShowAnimals"));
		}
	}
}
