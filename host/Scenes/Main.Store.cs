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
			Animator animator = Animators.Plain(storeUI.gameObject);
			// The controller's "mode" starts at -1: the store is hidden.
			animator.SetInteger("mode", -1);
			storeUI.Set("animator", animator);
		}
	}
}
