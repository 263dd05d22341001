using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The UI: UISystem with its state table and its groups, each group with its animator, the
	/// popups, the start menu and the ingame HUD with their buttons.
	/// </summary>
	public static partial class MainScene
	{
		public static StartMenu startMenu;
		public static IngameUI ingameUI;
		public static PopupManager popups;
		public static PopupOptions popupOptions;
		public static OverlaySwitcher overlay;

		static void Ui()
		{
			ui = Build.Child<UISystem>(null, "UISystem");
			Canvas c = Build.Child<Canvas>(ui.transform, "Canvas");
			canvas = c.transform;
			ui.canvas = c;
			ui.eventSystem = Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
			ui.dragItem = Build.Object("DragItem", canvas, false);
			ui.dragItemImage = ui.dragItem.AddComponent<Image>();

			StartMenuGroup();
			IngameGroup();
			PopupGroup();
			overlay = Group<OverlaySwitcher>("Overlay");
			overlay.variations = new OverlayPicture[]{ Serialized.New<OverlayPicture>("type", OverlayType.standard, "obj", Build.Object("OverlayPicture", overlay.transform)) };
			ui.overlayGroup = overlay;

			UIRewards rewards = Group<UIRewards>("Rewards", GlobalID.rewards);
			rewards.centerObj = Build.Child<RectTransform>(rewards.transform, "Center");
			Build.Fill(rewards);

			QuestSystem quests = Panel<QuestSystem>("Quests", GlobalID.quests, UIStateID.quests);
			Lexicon lexicon = Panel<Lexicon>("Lexicon", GlobalID.lexicon, UIStateID.lexicon);
			DailyReward daily = Panel<DailyReward>("DailyReward", GlobalID.dailyReward, UIStateID.dailyReward);
			Postcards postcards = Panel<Postcards>("Postcards", GlobalID.postcards, UIStateID.postcards);
			Helpers helpers = Panel<Helpers>("Helpers", GlobalID.helper, UIStateID.helper);
			Switchable[] ring = new Switchable[]{ quests, lexicon, daily, postcards, helpers };
			for(int i=0; i<ring.Length; ++i)
			{
				ring[i].Set("previous", ring[(i + ring.Length - 1) % ring.Length]).Set("next", ring[(i + 1) % ring.Length]);
			}

			Inventory inventory = Group<Inventory>("Inventory", GlobalID.inventory);
			DecoMode decoMode = Group<DecoMode>("DecoMode");
			Clipboard clipboard = Group<Clipboard>("Clipboard");
			ActionButtons actions = Group<ActionButtons>("ActionButtons");
			AnimalAction animalAction = Group<AnimalAction>("AnimalAction");
			MinigameUI minigameUI = Group<MinigameUI>("MinigameUI");
			CommonBG commonBG = Group<CommonBG>("CommonBG");
			Group<UINames>("Names");

			ui.Set("__states", new UIStateData[]{
				State(UIStateID.start, false, startMenu),
				State(UIStateID.ingame, true, ingameUI),
				State(UIStateID.room, true, ingameUI, actions, animalAction, inventory),
				State(UIStateID.minigame, true, ingameUI, minigameUI, inventory),
				State(UIStateID.decoMode, true, ingameUI, decoMode),
				State(UIStateID.clipboard, false, ingameUI, clipboard),
				State(UIStateID.quests, false, ingameUI, quests, commonBG),
				State(UIStateID.lexicon, false, ingameUI, lexicon, commonBG),
				State(UIStateID.dailyReward, false, ingameUI, daily, commonBG),
				State(UIStateID.postcards, false, ingameUI, postcards, commonBG),
				State(UIStateID.helper, false, ingameUI, helpers, commonBG),
				State(UIStateID.lootBox, false, ingameUI),
			});
			ui.switchOrder = new UIStateID[]{ UIStateID.quests, UIStateID.lexicon, UIStateID.dailyReward, UIStateID.postcards, UIStateID.helper };
			Build.Fill(ui);
		}

		static void StartMenuGroup()
		{
			startMenu = Group<StartMenu>("StartMenu");
			startMenu.btnCrosspromo = Build.Button(startMenu.transform, "crosspromo", () => startMenu.OnButton("crosspromo"));
			startMenu.txtCrosspromoButton = Build.Child<Text>(startMenu.btnCrosspromo.transform, "Label");
			startMenu.notifierCrosspromo = Build.Fill(Build.Child<Notifier>(startMenu.btnCrosspromo.transform, "Notifier"));
			Build.Button(startMenu.transform, "start", () => startMenu.OnButton("start"));
			Build.Button(startMenu.transform, "options", () => startMenu.OnButton("options"));
		}

		static void IngameGroup()
		{
			ingameUI = Group<IngameUI>("IngameUI", GlobalID.none, UIAnimEventType.postAppear);
			Transform t = ingameUI.transform;
			ingameUI.btnStore = Build.Button(t, "store", () => ingameUI.OnButton("store"));
			ingameUI.btnHelper = Build.Button(t, "helper", () => ingameUI.OnButton("helper"));
			ingameUI.btnQuest = Build.Button(t, "quests", () => ingameUI.OnButton("quests"));
			ingameUI.btnDeco = Build.Button(t, "deco", () => ingameUI.OnButton("deco"));
			ingameUI.btnDecoRoom = Build.Button(t, "decoRoom", () => ingameUI.OnButton("deco"));
			Build.Button(t, "home", () => ingameUI.OnButton("home"));
			ingameUI.notifierStore = Build.Fill(Build.Child<Notifier>(ingameUI.btnStore.transform, "Notifier"));
			ingameUI.notifierQuests = Build.Fill(Build.Child<Notifier>(ingameUI.btnQuest.transform, "Notifier"));
			ingameUI.notifierDeco = Build.Fill(Build.Child<Notifier>(ingameUI.btnDeco.transform, "Notifier"));

			ingameUI.anchorDisplay = Build.Child<RectTransform>(t, "DisplayAnchor");
			ingameUI.display = Build.Child<RectTransform>(t, "Display");
			IngameUIDisplay display = ingameUI.display.gameObject.AddComponent<IngameUIDisplay>();
			ingameUI.valueCoins = Value(ingameUI.display, "coins", display.OnCoins);
			ingameUI.valueDiamonds = Value(ingameUI.display, "diamonds", display.OnDiamonds);
			ingameUI.txtLevel = Build.Child<Text>(ingameUI.display, "level");
			ingameUI.imgXpfill = Build.Child<Image>(ingameUI.display, "xp");

			ingameUI.eventButtons = Build.Child<EventButtons>(t, "EventButtons");
			foreach(EventButtonType type in new EventButtonType[]{ EventButtonType.newAnimal, EventButtonType.dailyBonus, EventButtonType.helper, EventButtonType.newPostcard, EventButtonType.lexicon })
			{
				EventButton button = Build.Child<EventButton>(ingameUI.eventButtons.transform, "event_" + type);
				button.gameObject.AddComponent<Click>().action = button.OnClick;
				button.gameObject.AddComponent<Animation>().AddClip(Assets.Animation("remove", 0.3f), "remove");
				button.Set("__type", type).Set("removeClipName", "remove").Set("__sound", Assets.Clip("event", 0.3f));
				button.Set("notifier", Build.Fill(Build.Child<Notifier>(button.transform, "Notifier")));
			}
			GlobalIndicators indicators = Build.Child<GlobalIndicators>(t, "GlobalIndicators");
			List<GlobalIndicator> list = new List<GlobalIndicator>();
			foreach(EventButtonType type in new EventButtonType[]{ EventButtonType.newAnimal, EventButtonType.dailyBonus, EventButtonType.helper, EventButtonType.newPostcard, EventButtonType.lexicon })
			{
				list.Add(Serialized.New<GlobalIndicator>("type", type, "obj", Build.Object("indicator_" + type, indicators.transform)));
			}
			indicators.Set("indicators", list.ToArray());
			Build.Fill(ingameUI);
		}

		static AnimatedValue Value(Transform _parent, string _name, System.Action _onClick)
		{
			AnimatedValue value = Build.Button(_parent, _name, _onClick).gameObject.AddComponent<AnimatedValue>();
			value.txtValue = Build.Child<Text>(value.transform, "Text");
			return value;
		}

		static void PopupGroup()
		{
			popups = Build.Child<PopupManager>(canvas, "Popups");
			popups.animator = Animators.Popups(popups.gameObject);
			ui.popupGroup = popups;
			popups.windowsParent = Build.Object("Windows", popups.transform);
			Popup(PopupType.simpleText);
			Popup(PopupType.simpleRequest);
			Popup(PopupType.iconText);
			Popup(PopupType.iconRequest);
			Popup(PopupType.buyDeco);
			Popup(PopupType.news);
			Popup(PopupType.quest);
			Build.Button(Popup(PopupType.rateMyApp).transform, "later", () => popups.OnButton("later"));

			popupOptions = Popup<PopupOptions>(PopupType.options);
			Transform t = popupOptions.transform;
			popupOptions.objButtons = Build.Object("Buttons", t);
			popupOptions.objCredits = Build.Object("Credits", t);
			popupOptions.btnMusicOn = Build.Button(popupOptions.objButtons.transform, "music_on", () => popupOptions.OnClick("music_on"));
			popupOptions.btnMusicOff = Build.Button(popupOptions.objButtons.transform, "music_off", () => popupOptions.OnClick("music_off"));
			popupOptions.btnSoundOn = Build.Button(popupOptions.objButtons.transform, "sound_on", () => popupOptions.OnClick("sound_on"));
			popupOptions.btnSoundOff = Build.Button(popupOptions.objButtons.transform, "sound_off", () => popupOptions.OnClick("sound_off"));
			Build.Button(popupOptions.objButtons.transform, "policy", () => popupOptions.OnClick("policy"));
			Build.Button(popupOptions.objButtons.transform, "contact", () => popupOptions.OnClick("contact"));
			Build.Button(popupOptions.objButtons.transform, "credits", () => popupOptions.OnClick("credits"));
			Build.Button(popupOptions.objCredits.transform, "buttons", () => popupOptions.OnClick("buttons"));
			popupOptions.qualitySlider = Build.Child<Slider>(popupOptions.objButtons.transform, "quality");
			popupOptions.qualitySlider.gameObject.AddComponent<Click>().action = popupOptions.OnQualitySlider;
		}

		static Popup Popup(PopupType _type)
		{
			return Popup<Popup>(_type);
		}

		static T Popup<T>(PopupType _type) where T : Popup
		{
			T popup = Build.Child<T>(popups.windowsParent.transform, "popup_" + _type);
			popup.type = _type;
			popup.texts = new Text[]{ Build.Child<Text>(popup.transform, "Text") };
			popup.icons = new Image[]{ Build.Child<Image>(popup.transform, "Icon") };
			popup.btnClose = Build.Button(popup.transform, "close", () => popups.OnButton("close"));
			popup.btnYes = Build.Button(popup.transform, "yes", () => popups.OnButton("yes"));
			popup.btnNo = Build.Button(popup.transform, "no", () => popups.OnButton("no"));
			return popup;
		}

		/// <summary>
		/// A UI group under the canvas with its animator (hidden and visible states and the
		/// UIAnimEvents the group waits for) and its id.
		/// </summary>
		public static T Group<T>(string _name, GlobalID _id = GlobalID.none, params UIAnimEventType[] _appearEvents) where T : UIGroup
		{
			T group = Build.Child<T>(canvas, _name);
			group.animator = Animators.UiGroup(group.gameObject, _appearEvents);
			group.Set("__id", _id);
			return group;
		}

		/// <summary>
		/// A switchable panel (quests, lexicon, ...) with its state and its close, next and previous
		/// buttons.
		/// </summary>
		public static T Panel<T>(string _name, GlobalID _id, UIStateID _state) where T : Switchable
		{
			T panel = Group<T>(_name, _id);
			panel.Set("__uiState", _state);
			Build.Button(panel.transform, "close", panel.OnClose);
			Build.Button(panel.transform, "next", panel.OnNext);
			Build.Button(panel.transform, "previous", panel.OnPrevious);
			return panel;
		}

		static UIStateData State(UIStateID _id, bool _gamestate, params UIGroup[] _groups)
		{
			return Serialized.New<UIStateData>("editorID", _id.ToString(), "id", _id, "visibleGroups", _groups, "isGamestate", _gamestate);
		}
	}
}
