/*
 * Button handlers that open the store at the coins or diamonds category and play a click.
 */
using UnityEngine;

public class IngameUIDisplay : MonoBehaviour
{
	public void OnCoins()
	{
		Store.IngameStoreUI.ShowCategory(Store.IngameStore.coinsCategoryID, 0, false);
		Game.PlayClickSound();
	}
	public void OnDiamonds()
	{
		Store.IngameStoreUI.ShowCategory(Store.IngameStore.diamondsCategoryID, 0, false);
		Game.PlayClickSound();
	}
}
