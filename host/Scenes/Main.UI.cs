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

		static void BuildUi()
		{
			// ui is set first: the canvas, the groups and the popups all hang below it or are
			// handed to it.
			ui = Make.Child<UISystem>(null, "UISystem");
			GameObject canvasObject = Make.Object("Canvas", ui.transform);
			// The RectTransform goes on before canvas reads the transform, so canvas is that
			// RectTransform.
			canvasObject.AddComponent<RectTransform>();
			ui.canvas = canvasObject.AddComponent<Canvas>();
			canvas = canvasObject.transform;
			// Set by BuildCore; null here if BuildCore has not run.
			ui.eventSystem = eventSystem;
			ui.dragItem = Make.Object("DragItem", canvas, false);
			ui.dragItemImage = ui.dragItem.AddComponent<Image>();

			StartMenuGroup();
			IngameGroup();
			PopupGroup();
			overlay = Group<OverlaySwitcher>("Overlay");
			// A single variation, the standard overlay, whose picture object is a child of the
			// overlay group.
			overlay.variations = new OverlayPicture[]{ Serialized.New<OverlayPicture>("type", OverlayType.standard, "obj", Make.Object("OverlayPicture", overlay.transform)) };
			ui.overlayGroup = overlay;

			UIRewards rewards = Group<UIRewards>("Rewards", GlobalID.rewards);
			rewards.centerObj = Make.Child<RectTransform>(rewards.transform, "Center");
			rewards.gameObject.AddComponent<AudioSource>();
			rewards.Set("maxValuePerCoin", 10).Set("maxValuePerDiamond", 1).Set("maxValuePerStar", 10);
			// One RewardIcon per listed type, named "reward_" plus the member name, e.g.
			// reward_coin.
			foreach(FlyingObjectType type in new FlyingObjectType[]{ FlyingObjectType.coin, FlyingObjectType.xp, FlyingObjectType.diamond, FlyingObjectType.item, FlyingObjectType.unlock })
			{
				RewardIcon icon = Make.Child<RewardIcon>(rewards.transform, "reward_" + type);
				icon.type = type;
				icon.icon = icon.gameObject.AddComponent<Image>();
				Animators.RewardIcon(icon.gameObject);
			}
			// Filled only after Center and the icons exist under it.
			Make.Fill(rewards);

			// LevelUp is a plain child of the canvas, not a Group: no animator from
			// Animators.UiGroup, no id, and it is in no UI state below.
			LevelUp levelUp = Make.Child<LevelUp>(canvas, "LevelUp");
			levelUp.gameObject.AddComponent<Animation>().clip = Assets.Animation("levelup", 2f);
			levelUp.gameObject.AddComponent<AudioSource>().clip = Assets.Clip("levelup", 2f);

			QuestSystem quests = Panel<QuestSystem>("Quests", GlobalID.quests, UIStateID.quests);
			// Both slot templates go under List.
			Transform questList = Make.Object("List", quests.transform).transform;
			// entryPrefab is the plain slot, entryPrefabVideo the one named QuestSlotVideo; each
			// has only a collect button.
			quests.Set("entryPrefab", QuestSlot(questList, "QuestSlot")).Set("entryPrefabVideo", QuestSlot(questList, "QuestSlotVideo"));
			Lexicon lexicon = Panel<Lexicon>("Lexicon", GlobalID.lexicon, UIStateID.lexicon);
			DailyReward daily = Panel<DailyReward>("DailyReward", GlobalID.dailyReward, UIStateID.dailyReward);
			Postcards postcards = Panel<Postcards>("Postcards", GlobalID.postcards, UIStateID.postcards);
			Helpers helpers = Panel<Helpers>("Helpers", GlobalID.helper, UIStateID.helper);
			foreach(HelperType type in new HelperType[]{ HelperType.food, HelperType.water, HelperType.clean, HelperType.box })
			{
				// One entry per helper type: helper_food, helper_water, helper_clean and
				// helper_box.
				Make.Child<HelperEntry>(helpers.transform, "helper_" + type).Set("__type", type);
			}
			// The panels form a ring in this order for their next and previous buttons.
			Switchable[] ring = new Switchable[]{ quests, lexicon, daily, postcards, helpers };
			for(int i=0; i<ring.Length; ++i)
			{
				// Adding ring.Length before subtracting keeps the index non-negative, since %
				// keeps the sign in C#: at i = 0 previous is (0 + 5 - 1) % 5 = 4, helpers; at i =
				// 4 next is 5 % 5 = 0, quests.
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

			// Each state lists the groups visible in it; every state but start shows ingameUI, and
			// the second argument marks it a game state.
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
			// The same five panel states in the same order as the ring above.
			ui.switchOrder = new UIStateID[]{ UIStateID.quests, UIStateID.lexicon, UIStateID.dailyReward, UIStateID.postcards, UIStateID.helper };
			// Filled last, once the state table and the switch order are set.
			Make.Fill(ui);
		}

		static void StartMenuGroup()
		{
			// All start menu buttons call StartMenu.OnButton; the string after the method name
			// tells them apart.
			startMenu = Group<StartMenu>("StartMenu");
			startMenu.btnCrosspromo = Make.Button(startMenu.transform, "crosspromo", startMenu, "OnButton", "crosspromo");
			// Label and Notifier are children of the crosspromo button, so they are inactive
			// whenever its object is.
			startMenu.txtCrosspromoButton = Make.Child<Text>(startMenu.btnCrosspromo.transform, "Label");
			startMenu.notifierCrosspromo = Make.Fill(Make.Child<Notifier>(startMenu.btnCrosspromo.transform, "Notifier"));
			Make.Button(startMenu.transform, "start", startMenu, "OnButton", "start");
			Make.Button(startMenu.transform, "options", startMenu, "OnButton", "options");
		}

		static void IngameGroup()
		{
			// No id, but its animator waits for the postAppear event.
			ingameUI = Group<IngameUI>("IngameUI", GlobalID.undef, UIAnimEventType.postAppear);
			Transform t = ingameUI.transform;
			ingameUI.btnStore = Make.Button(t, "store", ingameUI, "OnButton", "store");
			ingameUI.btnHelper = Make.Button(t, "helper", ingameUI, "OnButton", "helper");
			ingameUI.btnQuest = Make.Button(t, "quests", ingameUI, "OnButton", "quests");
			ingameUI.btnDeco = Make.Button(t, "deco", ingameUI, "OnButton", "deco");
			// The room deco button passes "deco" like the main one, so both reach the same
			// OnButton case.
			ingameUI.btnDecoRoom = Make.Button(t, "decoRoom", ingameUI, "OnButton", "deco");
			// The home button is not kept in a field.
			Make.Button(t, "home", ingameUI, "OnButton", "home");
			// Only store, quests and deco carry notifiers.
			ingameUI.notifierStore = Make.Fill(Make.Child<Notifier>(ingameUI.btnStore.transform, "Notifier"));
			ingameUI.notifierQuests = Make.Fill(Make.Child<Notifier>(ingameUI.btnQuest.transform, "Notifier"));
			ingameUI.notifierDeco = Make.Fill(Make.Child<Notifier>(ingameUI.btnDeco.transform, "Notifier"));

			ingameUI.anchorDisplay = Make.Child<RectTransform>(t, "DisplayAnchor");
			ingameUI.display = Make.Child<RectTransform>(t, "Display");
			IngameUIDisplay display = ingameUI.display.gameObject.AddComponent<IngameUIDisplay>();
			// The coin and diamond values are buttons too; a tap calls IngameUIDisplay.OnCoins or
			// OnDiamonds.
			ingameUI.valueCoins = Value(ingameUI.display, "coins", display, "OnCoins");
			ingameUI.valueDiamonds = Value(ingameUI.display, "diamonds", display, "OnDiamonds");
			ingameUI.txtLevel = Make.Child<Text>(ingameUI.display, "level");
			ingameUI.imgXpfill = Make.Child<Image>(ingameUI.display, "xp");

			ingameUI.eventButtons = Make.Child<EventButtons>(t, "EventButtons");
			ingameUI.eventButtons.gameObject.AddComponent<AudioSource>();
			foreach(EventButtonType type in new EventButtonType[]{ EventButtonType.newAnimal, EventButtonType.dailyBonus, EventButtonType.helper, EventButtonType.newPostcard, EventButtonType.lexicon })
			{
				EventButton button = Make.Child<EventButton>(ingameUI.eventButtons.transform, "event_" + type);
				Make.Wire(button, button, "OnClick");
				// The clip is added under the name "remove", which removeClipName has to match.
				button.gameObject.AddComponent<Animation>().AddClip(Assets.Animation("remove", 0.3f), "remove");
				button.Set("__type", type).Set("removeClipName", "remove").Set("__sound", Assets.Clip("event", 0.3f));
				button.Set("notifier", Make.Fill(Make.Child<Notifier>(button.transform, "Notifier")));
			}
			SpecialOfferButtonControl offer = Make.Child<SpecialOfferButtonControl>(t, "SpecialOffer");
			// The special offer is tied to the xmas season and the xmas store item.
			offer.Set("objectToDisplay", Make.Button(offer.transform, "specialOffer", offer, "OnButton").gameObject).Set("season", Season.xmas)
				.Set("targetType", NewsTarget.store).Set("storeTargetItem", Data.xmasItem);
						GlobalIndicators indicators = Make.Child<GlobalIndicators>(t, "GlobalIndicators");
			List<GlobalIndicator> list = new List<GlobalIndicator>();
			// The same five event types in the same order as the event buttons above: one
			// indicator each, named "indicator_" plus the type.
			foreach(EventButtonType type in new EventButtonType[]{ EventButtonType.newAnimal, EventButtonType.dailyBonus, EventButtonType.helper, EventButtonType.newPostcard, EventButtonType.lexicon })
			{
				list.Add(Serialized.New<GlobalIndicator>("type", type, "obj", Make.Object("indicator_" + type, indicators.transform)));
			}
			indicators.Set("indicators", list.ToArray());
			Make.Fill(ingameUI);
		}

		/// <summary>
		/// A quest slot template in the quest list (the panel copies it for each quest).
		/// </summary>
		static GameObject QuestSlot(Transform _list, string _name)
		{
			QuestSlot slot = Make.Child<QuestSlot>(_list, _name);
			Animators.Plain(slot.gameObject);
			Make.Button(slot.transform, "collect", slot, "OnCollect");
			return slot.gameObject;
		}

		static AnimatedValue Value(Transform _parent, string _name, Component _target, string _method)
		{
			// The AnimatedValue sits on the button's own object; its text is a child named Text.
			AnimatedValue value = Make.Button(_parent, _name, _target, _method).gameObject.AddComponent<AnimatedValue>();
			value.txtValue = Make.Child<Text>(value.transform, "Text");
			return value;
		}

		static void PopupGroup()
		{
			// Popups are not made through Group: they get their own animator from Animators.Popups
			// and go to ui.popupGroup.
			popups = Make.Child<PopupManager>(canvas, "Popups");
			popups.animator = Animators.Popups(popups.gameObject);
			ui.popupGroup = popups;
			// windowsParent has to exist before the first Popup call, which parents every window
			// to it.
			popups.windowsParent = Make.Object("Windows", popups.transform);
			Popup(PopupType.simpleText);
			Popup(PopupType.simpleRequest);
			Popup(PopupType.iconText);
			Popup(PopupType.iconRequest);
			Popup(PopupType.buyDeco);
			Popup(PopupType.news);
			Popup(PopupType.quest);
			// Only the rate popup gets a "later" button; like close, yes and no it calls the
			// manager's OnButton.
			Make.Button(Popup(PopupType.rateMyApp).transform, "later", popups, "OnButton", "later");

			// The options popup also gets the text, icon and close, yes and no buttons every popup
			// has.
			popupOptions = Popup<PopupOptions>(PopupType.options);
			Transform t = popupOptions.transform;
			popupOptions.objButtons = Make.Object("Buttons", t);
			popupOptions.objCredits = Make.Object("Credits", t);
			popupOptions.btnMusicOn = Make.Button(popupOptions.objButtons.transform, "music_on", popupOptions, "OnClick", "music_on");
			popupOptions.btnMusicOff = Make.Button(popupOptions.objButtons.transform, "music_off", popupOptions, "OnClick", "music_off");
			popupOptions.btnSoundOn = Make.Button(popupOptions.objButtons.transform, "sound_on", popupOptions, "OnClick", "sound_on");
			popupOptions.btnSoundOff = Make.Button(popupOptions.objButtons.transform, "sound_off", popupOptions, "OnClick", "sound_off");
			Make.Button(popupOptions.objButtons.transform, "policy", popupOptions, "OnClick", "policy");
			Make.Button(popupOptions.objButtons.transform, "contact", popupOptions, "OnClick", "contact");
			Make.Button(popupOptions.objButtons.transform, "credits", popupOptions, "OnClick", "credits");
			Make.Button(popupOptions.objCredits.transform, "buttons", popupOptions, "OnClick", "buttons");
			popupOptions.qualitySlider = Make.Child<Slider>(popupOptions.objButtons.transform, "quality");
			// Its steps 0, 1 and 2: low, medium and high.
			popupOptions.qualitySlider.maxValue = 2f;
			Make.Wire(popupOptions.qualitySlider, popupOptions, "OnQualitySlider");
		}

		static Popup Popup(PopupType _type)
		{
			return Popup<Popup>(_type);
		}

		static T Popup<T>(PopupType _type) where T : Popup
		{
			// Each window is named "popup_" plus its type, e.g. popup_news.
			T popup = Make.Child<T>(popups.windowsParent.transform, "popup_" + _type);
			popup.type = _type;
			// Every popup gets exactly one Text and one Image; the arrays hold just these.
			popup.texts = new Text[]{ Make.Child<Text>(popup.transform, "Text") };
			popup.icons = new Image[]{ Make.Child<Image>(popup.transform, "Icon") };
			// These buttons call the manager, not the popup, with their own name as argument.
			popup.btnClose = Make.Button(popup.transform, "close", popups, "OnButton", "close");
			popup.btnYes = Make.Button(popup.transform, "yes", popups, "OnButton", "yes");
			popup.btnNo = Make.Button(popup.transform, "no", popups, "OnButton", "no");
			return popup;
		}

		/// <summary>
		/// A UI group under the canvas with its animator (hidden and visible states and the
		/// UIAnimEvents the group waits for) and its id.
		/// </summary>
		public static T Group<T>(string _name, GlobalID _id = GlobalID.undef, params UIAnimEventType[] _appearEvents) where T : UIGroup
		{
			// Groups hang directly under the canvas, so canvas must be set before the first call.
			T group = Make.Child<T>(canvas, _name);
			group.animator = Animators.UiGroup(group.gameObject, _appearEvents);
			// Groups without a global id keep GlobalID.undef.
			group.Set("__id", _id);
			return group;
		}

		/// <summary>
		/// A switchable panel (quests, lexicon, ...) with its state and its close, next and previous
		/// buttons.
		/// </summary>
		public static T Panel<T>(string _name, GlobalID _id, UIStateID _state) where T : Switchable
		{
			// Panels pass no appear events, unlike ingameUI.
			T panel = Group<T>(_name, _id);
			panel.Set("__uiState", _state);
			// These buttons call the panel itself, not the popup manager.
			Make.Button(panel.transform, "close", panel, "OnClose");
			Make.Button(panel.transform, "next", panel, "OnNext");
			Make.Button(panel.transform, "previous", panel, "OnPrevious");
			return panel;
		}

		static UIStateData State(UIStateID _id, bool _gamestate, params UIGroup[] _groups)
		{
			// editorID is the enum member's name, e.g. "quests" for UIStateID.quests.
			return Serialized.New<UIStateData>("editorID", _id.ToString(), "id", _id, "visibleGroups", _groups, "isGamestate", _gamestate);
		}
	}
}
