using System.Collections.Generic;

namespace Host
{
	/// <summary>
	/// The progression's small data set: the quest library (a story category and a main pool) with
	/// the daily video quest, and the lexicon's categories.
	/// </summary>
	public static partial class MainScene
	{
		/// <summary>
		/// The story category: collect coins first, then open a loot box, then (once the loot box quest
		/// is done) the daily bonus; the main pool: collect coins once more, and feed an animal, which
		/// unlocks the second plant spot; one-offs (repetitions 0).
		/// </summary>
		static QuestCategory[] QuestCategories()
		{
			QuestCategory story = Category("story", 1, 2, false, new QuestInfo[]{
				Quest("quest_coins", 0, Objective(ActionType.collect_coins, 20, LootBoxType.undef, -1), Reward(RewardType.xp, 5), Reward(RewardType.diamonds, 1)),
				Quest("quest_loot", 1, Objective(ActionType.collect_loot, 1, LootBoxType.basic, -1), Reward(RewardType.xp, 5)),
				Quest("quest_daily", 1, Objective(ActionType.collect_daily_bonus, 1, LootBoxType.undef, -1), Reward(RewardType.coins, 10))
					.Set("__conditions", new List<Condition>{ Serialized.New<Condition>("type", ConditionType.questCompleted, "valueString", "quest_loot") }),
			});
			QuestCategory pool = Category("pool", 0, 3, true, new QuestInfo[]{
				Quest("pool_coins", -1, Objective(ActionType.collect_coins, 40, LootBoxType.undef, 0), Reward(RewardType.xp, 2)),
				Quest("pool_feed", -1, Objective(ActionType.feed, 1, LootBoxType.undef, 0), Reward(RewardType.unlock, 1).Set("__stringValue", Data.questPlantUnlock).Set("__spriteValue", Assets.Sprite("unlock_plant"))),
			});
			return new QuestCategory[]{ story, pool };
		}

		/// <summary>
		/// A category as the scene holds it (its constructor is the one for the merged main pool).
		/// </summary>
		static QuestCategory Category(string _id, int _priority, int _max, bool _mainPool, QuestInfo[] _quests)
		{
			QuestCategory category = new QuestCategory(new List<QuestInfo>(_quests), _max);
			category.id = _id;
			category.priority = _priority;
			category.memberOfMainPool = _mainPool;
			category.countForGlobalMaximum = _mainPool;
			category.mainPool = false;
			return category;
		}

		/// <summary>
		/// Watch a video: nothing to count, its reward paid after the video.
		/// </summary>
		static QuestInfo VideoQuest()
		{
			return Quest("quest_video", -1, Objective(ActionType.undef, 0, LootBoxType.undef, -1), Reward(RewardType.coins, 30));
		}

		static QuestInfo Quest(string _id, int _state, QuestObjective _objective, params RewardInfo[] _rewards)
		{
			return Serialized.New<QuestInfo>("__id", _id, "__questState", _state, "__locaID", "QUEST_" + _id.ToUpper(), "__startMessageLocaID", string.Empty,
				"__icon", Assets.Sprite(_id), "__objective", _objective, "rewards", _rewards, "__conditions", new List<Condition>());
		}

		static QuestObjective Objective(ActionType _action, int _count, LootBoxType _loot, int _repetitions)
		{
			return Serialized.New<QuestObjective>("action", _action, "count", _count, "lootBoxType", _loot, "repetitions", _repetitions);
		}

		static RewardInfo Reward(RewardType _type, int _value)
		{
			return Serialized.New<RewardInfo>("__type", _type, "__intValue", _value);
		}

		/// <summary>
		/// The first patient's animal type, a category whose completion unlocks the plant spot; the
		/// cat; the diseases.
		/// </summary>
		static LexiconCategory[] LexiconCategories()
		{
			return new LexiconCategory[]{
				Serialized.New<LexiconCategory>("id", "dogs", "locaID", "LEXICON_DOGS", "unlockOnComplete", Data.plantUnlock, "entries", new LexiconEntryInfo[]{
					LexiconEntry(AnimalType.labrador.ToString()) }),
				Serialized.New<LexiconCategory>("id", "cats", "locaID", "LEXICON_CATS", "unlockOnComplete", string.Empty, "entries", new LexiconEntryInfo[]{
					LexiconEntry(AnimalType.cat.ToString()) }),
				Serialized.New<LexiconCategory>("id", "diseases", "locaID", "LEXICON_DISEASES", "unlockOnComplete", string.Empty, "entries", new LexiconEntryInfo[]{
					LexiconEntry(DiseaseID.D_tick_back.ToString()), LexiconEntry(DiseaseID.P_vaccination.ToString()), LexiconEntry(DiseaseID.G_intestinalparasite.ToString()) }),
			};
		}

		static LexiconEntryInfo LexiconEntry(string _id)
		{
			return Serialized.New<LexiconEntryInfo>("id", _id, "locaID", "LEXICON_" + _id.ToUpper(), "icon", Assets.Sprite("lexicon_" + _id));
		}
	}
}
