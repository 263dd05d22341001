using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The hospital (H jobs): the patients' prefabs, the animal types, diseases and therapies, the
	/// rooms furnished (animal targets, camera targets, indicator, collider to tap; boxes with food,
	/// water and clean equipment, flap and outdoor area), the portrait set
	/// of the photo studio, the action buttons, the clipboard and the timer box.
	/// Entry points for other areas: animalPrefab and catPrefab (add AnimalObjects to them with
	/// AnimalPart before the scene is activated), Room(RoomType), actionButtons, clipboard, timerBox.
	/// </summary>
	public static partial class MainScene
	{
		/// <summary>The labrador's prefab (free type, the first patient).</summary>
		public static GameObject animalPrefab;
		/// <summary>The cat's prefab (bought in the store).</summary>
		public static GameObject catPrefab;
		public static AnimalFactory animalFactory;
		public static ActionButtons actionButtons;
		public static Clipboard clipboard;
		public static TimerBox timerBox;

		static partial void BuildHospital()
		{
			animalPrefab = AnimalPrefab("animal_labrador", AnimalClass.large_dog);
			catPrefab = AnimalPrefab("animal_cat", AnimalClass.small_cat);
			animalFactory = globals.GetComponentInChildren<AnimalFactory>(true);
			animalFactory.Set("animalTypeInfos", new AnimalTypeInfo[]{
				Data.AnimalType(AnimalType.labrador, AnimalClass.large_dog, "animal_labrador", true, false, animalPrefab),
				Data.AnimalType(AnimalType.cat, AnimalClass.small_cat, Data.catItem, false, true, catPrefab),
			}).Set("firstAnimals", new AnimalSpawnSet[]{ Serialized.New<AnimalSpawnSet>("type", AnimalType.labrador, "disease", Data.firstDisease, "variation", 0) });
			globals.GetComponentInChildren<Diseases>(true).Set("__therapies", Data.Therapies()).Set("__diseases", Data.Diseases());
			globals.GetComponentInChildren<Balancing>(true).Set("animalFoodTimes", Data.NeedsTimes()).Set("animalWaterTimes", Data.NeedsTimes()).Set("animalCleanTimes", Data.NeedsTimes());

			// A treat is one care point, the standard food full food quality.
			foreach(Item item in (Item[])inventory.Get("items"))
			{
				if(item.type == ItemType.treat || item.type == ItemType.food){
					item.Set("__quality", 1f);
				}
			}

			Room[] rooms = house.GetComponentsInChildren<Room>(true);
			for(int i=0; i<rooms.Length; ++i)
			{
				Furnish(rooms[i], i);
			}
			Room(RoomType.reception).Set("__animalFamilies", new AnimalClass[]{ AnimalClass.large_dog, AnimalClass.small_cat });

			PhotoSet portrait = Serialized.New<PhotoSet>("editorID", "portrait", "camPosition", AnimalObjectType.photoPositionPortrait,
				"animalPosition", Make.Object("AnimalPosition", studio.transform), "animatorState", "photo", "objects", new GameObject[0]);
			studio.Set("setupInfos", new AnimalPhotoSetup[]{ Serialized.New<AnimalPhotoSetup>("editorID", "portrait", "type", AnimalPhotoType.portrait, "photoWidth", 64, "photoHeight", 64, "aspect", 1f, "photoSets", new PhotoSet[]{ portrait }) });

			// EventButtons plays its sound through an AudioSource of its own.
			ingameUI.eventButtons.gameObject.AddComponent<AudioSource>();
			ActionButtonsGroup();
			ClipboardGroup();
			TimerBoxObject();
		}

		/// <summary>
		/// The timer box in the scene, a tap target, and its animator: "closed", "ready" while
		/// "ready" is set, "open" on the trigger (its end pays the content), "reload" (its end starts
		/// the next wait). The box opens a minute after the start; its content: coins with a treat
		/// (often) or diamonds.
		/// </summary>
		static void TimerBoxObject()
		{
			timerBox = Make.Child<TimerBox>(Make.Object("TimerBoxObject", null).transform, "TimerBox");
			timerBox.transform.position = new Vector3(6f, 2f, 10f);
			timerBox.gameObject.AddComponent<BoxCollider>();
			AnimatorController controller = new AnimatorController();
			AnimatorState closed = controller.AddState("closed", 1f, true);
			AnimatorState ready = controller.AddState("ready", 1f, true);
			AnimatorState open = controller.AddState("open", 1f, false, LootEvent(LootEventType.timerBoxOpened));
			AnimatorState reload = controller.AddState("reload", 0.5f, false, LootEvent(LootEventType.timerBoxReload));
			controller.AddTransition(closed, ready, -1f, new AnimatorCondition(AnimatorConditionMode.If, "ready"));
			controller.AddTransition(null, open, -1f, new AnimatorCondition(AnimatorConditionMode.If, "open"));
			controller.AddTransition(open, reload, 1f);
			controller.AddTransition(reload, closed, 1f);
			Animator animator = timerBox.gameObject.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			globals.GetComponentInChildren<BoxTimer>(true).Set("animatorBox", animator).Set("secondsToOpen", 60).Set("contents", new BoxContent[]{
				Serialized.New<BoxContent>("editorID", "coins", "__randomBonus", 3, "coinsMin", 50, "coinsMax", 51, "itemPool", new ItemVariation[]{ ItemVariation.treat_std }, "numItemsMin", 1, "numItemsMax", 1),
				Serialized.New<BoxContent>("editorID", "diamonds", "__randomBonus", 0, "diamondsMin", 1, "diamondsMax", 2, "itemPool", new ItemVariation[0]),
			});
		}

		/// <summary>
		/// The first room of the type in the house.
		/// </summary>
		public static Room Room(RoomType _type)
		{
			foreach(Room room in house.GetComponentsInChildren<Room>(true))
			{
				if(RoomTypeOf((DecoType)room.Get("__decoType")) == _type){
					return room;
				}
			}
			return null;
		}

		static RoomType RoomTypeOf(DecoType _type)
		{
			switch(_type)
			{
				case DecoType.furnitureBox: return RoomType.box;
				case DecoType.furnitureEntrance: return RoomType.reception;
				case DecoType.furnitureExaminationroom: return RoomType.examination;
				case DecoType.furnitureXrayroom: return RoomType.xray;
				case DecoType.furnitureLaboratory: return RoomType.laboratory;
				default: return RoomType.undef;
			}
		}

		/// <summary>
		/// A patient's prefab (an asset): AnimalData, AnimalMover, its sound player and animator,
		/// the orbit box, the door sensor, the animal objects (portrait camera, a collider per body
		/// position).
		/// </summary>
		static GameObject AnimalPrefab(string _name, AnimalClass _family)
		{
			GameObject prefab = EngineHost.NewPrefab(_name);
			prefab.AddComponent<Animator>().runtimeAnimatorController = AnimalController();
			prefab.AddComponent<AudioSource>();
			AnimalMover mover = prefab.AddComponent<AnimalMover>();
			RotationInfo rotation = Serialized.New<RotationInfo>("rotateSpeed", 360f, "directionSpeedIn", 2f, "directionSpeedOut", 2f, "directionMax", 1f);
			mover.Set("rotationInfoWalk", rotation).Set("rotationInfoStand", rotation);
			prefab.AddComponent<AnimalData>().Set("__family", _family).Set("mainRenderer", prefab.AddComponent<Renderer>());
			prefab.AddComponent<AnimalSoundPlayer>().clips = new AudioClip[0];
			// The examination's camera orbits 3 units around the animal, outside its parts.
			Make.Child<CamOrbitInfo>(prefab.transform, "Orbit").transform.localScale = Vector3.one * 6f;
			// What the doors sense of the animal passing.
			GameObject sensor = Make.Object("DoorSensor", prefab.transform);
			sensor.layer = Door.layer;
			sensor.transform.localScale = Vector3.one * 0.5f;
			sensor.AddComponent<BoxCollider>();
			Make.Child<AnimalObjects>(prefab.transform, "Objects");
			AnimalPart(prefab, AnimalObjectType.photoPositionPortrait, AnimalObjectPosition.undef).gameObject.AddComponent<CameraTarget>();
			for(AnimalObjectPosition pos = AnimalObjectPosition.back; pos <= AnimalObjectPosition.head; ++pos)
			{
				AnimalPart(prefab, AnimalObjectType.collider, pos).gameObject.AddComponent<BoxCollider>();
			}
			foreach(MonoBehaviour component in prefab.GetComponentsInChildren<MonoBehaviour>(true))
			{
				Make.Fill(component);
			}
			return prefab;
		}

		/// <summary>
		/// An AnimalObject of the type at the position under the prefab's AnimalObjects.
		/// </summary>
		public static AnimalObject AnimalPart(GameObject _prefab, AnimalObjectType _type, AnimalObjectPosition _pos)
		{
			AnimalObject part = Make.Child<AnimalObject>(_prefab.GetComponentInChildren<AnimalObjects>(true).transform, _type + "_" + _pos);
			return part.Set("__type", _type).Set("__position", _pos);
		}

		/// <summary>
		/// The animal's controller: one state per value of "state" (idle, walk, drink, eat, sleep,
		/// minigame, busy, wakeup), entered from any state; the resting ones tell the mover at each
		/// loop (checkIdle); "photo" is played by the photo studio.
		/// </summary>
		static AnimatorController AnimalController()
		{
			AnimatorController controller = new AnimatorController();
			string[] names = new string[]{ "idle", "walk", "drink", "eat", "sleep", "minigame", "busy", "wakeup" };
			for(int i=0; i<names.Length; ++i)
			{
				AnimatorState state = i == 1 || i == 5 || i == 6 ? controller.AddState(names[i], 1f, true) : controller.AddState(names[i], 2f, true, AnimalEvent(AnimalAnimEventType.checkIdle));
				controller.AddTransition(null, state, -1f, new AnimatorCondition(AnimatorConditionMode.Equals, "state", i));
			}
			controller.AddState("photo", 1f, true);
			return controller;
		}

		static AnimalAnimEvent AnimalEvent(AnimalAnimEventType _type)
		{
			AnimalAnimEvent behaviour = ScriptableObject.CreateInstance<AnimalAnimEvent>();
			behaviour.animEvent = _type;
			return behaviour;
		}

		/// <summary>
		/// Furnishes a room of the house: its place, the tap collider, the camera targets, the
		/// indicator; the furniture's one compatibility set with the animal targets, and in a box the
		/// food, water and clean equipment, the flap with its targets, its door and the outdoor area.
		/// </summary>
		static void Furnish(Room _room, int _index)
		{
			Transform t = _room.transform;
			t.position = new Vector3(_index * 4f - 8f, 0f, 20f);
			GameObject collider = Make.Object("Collider", t);
			collider.AddComponent<BoxCollider>();
			CameraTarget cam = Make.Child<CameraTarget>(t, "CamRoom");
			cam.transform.localPosition = new Vector3(0f, 2f, -4f);
			_room.Set("colliderObject", collider).Set("camTargets", new CompatibleCamTarget[]{ Serialized.New<CompatibleCamTarget>("target", cam, "family", AnimalClass.all) });
			// Leaving brings back the facility view: the camera where it stands at the start.
			CameraTarget leave = Make.Child<CameraTarget>(t, "CamLeave");
			leave.transform.position = camera.transform.position;
			_room.Set("camTargetLeave", leave);

			Indicator indicator = Make.Child<Indicator>(t, "Indicator");
			List<IndicatorInfo> markers = new List<IndicatorInfo>();
			foreach(IndicatorType type in new IndicatorType[]{ IndicatorType.hunger, IndicatorType.thirst, IndicatorType.dirty, IndicatorType.privateHelper })
			{
				markers.Add(Serialized.New<IndicatorInfo>("type", type, "indicator", Make.Object("marker_" + type, indicator.transform)));
			}
			indicator.Set("__indicators", markers.ToArray());
			// The therapy marker is the icon of the next therapy's type.
			for(TherapyType type = TherapyType.undef; type < TherapyType.COUNT; ++type)
			{
				Make.Child<TherapyIndicator>(indicator.transform, "therapy_" + type).therapy = type;
			}

			// An unfurnished room's furniture is the model that building it places.
			Furniture furniture = _room.GetComponentInChildren<Furniture>(true) ?? Resources.Load<GameObject>(DecoManager.GetName(_room.decoType, 0, 1)).GetComponent<Furniture>();
			GameObject set = Make.Object("Set", furniture.transform);
			List<AnimalTarget> targets = new List<AnimalTarget>();
			targets.Add(Target(set.transform, AnimalTargetType.std, new Vector3(0f, 0f, 0f)));
			targets.Add(Target(set.transform, AnimalTargetType.cage, new Vector3(0f, 0f, 1f)));
			AnimalBox box = _room as AnimalBox;
			if(box != null)
			{
				targets.Add(Target(set.transform, AnimalTargetType.sleep, new Vector3(-1f, 0f, 1f)));
				targets.Add(Target(set.transform, AnimalTargetType.food, new Vector3(1f, 0f, 1f)));
				targets.Add(Target(set.transform, AnimalTargetType.drink, new Vector3(1f, 0f, -1f)));
				targets.Add(Target(set.transform, AnimalTargetType.idle, new Vector3(-1f, 0f, -1f)));
				Equipment(set.transform, RoomEquipmentType.food, ItemType.food);
				Equipment(set.transform, RoomEquipmentType.water, ItemType.water);
				Equipment(set.transform, RoomEquipmentType.clean, ItemType.clean);

				BoxFlap flap = Make.Child<BoxFlap>(t, "Flap");
				Animators.Plain(flap.gameObject);
				// The hatch the player taps, in front of the door.
				flap.gameObject.AddComponent<BoxCollider>().center = new Vector3(0f, 0f, 2f);
				Target(flap.transform, AnimalTargetType.flap_inside, new Vector3(0f, 0f, 1.5f));
				Target(flap.transform, AnimalTargetType.flap_outside, new Vector3(0f, 0f, 3.5f));
				Target(flap.transform, AnimalTargetType.outside, new Vector3(0f, 0f, 4.5f));
				Door door = Make.Child<Door>(t, "Door");
				door.transform.localPosition = new Vector3(0f, 0f, 2.5f);
				door.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				Animators.Plain(door.gameObject);
				door.parts = new GameObject[]{ Make.Object("Leaf", door.transform) };
				OutdoorArea area = Make.Child<OutdoorArea>(t, "Outdoor");
				area.transform.localPosition = new Vector3(0f, 0f, 6f);
				area.transform.localScale = new Vector3(3f, 2f, 1f);
				box.Set("outdoorArea", area);
			}
			AnimalCompabilitySet compability = Serialized.New<AnimalCompabilitySet>("__editorID", "all", "type", AnimalType.all, "__AnimalClass", AnimalClass.all,
				"__objects", new GameObject[]{ set }, "__animalTargets", targets.ToArray(), "__camStroke", cam);
			furniture.Set("__compabilitySets", new AnimalCompabilitySet[]{ compability });
		}

		static AnimalTarget Target(Transform _parent, AnimalTargetType _type, Vector3 _pos)
		{
			AnimalTarget target = Make.Child<AnimalTarget>(_parent, "target_" + _type);
			target.transform.localPosition = _pos;
			return target.Set("__type", _type);
		}

		static RoomEquipment Equipment(Transform _parent, RoomEquipmentType _type, ItemType _item)
		{
			RoomEquipment equipment = Make.Child<RoomEquipment>(_parent, "equipment_" + _type);
			Animators.Plain(equipment.gameObject);
			return equipment.Set("__type", _type).Set("__requiredItemType", _item).Set("contentParent", Make.Object("Content", equipment.transform).transform);
		}

		/// <summary>
		/// The room's action buttons, each wired to ActionButtons.OnAction.
		/// </summary>
		static void ActionButtonsGroup()
		{
			actionButtons = canvas.GetComponentInChildren<ActionButtons>(true);
			for(ActionButtonType type = ActionButtonType.therapy; type < ActionButtonType.COUNT; ++type)
			{
				Button control = Make.Child<Button>(actionButtons.transform, "action_" + type);
				ActionButton button = control.gameObject.AddComponent<ActionButton>().Set("__type", type);
				Make.Wire(control, actionButtons, "OnAction").objectArgument = button;
				control.image = control.gameObject.AddComponent<Image>();
				button.gameObject.AddComponent<Animation>();
			}
		}

		/// <summary>
		/// A patient's status list (clipboard, report): a symbol per status (shown only, it takes no
		/// touch) with one icon per level (0 to 4 as the Balancing's four thresholds give), the
		/// trend arrows, the therapy icon template.
		/// </summary>
		public static AnimalStatusList StatusList(Transform _parent)
		{
			AnimalStatusList list = Make.Child<AnimalStatusList>(_parent, "StatusList");
			foreach(string status in new string[]{ "Condition", "Care", "FoodQuality", "Comfort" })
			{
				Sprite[] icons = new Sprite[5];
				for(int i=0; i<icons.Length; ++i)
				{
					icons[i] = Assets.Sprite("status_" + status + "_" + i);
				}
				Image symbol = Make.Child<RectTransform>(list.transform, status).gameObject.AddComponent<Image>();
				symbol.raycastTarget = false;
				list.Set("icons" + status, icons).Set("_symbol" + status, symbol);
			}
			list.Set("arrowsConditionTrend", new Sprite[]{ Assets.Sprite("trend_up"), Assets.Sprite("trend_down") });
			list.Set("therapyPrefab", Make.Child<RectTransform>(list.transform, "therapyPrefab").gameObject.AddComponent<Image>().gameObject);
			return Make.Fill(list);
		}

		/// <summary>
		/// The report, a screen of the minigame UI (under its screens' parent): the sheet in the
		/// middle of the screen takes the stamp, the patient's texts, the status list (its symbols
		/// animated one by one), the reward counter, the video, check, close and buy-room buttons.
		/// </summary>
		public static Report ReportScreen(Transform _screens)
		{
			RectTransform sheet = Make.Child<RectTransform>(_screens, "Screen_report");
			sheet.sizeDelta = new Vector2(500f, 500f);
			Report report = sheet.gameObject.AddComponent<Report>();
			report.Set("__id", MinigameScreenID.report);
			report.gameObject.AddComponent<AudioSource>().clip = Assets.Clip("stamp", 0.5f);
			report.gameObject.AddComponent<Image>();
			report.gameObject.AddComponent<DropTarget>().Set("__type", DropTargetType.stamp);
			report.statusList = StatusList(sheet);
			foreach(Image symbol in new Image[]{ report.statusList.symbolCondition, report.statusList.symbolFoodQuality, report.statusList.symbolCare, report.statusList.symbolComfort })
			{
				symbol.gameObject.AddComponent<Animation>().clip = Assets.Animation("status", 0.5f);
			}
			report.rewardValue = Make.Child<AnimatedValue>(sheet, "reward");
			report.rewardValue.txtValue = Make.Child<Text>(report.rewardValue.transform, "Text");
			report.btnVideo = Make.Button(sheet, "report_video", report, "OnVideoButton");
			report.checkButton = Make.Button(sheet, "report_check", report, "OnClose").gameObject;
			report.closeButton = Make.Button(sheet, "report_close", report, "OnClose").gameObject;
			report.btnBuyRoom = Make.Button(sheet, "report_buyRoom", report, "OnBuyRoomButton").gameObject;
			return Make.Fill(report);
		}

		/// <summary>
		/// The clipboard: its texts, the therapy step templates (a tap on a step calls OnStep),
		/// the status list, the helper's price (available or too expensive, each with its text), and
		/// its close, helper and store buttons.
		/// </summary>
		static void ClipboardGroup()
		{
			clipboard = canvas.GetComponentInChildren<Clipboard>(true);
			Transform t = clipboard.transform;
			Transform steps = Make.Object("Steps", t).transform;
			foreach(string name in new string[]{ "therapyStepPrefab", "therapyStepUnavailable" })
			{
				GameObject step = Make.Object(name, steps);
				step.AddComponent<Image>();
				Make.Wire(step.transform, clipboard, "OnStep").objectArgument = step.AddComponent<ClipboardTherapyStep>();
				Make.Object("check", step.transform);
				clipboard.Set(name, step);
			}
			clipboard.Set("statusList", StatusList(t));
			DisplayCosts costs = Make.Child<DisplayCosts>(t, "costsHelper");
			foreach(string name in new string[]{ "objAvailable", "objTooExpensive" })
			{
				GameObject price = Make.Object(name, costs.transform);
				Make.Child<Text>(price.transform, "Text");
				costs.Set(name, price);
			}
			clipboard.Set("costsHelper", costs);
			Make.Button(t, "close", clipboard, "OnClose", "false");
			Make.Button(t, "helper", clipboard, "OnButton", "helper");
			Make.Button(t, "store", clipboard, "OnButton", "store");
		}
	}
}
