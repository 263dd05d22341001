/*
 * Plays one patient from arrival to discharge and follows its photos and postcard. The portrait
 * file appears as the patient arrives. Stamping the report discharges the patient, which writes a
 * postcard file and removes the portrait. The postcard's reward is then collected in the album.
 * After a restart the album is reached through the quest and helper panels' previous buttons, and
 * the same card shows with its reward gone.
 */
using System.IO;
using System.Linq;
using Host;
using Store;
using UnityEngine;
using Xunit;

/// <summary>
/// P6: the patient's portrait taken as it arrives, a postcard after its discharge, the album and
/// the postcard's reward.
/// </summary>
public class PostcardTests : ProgressionTest
{
	static UIGroup Panel(string _name)
	{
		return MainScene.canvas.Find(_name).GetComponent<UIGroup>();
	}

	static Postcard Card()
	{
		// FirstOrDefault gives null when no card exists, so a member access on the result then
		// throws instead of failing an assertion.
		return Object.FindObjectsOfType<Postcard>().FirstOrDefault();
	}

	[Fact]
	public void ADischargedPatientSendsAPostcardWhoseRewardIsCollectedInTheAlbum()
	{
		AnimalData patient = Patient(DiseaseID.H_mosquitobite);
		// The id is copied while the patient exists; the discharge check below relies on the
		// patient object comparing as false once it is gone.
		int id = patient.id;
		Assert.True(Session.Until(() => File.Exists(PhotoStudio.GetSavePath(id, AnimalPhotoType.portrait)), 2f));

		// The report stamped and closed, then the discharge.
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.report);
		Assert.True(Session.Until(() => MainScene.inventory.GetComponentsInChildren<Slot>().Length > 0, 10f), "no stamp offered");
		DragItem(ItemVariation.stamp_std, MinigameUI.screens[(int)MinigameScreenID.report].transform.position);
		Player.Press("report_check");
		Assert.True(Session.Until(() => !patient && Session.InGame(), 15f), "the patient did not leave");
		Assert.True(Session.Until(() => File.Exists(PhotoStudio.GetSavePath(id, AnimalPhotoType.postcard)), 2f));
		// The portrait file is gone once the postcard file has been written.
		Assert.False(File.Exists(PhotoStudio.GetSavePath(id, AnimalPhotoType.portrait)));
		Assert.True(Session.Until(() => Player.Sees("event_newPostcard(Clone)"), 2f));

		Player.Press("event_newPostcard(Clone)");
		Assert.True(Session.Until(() => View.Shows(MainScene.postcardAlbum), 2f));
		Assert.Equal(id, Card().id);
		Assert.True(Card().transform.Find("objReward").gameObject.activeSelf);
		// Coins are read just before the tap, so the check below measures only the postcard's
		// reward.
		int coins = IngameStore.coins;
		PressIn(Card(), "button");
		Land();
		Assert.Equal(coins + RewardData.GetCoins(RewardOrigin.postcard), IngameStore.coins);
		Assert.False(Card().transform.Find("objReward").gameObject.activeSelf);

		Restart();
		Play();
		Player.Press("quests");
		Assert.True(Session.Until(() => View.Shows(MainScene.questSystem), 2f));
		Player.Press("Quests/previous");
		Assert.True(Session.Until(() => View.Shows(Panel("Helpers")), 2f));
		Player.Press("Helpers/previous");
		Assert.True(Session.Until(() => View.Shows(MainScene.postcardAlbum), 2f));
		Assert.Equal(id, Card().id);
		Assert.False(Card().transform.Find("objReward").gameObject.activeSelf);
	}
}
