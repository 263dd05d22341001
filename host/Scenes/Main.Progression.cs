using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Progression: the quest library with its slots and the daily video quest, the daily reward
	/// calendar, the lexicon with its tabs and page, the loot spawn points and boxes, the flying
	/// reward icons, the postcard photo set and the postcard album.
	/// </summary>
	public static partial class MainScene
	{
		public static QuestSystem questSystem;
		public static DailyReward dailyRewards;
		public static Lexicon lexicon;
		public static LootSpawner lootSpawner;
		public static UIRewards rewardIcons;
		public static Postcards postcardAlbum;

		static partial void BuildProgression()
		{
			QuestPanel();
			DailyRewardPanel();
			LexiconPanel();
			LootSpawnPoints();
			RewardIcons();
			PostcardAlbum();
		}

		static void QuestPanel()
		{
			questSystem = canvas.Find("Quests").GetComponent<QuestSystem>();
			QuestSlotTemplate((GameObject)questSystem.Get("entryPrefab"));
			QuestSlotTemplate((GameObject)questSystem.Get("entryPrefabVideo"));
			questSystem.Set("questCategories", QuestCategories()).Set("dailyVideoQuest", VideoQuest());
		}

		/// <summary>
		/// What a quest slot template has beside its collect button: a label per reward type, its
		/// collect button shown when done, and its controller ("show" brings it in; its hide sends
		/// hidden).
		/// </summary>
		static void QuestSlotTemplate(GameObject _template)
		{
			QuestSlot slot = _template.GetComponent<QuestSlot>();
			AnimatorController controller = new AnimatorController();
			AnimatorState idle = controller.AddState("idle", 1f, true);
			AnimatorState shown = controller.AddState("visible", 1f, true);
			AnimatorState hide = controller.AddState("hide", Animators.fadeTime, false, AnimEvent(UIAnimEventType.hidden));
			controller.AddTransition(idle, shown, -1f, new AnimatorCondition(AnimatorConditionMode.If, "show"));
			controller.AddTransition(shown, hide, -1f, new AnimatorCondition(AnimatorConditionMode.IfNot, "show"));
			slot.GetComponent<Animator>().runtimeAnimatorController = controller;

			List<RewardLabel> labels = new List<RewardLabel>();
			foreach(RewardType type in new RewardType[]{ RewardType.xp, RewardType.coins, RewardType.diamonds, RewardType.unlock, RewardType.storeItem })
			{
				labels.Add(Make.Child<RewardLabel>(slot.transform, "label_" + type).Set("type", type));
			}
			slot.Set("labels", labels.ToArray());
			slot.objCollect = slot.transform.Find("collect").gameObject;
		}

		static UIAnimEvents AnimEvent(UIAnimEventType _type)
		{
			UIAnimEvents behaviour = ScriptableObject.CreateInstance<UIAnimEvents>();
			behaviour.animEvent = _type;
			return behaviour;
		}

		/// <summary>
		/// Seven days of the calendar, each with its active look holding the collect button.
		/// </summary>
		static void DailyRewardPanel()
		{
			dailyRewards = canvas.Find("DailyReward").GetComponent<DailyReward>();
			List<DailyRewardEntry> entries = new List<DailyRewardEntry>();
			for(int day=1; day<=7; ++day)
			{
				DailyRewardEntry entry = Make.Child<DailyRewardEntry>(dailyRewards.transform, "day" + day);
				GameObject active = Make.Object("active", entry.transform);
				Make.Button(active.transform, "collect", dailyRewards, "OnCollect").GetComponent<Click>().objectArgument = entry;
				entry.Set("__content", DailyContent(day % 2 == 1 ? 50 * day : 0, day % 2 == 0 ? day / 2 : 0))
					.Set("objActive", new GameObject[]{ active })
					.Set("objInactive", new GameObject[]{ Make.Object("inactive", entry.transform) })
					.Set("objCollected", new GameObject[]{ Make.Object("collected", entry.transform) });
				entries.Add(entry);
			}
			dailyRewards.Set("entries", entries.ToArray());
		}

		static DailyRewardContent DailyContent(int _coins, int _diamonds)
		{
			return Serialized.New<DailyRewardContent>("__coins", _coins, "__diamonds", _diamonds, "__itemPool", new ItemVariation[0]);
		}

		/// <summary>
		/// The lexicon's category tabs and its page of entries.
		/// </summary>
		static void LexiconPanel()
		{
			lexicon = canvas.Find("Lexicon").GetComponent<Lexicon>();
			Tabs tabs = Make.Child<Tabs>(lexicon.transform, "Tabs");
			Tab tab = Make.Child<Tab>(tabs.transform, "tab");
			Make.Wire(tab, tabs, "OnClick").objectArgument = tab;
			tabs.Set("prefab", tab.gameObject);
			RectTransform row;
			lexicon.Set("categories", LexiconCategories()).Set("tabs", tabs).Set("scrollablePage", Page(lexicon.transform, out row));
			row.gameObject.AddComponent<LexiconEntry>();
		}

		/// <summary>
		/// A scrollable page without placeholders: one row for each entry, copied from its row prefab.
		/// </summary>
		static ScrollablePage Page(Transform _parent, out RectTransform _row)
		{
			ScrollablePage page = Make.Child<ScrollablePage>(_parent, "Page");
			ScrollRect scroll = Make.Child<RectTransform>(page.transform, "Scroll").gameObject.AddComponent<ScrollRect>();
			scroll.content = Make.Child<RectTransform>(scroll.transform, "Content");
			_row = Make.Child<RectTransform>(scroll.content, "row");
			return page.Set("scrollRect", scroll).Set("transContent", scroll.content).Set("prefab", _row);
		}

		/// <summary>
		/// Two spawn points before the house (the second only from level 3 on) and a bag of coins
		/// that opens and is removed through its animator.
		/// </summary>
		static void LootSpawnPoints()
		{
			lootSpawner = globals.GetComponentInChildren<LootSpawner>(true);
			lootSpawner.gameObject.AddComponent<AudioSource>();
			Transform first = Make.Object("LootPoint1", lootSpawner.transform).transform;
			first.position = new Vector3(2f, 0f, 4f);
			Transform second = Make.Object("LootPoint2", lootSpawner.transform).transform;
			second.position = new Vector3(-2f, 0f, 4f);

			GameObject bag = EngineHost.NewPrefab("lootbox_bag");
			bag.AddComponent<LootBox>().lootBoxType = LootBoxType.bag;
			bag.AddComponent<BoxCollider>();
			AnimatorController controller = new AnimatorController();
			AnimatorState idle = controller.AddState("idle", 1f, true);
			AnimatorState open = controller.AddState("open", 0.5f, false, LootEvent(LootEventType.lootBoxOpened));
			AnimatorState remove = controller.AddState("remove", 0.3f, false, LootEvent(LootEventType.lootBoxRemoved));
			AnimatorState gone = controller.AddState("gone", 1f, true);
			controller.AddTransition(idle, open, -1f, new AnimatorCondition(AnimatorConditionMode.If, "open"));
			controller.AddTransition(open, remove, 1f);
			controller.AddTransition(remove, gone, 1f);
			bag.AddComponent<Animator>().runtimeAnimatorController = controller;

			lootSpawner.Set("spawnPoints", new LootSpawnPoint[]{
					Serialized.New<LootSpawnPoint>("editorHint", "door", "conditions", new Condition[0], "lootTypes", new LootBoxType[]{ LootBoxType.bag }, "position", first),
					Serialized.New<LootSpawnPoint>("editorHint", "garden", "conditions", new Condition[]{ Serialized.New<Condition>("type", ConditionType.levelMin, "valueInt", 3) }, "lootTypes", new LootBoxType[]{ LootBoxType.bag }, "position", second),
				})
				.Set("lootBoxInfos", new LootBoxInfo[]{ Serialized.New<LootBoxInfo>("editorID", "coins", "type", LootBoxType.bag, "contentType", FlyingObjectType.coin, "numMin", 10, "numMax", 11) })
				.Set("prefabs", new LootBoxPrefabInfo[]{ Serialized.New<LootBoxPrefabInfo>("editorID", "bag", "type", LootBoxType.bag, "conditions", new Condition[0], "prefabs", new GameObject[]{ bag }) })
				.Set("spawnTimeMin", 20f).Set("spawnTimeMax", 30f)
				.Set("soundSpawn", Assets.Clip("loot_spawn", 0.5f)).Set("soundOpen", Assets.Clip("loot_open", 0.5f));
			foreach(SeasonDependentMaximum maximum in (SeasonDependentMaximum[])lootSpawner.Get("maxSimultaneousBoxes"))
			{
				maximum.maximum = 2;
			}
		}

		static LootEvents LootEvent(LootEventType _type)
		{
			LootEvents behaviour = ScriptableObject.CreateInstance<LootEvents>();
			behaviour.animEvent = _type;
			return behaviour;
		}

		/// <summary>
		/// The HUD's targets the reward icons fly to.
		/// </summary>
		static void RewardIcons()
		{
			rewardIcons = canvas.GetComponentInChildren<UIRewards>(true);
			ingameUI.rectTargetCoins = HudTarget("targetCoins", new Vector2(200f, 1000f));
			ingameUI.rectTargetDiamonds = HudTarget("targetDiamonds", new Vector2(400f, 1000f));
			ingameUI.rectTargetXp = HudTarget("targetXp", new Vector2(600f, 1000f));
		}

		static RectTransform HudTarget(string _name, Vector2 _position)
		{
			RectTransform target = Make.Child<RectTransform>(ingameUI.transform, _name);
			target.position = _position;
			return target;
		}

		/// <summary>
		/// The album's page of postcards, each a button with its reward, and the postcard photo set
		/// beside the studio's other sets.
		/// </summary>
		static void PostcardAlbum()
		{
			postcardAlbum = canvas.Find("Postcards").GetComponent<Postcards>();
			RectTransform row;
			postcardAlbum.Set("scrollablePage", Page(postcardAlbum.transform, out row));
			Postcard card = row.gameObject.AddComponent<Postcard>();
			Button button = Make.Button(card.transform, "button", card, "OnClick");
			button.image = button.gameObject.AddComponent<Image>();
			card.Set("button", button);

			List<AnimalPhotoSetup> setups = new List<AnimalPhotoSetup>((AnimalPhotoSetup[])studio.Get("setupInfos") ?? new AnimalPhotoSetup[0]);
			PhotoSet set = Serialized.New<PhotoSet>("editorID", "postcard", "camPosition", AnimalObjectType.photoPositionPortrait,
				"animalPosition", Make.Object("PostcardPosition", studio.transform), "animatorState", "photo", "objects", new GameObject[0]);
			setups.Add(Serialized.New<AnimalPhotoSetup>("editorID", "postcard", "type", AnimalPhotoType.postcard, "photoWidth", 64, "photoHeight", 48, "aspect", 4f / 3f, "photoSets", new PhotoSet[]{ set }));
			studio.Set("setupInfos", setups.ToArray());
			// Any discharged patient may send a postcard, the first one surely.
			globals.GetComponentInChildren<Balancing>(true).Set("__minAverageStateForPostcard", 0f);
		}
	}
}
