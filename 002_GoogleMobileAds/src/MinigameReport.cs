/*
 * Runs a report-stamping minigame: dropping an item on the stamp target stamps the current Report
 * screen and moves to waitForRemoval. Closing takes two steps. While Report.closed is false,
 * OnClose only closes the report screen; once it is true, OnClose pays rewards and reports the
 * result. rewardsDone guards Rewards, so OnClose and OnUIWantsToClose pay at most once between
 * them.
 */
using UnityEngine;

public class MinigameReport : IMinigame
{
	protected bool rewardsDone;

	public override void Init(TherapyID _therapy, bool _teleported)
	{
		// Docks the camera at the room target with no transition time.
		CamControl.SetMode(CamMode.dock, new MovePosition(Room.selected.GetCamTarget()), 0f);

		phase			= MinigamePhase.waitForItem;
		rewardsDone		= false;

		base.Init(_therapy, _teleported);
	}

	public override void OnItemDrop(Item _item, Vector3 _mousePos, DropTargetType _uiTarget)
	{
		// Drops on any other target are ignored and leave the phase unchanged.
		if (_uiTarget == DropTargetType.stamp)
		{
			((Report)MinigameUI.screens[(int)MinigameUI.currentScreen]).OnStamp(_item);
			MinigameUI.HideHint();
			Inventory.Cleanup();

			Debug.Log("Minigame done!");

			phase = MinigamePhase.waitForRemoval;
		}
	}

	public override void OnClose()
	{
		if (!Report.closed)
		{
			((Report)MinigameUI.screens[(int)MinigameUI.currentScreen]).OnClose();
			return;
		}

		// In waitForCamBack, the pending handler is removed and the camera returns over 0.5
		// seconds.
		if (phase == MinigamePhase.waitForCamBack)
		{
			CamControl.onTransitionFinished -= OnCamBack;
			CamControl.SetMode(CamMode.dock, new MovePosition(Room.selected.GetCamTarget()), 0.5f);
		}
		else if (phase == MinigamePhase.waitForRemoval)
		{
			Rewards();
		}

		Inventory.Cleanup();
		MinigameManager.DelayedDestruction(delayedDestructable);
		// Success covers done, waitForRemoval or finished, so closing before stamping counts as a
		// failure.
		MinigameManager.OnMinigameFinished(__therapy, phase == MinigamePhase.done || phase == MinigamePhase.waitForRemoval || phase == MinigamePhase.finished, true, true);
		phase = MinigamePhase.finished;
	}

	public override bool OnUIWantsToClose(bool _leaveRoom)
	{
		// Only the first call finishes the game; it pays rewards and reports success. The method
		// returns false on every path.
		if (phase != MinigamePhase.finished)
		{
			Rewards();

			Room.selected.animal.LeaveMinigameState(_leaveRoom);
			phase = MinigamePhase.finished;

			MinigameUI.Hide();
			MinigameManager.DelayedDestruction(delayedDestructable);
			MinigameManager.OnMinigameFinished(therapy, true, false, true);
		}

		return false;
	}

	protected void Rewards()
	{
		if (rewardsDone)
		{
			return;
		}

		Report	report = (Report)MinigameUI.screens[(int)MinigameUI.currentScreen];
		// A null screen entry logs and returns before rewardsDone is set, so a later call tries
		// again.
		if (report == null)
		{
			Debug.LogError("MinigameReport.Rewards: report not found!");
			return;
		}

		UIRewards.Add(FlyingObjectType.coin, report.GetCoins(), report.GetCoinsOrigin());

		// Coins are always added; diamonds are added only when positive.
		if (report.GetDiamonds() > 0)
		{
			UIRewards.Add(FlyingObjectType.diamond, report.GetDiamonds(), report.GetDiamondsOrigin());
		}

		rewardsDone = true;
	}
}
