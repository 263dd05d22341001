using Store;

namespace Host
{
	/// <summary>
	/// The scene's small data set. An area adds its data in a partial file of its own
	/// (Data.Hospital.cs, ...) and hands it to its objects from its MainScene hook.
	/// </summary>
	public static partial class Data
	{
		/// <summary>The store item the news popup leads to.</summary>
		public const string newsItem = "animal_cat";

		/// <summary>
		/// xp, coins and diamonds paid for each origin (the level-up pays 2 diamonds and 100 coins);
		/// condition, care, food quality and comfort pay by the status level the report shows (0 to
		/// 4, as the Balancing's four thresholds give): 5 coins more for each level.
		/// </summary>
		public static RewardDataSet[] Rewards()
		{
			System.Collections.Generic.List<RewardDataSet> sets = new System.Collections.Generic.List<RewardDataSet>();
			for(RewardOrigin origin = RewardOrigin.animalDischargeReferral; origin < RewardOrigin.COUNT; ++origin)
			{
				RewardTriplet reward = origin == RewardOrigin.levelUp ? Serialized.New<RewardTriplet>("xp", 0, "coins", 100, "diamonds", 2)
					: Serialized.New<RewardTriplet>("xp", 10, "coins", 20, "diamonds", origin == RewardOrigin.video ? 1 : 0);
				RewardTriplet[] levels = new RewardTriplet[]{ reward };
				if(origin >= RewardOrigin.condition && origin <= RewardOrigin.comfort)
				{
					levels = new RewardTriplet[5];
					for(int level=0; level<levels.Length; ++level)
					{
						levels[level] = Serialized.New<RewardTriplet>("xp", 0, "coins", level * 5, "diamonds", 0);
					}
				}
				sets.Add(Serialized.New<RewardDataSet>("editorID", origin.ToString(), "__origin", origin, "__rewards", levels));
			}
			return sets.ToArray();
		}

		public static SeasonData[] Seasons()
		{
			return new SeasonData[]{
				Serialized.New<SeasonData>("editorID", "easter", "seasonType", Season.easter, "enabled", true, "dateType", SeasonDateType.relativToEaster, "offset", -7, "duration", 14),
				Serialized.New<SeasonData>("editorID", "xmas", "seasonType", Season.xmas, "enabled", true, "dateType", SeasonDateType.fixDate, "day", 1, "month", 12, "duration", 30),
			};
		}

		public static SeasonDependentID[] SeasonDependentIds()
		{
			return new SeasonDependentID[]{
				Serialized.New<SeasonDependentID>("id", "deco_xmas_tree", "allowedSeasons", new Season[]{ Season.xmas }),
				Serialized.New<SeasonDependentID>("id", "deco_easter_egg", "allowedSeasons", new Season[]{ Season.easter }),
				Serialized.New<SeasonDependentID>("id", xmasTab, "allowedSeasons", new Season[]{ Season.xmas }),
				Serialized.New<SeasonDependentID>("id", xmasItem, "allowedSeasons", new Season[]{ Season.xmas }),
			};
		}

		static IapItem Item(string _id, int _subCategory, IapType _type, int _coins, int _diamonds, int _packCoins, int _packDiamonds)
		{
			Contents contents = new Contents();
			contents.coins = _packCoins;
			contents.diamonds = _packDiamonds;
			contents.ids = new string[0];
			IapItem item = Serialized.New<IapItem>("id", _id, "subCategory", _subCategory, "type", _type, "priceCoins", _coins, "priceDiamonds", _diamonds, "contents", contents,
				"locaIdTitle", "STORE_" + _id.ToUpper(), "locaIdDescription", "STORE_" + _id.ToUpper() + "_DESC", "specialOfferTimes", new SpecialOfferTime[0]);
			item.sku = new SkuData();
			item.tracking = new TrackingData();
			return item;
		}
	}
}
