/*
 * Checks item counts during the treat minigame and across restarts. An item is used by dragging it
 * from its slot onto the scene, and its count is read both from Inventory and from the slot's
 * counter text. A used-up item stays at zero after a restart and is bought again through the empty
 * slot shown for it.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// D6: the inventory bar, an item dragged and used up, a used-up consumable not dragged but bought, the counts kept.
/// </summary>
public class InventoryTests : DecoTest
{
	static string Counter(ItemVariation _item)
	{
		return SlotOf(_item).txtCounter.text;
	}

	[Fact]
	public void ADroppedTreatIsUsedUpAndTheCountIsKept()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_gastritis);
		Player.Press("action_giveTreat");
		WaitForMinigame(TherapyID.giveTreat);
		Assert.Equal("3", Counter(ItemVariation.treat_std));
		DragItem(ItemVariation.treat_std, SceneSpot());
		Assert.True(Session.Until(() => Inventory.GetItem(ItemVariation.treat_std).count == 2, 5f), "the treat was not used up");

		Restart();
		StartPlaying();
		Assert.Equal(2, Inventory.GetItem(ItemVariation.treat_std).count);
	}

	[Fact]
	public void UsedUpConsumablesStayUsedUpAfterARestart()
	{
		Boot();
		Play();
		foreach(ItemVariation variation in System.Enum.GetValues(typeof(ItemVariation)))
		{
			Item item = Inventory.GetItem(variation);
			if(item != null){
				item.Consume(item.count);
			}
		}

		Restart();
		StartPlaying();
		Assert.Equal(0, Inventory.GetItem(ItemVariation.treat_std).count);
	}

	[Fact]
	public void AUsedUpTreatIsBoughtFromItsSlot()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_gastritis);
		Store.IngameStore.AddCoins(100, true);
		Inventory.ConsumeItem(ItemVariation.treat_std, 3);
		Player.Press("action_giveTreat");
		WaitForMinigame(TherapyID.giveTreat);
		Assert.Equal("0", Counter(ItemVariation.treat_std));
		DragItem(ItemVariation.treat_std, SceneSpot());
		Session.Seconds(1f);
		Assert.Equal(0, animal.treatCount);
		Player.Press("SlotEmpty");
		Player.Press("buy");
		Player.Press("StorePopup/yes");
		// 100 - 80 = 20 coins for one treat. The counter then shows 1 and the item's slot is again
		// a regular Slot clone rather than the empty one.
		Assert.Equal(80, Store.IngameStore.coins);
		Player.Press("IngameStoreUI/close");
		Assert.Equal("1", Counter(ItemVariation.treat_std));
		Assert.StartsWith("Slot(", SlotOf(ItemVariation.treat_std).name);
	}
}
