using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// D7: helpers hired with diamonds from the helper screen.
/// </summary>
public class HelperTests : DecoTest
{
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
		Assert.Equal(4, MainScene.storeUI.animator.GetInteger("mode"));
		Assert.Equal("diamonds", ((Store.IapCategory)MainScene.storeUI.Get("currentCategory")).id);
	}

	[Fact]
	public void HiringTheFoodHelperChargesDiamonds()
	{
		Boot();
		Play();
		Store.IngameStore.AddDiamonds(12, true);
		OpenHelpers();
		Player.Press("helper_food/hire");
		Assert.StartsWith("simpleRequest: " + LocaManager.GetString("CONFIRM_HELPER_FOOD").Replace("%VALUE%", "5"), WaitForPopup());
		Player.Press("yes");
		Assert.Equal(7, Store.IngameStore.diamonds);
		Assert.True(Helpers.IsHelperActive(HelperType.food));
		Assert.False(Player.Sees("helper_food/hire"));
	}
}
