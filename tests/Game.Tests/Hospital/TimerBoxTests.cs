/*
 * Tests of the timer box. Play boots with a scene hook that sets the BoxTimer's secondsToOpen
 * before the main scene wakes: 0 makes the box ready at once, 600 keeps it closed. It then closes
 * the news and waits for the plant unlock, and TapBox taps the box's screen position.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// H11: the timer box opens when ready and pays its content (coins with a treat, or diamonds);
/// before, a video skips the wait once.
/// </summary>
public class TimerBoxTests : HospitalTest
{
	void Play(int _secondsToOpen)
	{
		// Boot stores this action in MainScene.customize. The true argument also finds the
		// BoxTimer while it is inactive.
		Boot(() => MainScene.globals.GetComponentInChildren<BoxTimer>(true).Set("secondsToOpen", _secondsToOpen));
		StartPlaying();
		WaitForPopup();
		Player.Press("close");
		UntilUnlocked(MainScene.plant);
	}

	static void TapBox()
	{
		Tap((Vector2)Camera.main.WorldToScreenPoint(MainScene.timerBox.transform.position));
	}

	[Fact]
	public void TheReadyBoxOpensAndPaysItsContent()
	{
		Play(0);
		Assert.True(MainScene.timerBox.GetComponent<Animator>().GetBool("ready"));
		int treats = Inventory.GetItem(ItemVariation.treat_std).count;
		TapBox();
		Assert.True(Session.Until(() => Store.IngameStore.coins == 50 && Inventory.GetItem(ItemVariation.treat_std).count == treats + 1, 10f));
		// The open count is read from the timer's private save data; one opening must be recorded.
		Assert.True(Session.Until(() => ((BoxTimerSaveData)MainScene.globals.GetComponentInChildren<BoxTimer>().Get("savedata")).numOpened == 1, 3f));
	}

	[Fact]
	public void BeforeItIsReadyAVideoSkipsTheWaitOnce()
	{
		Play(600);
		TapBox();
		Assert.Contains(LocaManager.GetString("WATCH_VIDEO_TO_SKIP_BOX_TIMER"), WaitForPopup());
		Player.Press("yes");
		// The box may hold coins or a diamond, so either payout counts as opened.
		Assert.True(Session.Until(() => Store.IngameStore.coins == 50 || Store.IngameStore.diamonds == 1, 10f));

		TapBox();
		// A second tap must not offer the video again, since the skip works only once.
		Assert.Contains(LocaManager.GetString("TIMER_NOT_SKIPABLE"), WaitForPopup());
	}
}
