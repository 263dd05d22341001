using Store;

namespace Host
{
	/// <summary>
	/// The decorations' data: the store items of the deco variations, of the examination room's
	/// upgrade and of the laboratory's build (the treat bought when none is left is in the store's
	/// catalogue).
	/// </summary>
	public static partial class Data
	{
		/// <summary>The store id that builds (index 0) and upgrades (index 1) the examination room.</summary>
		public static readonly string[] examUpgrades = new string[]{ "examroom_build", "examroom_upgrade" };
		/// <summary>The store id that builds the laboratory, unfurnished at the start.</summary>
		public static readonly string[] labUpgrades = new string[]{ "labroom_build" };
		/// <summary>The unlock id of the locked plant spot (the lexicon's dogs category gives it).</summary>
		public const string plantUnlock = "unlock_plant";
		/// <summary>The unlock id of the second locked plant spot (a quest's reward).</summary>
		public const string questPlantUnlock = "unlock_plant_quest";

		public static IapItem[] DecoStoreItems()
		{
			return new IapItem[]{
				Item("carpet_01", 3, IapType.item, 100, -1, 0, 0),
				Item("carpet_02", 3, IapType.item, 150, -1, 0, 0),
				Item("plantsindoor_00", 3, IapType.item, 50, -1, 0, 0),
				Item(examUpgrades[0], 3, IapType.item, 300, -1, 0, 0),
				Item(examUpgrades[1], 3, IapType.item, 300, -1, 0, 0),
				Item(labUpgrades[0], 3, IapType.item, 300, -1, 0, 0),
			};
		}
	}
}
