using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// D1-D5: deco mode, buying a variation, upgrading a room, unlocking a spot, the stock kept.
/// </summary>
public class DecoModeTests : DecoTest
{
	/// <summary>
	/// From the HUD's deco button to the carpet spot tapped in the scene.
	/// </summary>
	void SelectCarpet()
	{
		Player.Press("deco");
		Assert.True(Session.Until(() => UISystem.currentState == UIStateID.decoMode && !UISystem.IsTransitionActive()));
		Tap(MainScene.carpet.transform);
		Assert.Same(MainScene.carpet, DecoMode.currentContainer);
	}

	[Fact]
	public void DecoModeEmptiesASpotAndPlacesTheOwnedVariation()
	{
		Boot();
		Play();
		SelectCarpet();
		Assert.Equal(new string[]{ "empty", "selected", "buy", "buy" }, Slots().ToArray());

		PressSlot(0);
		Assert.Equal(-1, MainScene.carpet.variation);
		Assert.Equal(new string[]{ "emptySelected", "available", "buy", "buy" }, Slots().ToArray());

		PressSlot(1);
		Assert.Equal(0, MainScene.carpet.variation);
		Assert.Equal("carpet_00_01(Clone)", MainScene.carpet.currentDecoObject.name);
		Assert.Equal(new string[]{ "empty", "selected", "buy", "buy" }, Slots().ToArray());
		Assert.Equal(1, DecoManager.GetStock(DecoType.carpet, 0));
	}

	[Fact]
	public void ACompletedLexiconCategoryUnlocksTheLockedSpot()
	{
		Boot(() => MainScene.canvas.Find("Lexicon").GetComponent<Lexicon>().Set("categories", new LexiconCategory[]{
			Serialized.New<LexiconCategory>("id", "decos", "locaID", "LEXICON_DECOS", "unlockOnComplete", Data.plantUnlock,
				"entries", new LexiconEntryInfo[]{ Serialized.New<LexiconEntryInfo>("id", "lexicon_carpet_0", "locaID", "LEXICON_CARPET") }),
		}));
		Play();
		Assert.False(MainScene.plant.gameObject.activeSelf);
		SelectCarpet();
		PressSlot(0);
		PressSlot(1);

		Assert.True(Session.Until(() => MainScene.plant.gameObject.activeSelf && Facility.teleportTarget == null && Facility.teleportStart == null, 5f));
		Assert.False(MainScene.plant.locked);
		Assert.Equal(0, MainScene.plant.variation);
		Assert.Equal(1, MainScene.plant.level);
		Assert.Equal(1, DecoManager.GetStock(DecoType.plantsindoor, 0));
	}
}
