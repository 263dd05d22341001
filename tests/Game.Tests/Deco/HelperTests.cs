/*
 * Exercises the helper screen from the HUD's helper button through hiring. Diamonds are set with
 * AddDiamonds, a helper is hired through its hire button and the confirmation popup, and the
 * outcome is read from the diamonds left, the Helpers statics and the objects the helper acts on.
 * A hire button is not shown when it cannot be used: with too few diamonds a tooExpensive button
 * shows instead, and the private helper needs an animal chosen first.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// D7: helpers hired with diamonds from the helper screen.
/// </summary>
public class HelperTests : DecoTest
{
	/// <summary>
	/// A patient in its box, the box left for the facility view.
	/// </summary>
	AnimalData PatientInBoxLeft()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_gastritis);
		Player.Back();
		Assert.True(Session.Until(() => Room.selected == null && Session.InGame(), 5f));
		return animal;
	}

	void OpenHelpers()
	{
		Player.Press("helper");
		Assert.True(Session.Until(() => View.Shows(MainScene.canvas.Find("Helpers").GetComponent<Helpers>())));
	}

	[Fact]
	public void TooExpensiveOpensTheDiamondShop()
	{
		Boot();
		Play();
		OpenHelpers();
		Assert.False(Player.Sees("helper_food/hire"));
		Player.Press("helper_food/tooExpensive");
		// With no diamonds added only tooExpensive shows, and pressing it puts the store's
		// animator into mode 4 on the diamonds category.
		Assert.Equal(4, MainScene.storeUI.animator.GetInteger("mode"));
		Assert.Equal("diamonds", ((Store.IapCategory)MainScene.storeUI.Get("currentCategory")).id);
	}

	[Fact]
	public void TheHiredFoodHelperFillsTheBowl()
	{
		AnimalData animal = PatientInBoxLeft();
		RoomEquipment bowl = animal.box.currentFurniture.equipments[(int)RoomEquipmentType.food];
		Assert.Equal(ItemVariation.none, bowl.contentItem);
		Store.IngameStore.AddDiamonds(12, true);
		OpenHelpers();
		Player.Press("helper_food/hire");
		Assert.StartsWith("simpleRequest: " + LocaManager.GetString("CONFIRM_HELPER_FOOD").Replace("%VALUE%", "5"), WaitForPopup());
		Player.Press("yes");
		// 12 - 5 = 7 diamonds remain once yes is pressed, matching the price of 5 shown in the
		// popup.
		Assert.Equal(7, Store.IngameStore.diamonds);
		Assert.False(Player.Sees("helper_food/hire"));
		Assert.True(Session.Until(() => bowl.contentItem == ItemVariation.food_std, 2f), "the bowl was not filled");
		Session.Frames(1);
		UnityEngine.UI.Text left = (UnityEngine.UI.Text)MainScene.canvas.Find("Helpers/helper_food").GetComponent<HelperEntry>().Get("txtValueActive");
		// Filling the bowl used one action, so the entry's active text shows the balancing's
		// action count minus one; the frame before it lets the entry refresh.
		Assert.Equal(LocaManager.GetString("HELPER_LEFT_ACTIONS").Replace("%ACTIONS%", (Balancing.numHelperFoodActions - 1).ToString()), left.text);

		Restart();
		StartPlaying();
		// The food helper hired before Restart is still active in the new run.
		Assert.True(Helpers.IsHelperActive(HelperType.food));
	}

	[Fact]
	public void ThePrivateHelperIsHiredForTheChosenAnimalAndDoesItsTherapies()
	{
		AnimalData animal = PatientInBoxLeft();
		Store.IngameStore.AddDiamonds(5, true);
		OpenHelpers();
		// With the exact price in diamonds, the hire button still stays hidden until an animal is
		// picked from the animal list.
		Assert.False(Player.Sees("helper_box/hire"));
		Player.Press("selectAnimal");
		Player.Press("AnimalList/" + animal.id);
		Player.Press("helper_box/hire");
		Assert.StartsWith("simpleRequest: " + LocaManager.GetString("CONFIRM_HELPER_PRIVATE").Replace("%VALUE%", "5").Replace("%ANIMAL%", animal.animalName), WaitForPopup());
		Player.Press("yes");
		Assert.Equal(0, Store.IngameStore.diamonds);
		Assert.Equal(animal.id, Helpers.helperAnimalID);
		Assert.True(Helpers.IsHelperActiveOnAnimalAction(HelperType.food, animal.id));
		// Once the helper's animal is set, the animal choice button is no longer interactable.
		Assert.False(MainScene.canvas.Find("Helpers/selectAnimal").GetComponent<UnityEngine.UI.Button>().interactable);
		Assert.True(Session.Until(() => animal.nextTherapy == TherapyID.report, 5f), "the helper did not do the therapies");
	}

	[Fact]
	public void AHelperIsNotReportedHiredWhenThePaymentFails()
	{
		Boot();
		Play();
		Store.IngameStore.AddDiamonds(5, true);
		OpenHelpers();
		Player.Press("helper_water/hire");
		WaitForPopup();
		// Taking the 5 diamonds back while the popup is open makes the payment fail on yes. The
		// listener is added only after this, so it records only what the yes press reports.
		Store.IngameStore.AddDiamonds(-5, true);
		System.Collections.Generic.List<HelperType> reported = new System.Collections.Generic.List<HelperType>();
		Helpers.OnStatusChange += (HelperType _type, bool _active) => reported.Add(_type);
		Player.Press("yes");
		Assert.False(Helpers.IsHelperActive(HelperType.water));
		Assert.Empty(reported);
		Assert.True(Player.Sees("helper_water/tooExpensive"));
	}

	[Fact]
	public void ADestroyedActionBarNoLongerHearsHelperChanges()
	{
		Boot();
		// The frame lets Destroy take effect; the handlers still attached must then include none
		// whose target is an ActionButtons.
		Object.Destroy(MainScene.canvas.Find("ActionButtons").gameObject);
		Session.Frames(1);
		Assert.DoesNotContain(Helpers.OnStatusChange.GetInvocationList(), _handler => _handler.Target is ActionButtons);
	}
}
