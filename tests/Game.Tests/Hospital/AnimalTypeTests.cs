using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// H13: an animal type bought in the store starts to arrive.
/// </summary>
public class AnimalTypeTests : HospitalTest
{
	[Fact]
	public void TheBoughtCatIsTheNextPatient()
	{
		AnimalData first = PatientInBox(DiseaseID.G_gastritis);
		Assert.False(AnimalFactory.animalInfos[(int)AnimalType.cat].available);
		Store.IngameStore.AddDiamonds(30, false);
		// Bought straight from its entry (the store's confirmation popup is the store's own job).
		Store.IngameStore.GetItem(Data.catItem, false).requestPopup = false;
		Store.IngameStore.OnBuy(Data.catItem, Store.CurrencyType.diamonds);
		Assert.Equal(0, Store.IngameStore.diamonds);
		Assert.True(AnimalFactory.animalInfos[(int)AnimalType.cat].available);

		Player.Back();
		Assert.True(Session.Until(() => Facility.GetAllAnimals(false).Count == 2, 20f), "no second patient arrived");
		AnimalData second = Facility.GetAllAnimals(false).Find(a => a != first);
		Assert.Equal(AnimalType.cat, second.type);
		Assert.Contains(second.animalName, new string[]{ "Bella", "Luna", "Daisy", "Molly", "Lucy", "Rosie", "Ginger", "Poppy" });
		Assert.Same(MainScene.Room(RoomType.reception), second.currentRoom);
	}
}
