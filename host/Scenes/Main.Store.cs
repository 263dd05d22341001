using UnityEngine;

namespace Host
{
	/// <summary>
	/// The in-game store: IngameStore on the object Game switches on, and IngameStoreUI with its
	/// animator.
	/// </summary>
	public static partial class MainScene
	{
		public static Store.IngameStore store;
		public static Store.IngameStoreUI storeUI;

		static void BuildStore()
		{
			store = Make.Child<Store.IngameStore>(null, "IngameStore", false);
			store.categories = Data.StoreCategories();
			store.items = Data.StoreItems();
			store.coinsCategory = "coins";
			store.diamondsCategory = "diamonds";
			store.fullVersionItem = "fullversion";
			game.Set("ingameStoreObject", store.gameObject);

			storeUI = Make.Child<Store.IngameStoreUI>(canvas, "IngameStoreUI");
			storeUI.Set("animator", Animators.Plain(storeUI.gameObject));
		}
	}
}
