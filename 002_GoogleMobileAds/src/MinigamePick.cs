/*
 * Runs a drag-along-a-line minigame on the selected animal after an item is dropped. Init parents
 * dockingPoint under the animal's CameraTarget and waits for an item. OnItem docks the camera, and
 * OnCamAtTarget records the reward point on screen and starts the placement clip. Update moves to
 * the next phase each time a clip stops. In waitForPlayer, a press on colStart starts a drag, and
 * moving along colLine scrubs the frozen second clip by progress. Reaching colTarget or 97% plays
 * the third clip, after which Update awards XP and calls OnFinish; phase and dragActive are
 * inherited and shared with the base class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MinigamePick : MinigameSimpleItemDrop
{
	[SerializeField]
	protected AnimalObjectType dockingPositionType;
	[SerializeField]
	protected AnimalObjectPosition dockingPosition;
	[SerializeField]
	protected Symptom symptomToHide;
	[SerializeField]
	protected Symptom targetSymptom;

	[SerializeField]
	protected AudioClip sound;
	[SerializeField]
	protected float soundStartProgress = 0.2f;

	[SerializeField]
	protected string locaHint2;

	public new Animation	animation;

	public Transform		dockingPoint;

	public Collider			colStart;
	public Collider			colLine;
	public Collider			colTarget;

	public Transform		transReward;

	/// <summary>
	/// Clip names are used by index: 0 plays on placement, 1 is frozen and scrubbed by drag
	/// progress, and 2 plays on removal.
	/// </summary>
	public string[]			clips;

	/// <summary>
	/// posDragStart is where the press began and posTarget is the reward point on screen; their
	/// gap, dragDistance, is the divisor for progress.
	/// </summary>
	Vector2					posDragStart;
	Vector2					posTarget;
	float					dragDistance;
	/// <summary>
	/// Best progress in 0..1 for the current drag; it never decreases while dragging.
	/// </summary>
	float					progress;

	CameraTarget			dockingTarget;


	protected void Awake()
	{
		// Drag begin and drag both route to OnDrag, so the first movement is already tested
		// against the colliders.
		SceneInput.onPointerDown	+= OnPointerDown;
		SceneInput.onPointerUp		+= OnDragEnd;
		SceneInput.onDragBegin		+= OnDrag;
		SceneInput.onDrag			+= OnDrag;

		Debug.Log("Start Minigame Injection");

		base.Awake();
	}

	protected void OnDestroy()
	{
		SceneInput.onPointerDown -= OnPointerDown;
		SceneInput.onPointerUp   -= OnDragEnd;
		SceneInput.onDragBegin   -= OnDrag;
		SceneInput.onDrag        -= OnDrag;
		// Also removed here because OnCamAtTarget stays subscribed if the object is destroyed
		// before the camera arrives.
		CamControl.onTransitionFinished -= OnCamAtTarget;

		base.OnDestroy();
	}

	public override void Init(TherapyID _therapy, bool _teleported)
	{
		dockingTarget = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, dockingPosition);
		Game.SetAsParentAndReset(dockingPoint, dockingTarget.transform);

		idleCounter = helpDelay;

		SetDrag(false);


		// SetDrag(false) activates colStart, so all three colliders are hidden again until the
		// player phase.
		colStart.gameObject.SetActive(false);
		colLine.gameObject.SetActive(false);
		colTarget.gameObject.SetActive(false);

		// Without a reward transform, the target collider's position becomes the on-screen goal
		// and the XP origin.
		if (transReward == null)
		{
			transReward = colTarget.transform;
		}

		SetPhase(MinigamePhase.waitForItem);

		if (dockingPoint != null && dockingPoint.gameObject != null)
		{
			// The docking point now sits under the animal's transform, so it is handed to the base
			// class for delayed destruction.
			delayedDestructable = dockingPoint.gameObject;
		}

		base.Init(_therapy, _teleported);
	}

	protected void Update()
	{
		if (phase == MinigamePhase.waitForPlacement)
		{
			if (!animation.isPlaying)
			{
				SetPhase(MinigamePhase.waitForPlayer);
			}
		}
		else if (phase == MinigamePhase.waitForRemoval)
		{
			if (!animation.isPlaying)
			{
				phase = MinigamePhase.done;
				OnFinish();

				UIRewards.Add(FlyingObjectType.xp, rewardXP, posTarget);
			}
		}

		base.Update();
	}

	/// <summary>
	/// Replaces the base handling, so the drop does not finish the game: only the item's xpBonus is
	/// paid now, and rewardXP follows in Update after removal.
	/// </summary>
	protected override void OnItem(Item _item, Vector3 _mousePos)
	{
		SetDrag(false);

		Room.selected.animal.animalObjects.EnableAllColliders(false);

		if (!string.IsNullOrEmpty(locaHint2))
		{
			MinigameUI.SetHintText(locaHint2);
		}
		CamControl.SetMode(CamMode.dock, dockingTarget, 0.5f);

		CamControl.onTransitionFinished += OnCamAtTarget;

		SetPhase(MinigamePhase.waitForCam);

		Room.selected.OnItem(_item, _mousePos);

		UIRewards.Add(FlyingObjectType.xp, _item.xpBonus, _mousePos);
		Inventory.Cleanup();

		usedItem = _item.variation;
		startItemSound = true;
	}

	public void OnPointerDown(PointerEventData _data, IClickable _obj)
	{
		if (dragActive)
		{
			return;
		}

		List<RaycastResult> raycastresults = new List<RaycastResult>();
		EventSystem.current.RaycastAll(_data, raycastresults);

		// Only presses that hit no UI, or only the scene input's own object, reach the scene
		// raycast; the press must land on colStart during waitForPlayer.
		if (raycastresults == null || raycastresults.Count < 1 || (raycastresults.Count == 1 && raycastresults[0].gameObject == SceneInput.instanceGameObject))
		{
			GameObject	gobj = SceneInput.Raycast(_data.position, MinigameManager.layerMask);

			if (gobj != null && phase == MinigamePhase.waitForPlayer && gobj == colStart.gameObject)
			{
				SetDrag(true);
				ShowHelp(false);
				posDragStart	= _data.position;
				// Example: start (100,100) and target (400,500) give a dragDistance of 500.
				dragDistance	= (posTarget - posDragStart).magnitude;
				progress		= 0f;

				if (dragDistance <= 0f)
				{
					dragActive = true;
					Debug.Log("Injection.OnDragBegin: dragDistance <= 0.0");
				}
			}
		}
	}

	public void OnDrag(PointerEventData _data, IClickable _obj)
	{
		if (dragActive)
		{
			GameObject	gobj = SceneInput.Raycast(_data.position, MinigameManager.layerMask, ref hitInfo);

			// Hitting the target collider completes at once, whatever the current progress.
			if (gobj == colTarget.gameObject)
			{
				dragActive = false;
				SetPhase(MinigamePhase.waitForRemoval);
				SetProgress(1f);
			}
			else if (gobj == colLine.gameObject)
			{
				float	distance	= (posTarget - _data.position).magnitude;
				// Progress measures how much closer the pointer is than at the start: with
				// dragDistance 500 and a current distance of 100, progress is 0.8; points farther
				// away than the start clamp to 0.
				float	newProgress = 1f - Mathf.Clamp01(distance / dragDistance);

				// Progress only moves forward, so moving back along the line leaves the clip where
				// it was.
				if (newProgress > progress)
				{
					// The sound plays once, on the move that first crosses soundStartProgress.
					if (newProgress >= soundStartProgress && progress < soundStartProgress)
					{
						MinigameManager.PlaySound(sound);
					}
					progress = newProgress;

					if (progress >= 0.97f)
					{
						dragActive = false;
						SetPhase(MinigamePhase.waitForRemoval);
						SetProgress(1f);
					}
					else
					{
						SetProgress(progress);
					}
				}
			}
			else
			{
				// Leaving both line and target aborts the drag: progress resets and SetDrag(false)
				// brings back colStart for a fresh press.
				SetProgress(0f);
				SetDrag(false);
			}
		}
	}

	public void OnDragEnd(PointerEventData _data, IClickable _obj)
	{
		// dragActive is already false after completion, so a release then keeps progress at 1;
		// only an unfinished drag resets to 0.
		if (dragActive)
		{
			SetProgress(0f);
		}

		SetDrag(false);
	}

	protected void SetProgress(float _progress)
	{
		// Example: progress 0.5 on a 2-second clip sets its time to 1 second. The percentage
		// rounds up, so 0.341 shows 35%.
		animation[clips[1]].time = _progress * animation[clips[1]].length;

		MinigameUI.ShowHintProgress(_progress, Mathf.CeilToInt(_progress * 100f).ToString() + "%");
	}

	/// <summary>
	/// Swaps which colliders take input: while dragging only the line and target are active,
	/// otherwise only the start.
	/// </summary>
	protected void SetDrag(bool _drag)
	{
		if (_drag)
		{
			idleCounter = 0f;
		}

		dragActive = _drag;
		colStart.gameObject.SetActive(!_drag);
		colLine.gameObject.SetActive(_drag);
		colTarget.gameObject.SetActive(_drag);
	}

	public void	OnCamAtTarget()
	{
		// Unsubscribes first so the handler runs once per camera move.
		CamControl.onTransitionFinished -= OnCamAtTarget;

		// The goal is measured after the camera has docked, so it matches the view used while
		// dragging.
		posTarget = Camera.main.WorldToScreenPoint(transReward.position);

		SetPhase(MinigamePhase.waitForPlacement);
	}

	/// <summary>
	/// Stores the phase and runs its entry actions; waitForCam and done have none here.
	/// </summary>
	void SetPhase(MinigamePhase _phase)
	{
		phase = _phase;

		switch (_phase)
		{
			case MinigamePhase.waitForItem:
				animation.Stop();
				animation.gameObject.SetActive(false);
				break;

			case MinigamePhase.waitForPlacement:
				Room.selected.animal.SetExtensionActive(symptomToHide, false);

				animation.gameObject.SetActive(true);
				animation.Play(clips[0]);
				break;

			case MinigamePhase.waitForPlayer:
				ShowHelp(true);

				animation.Play(clips[1]);
				// Speed 0 freezes the clip so that only SetProgress sets its frame.
				animation[clips[1]].speed = 0f;
				SetProgress(0f);
				break;

			case MinigamePhase.waitForRemoval:
				MinigameUI.HideHint();
				animation.Play(clips[2]);

				// With Symptom.none, no symptom is shown after removal.
				if (targetSymptom != Symptom.none)
				{
					Room.selected.animal.SetExtensionActive(targetSymptom, true);
				}
				break;

		}
	}

}
