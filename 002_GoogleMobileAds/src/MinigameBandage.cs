using UnityEngine;
using System.Collections.Generic;

public class MinigameBandage : MinigameSimpleItemDrop
{
	[SerializeField] protected AnimalObjectType dockingPositionType;		// type of child-component of animalParts2d to use as docking position for the head
	[SerializeField] protected AnimalObjectPosition dockingPosition;		// position of child-component of animalParts2d to use as docking position for the head
	[SerializeField] protected Symptom targetSymptom;						// symptom to show after minigame is done
	[SerializeField] protected Symptom symptomToHide;						// symptom to hate right from the start
	[SerializeField] protected string locaHint2;							// hint to be shown in Placement-phase
	[SerializeField] protected string[] clips;								// names of animations for placement & removal
	[SerializeField] protected CompabilityObjects[] compabilityObjects;
	[SerializeField] protected float targetRotation = 1080f;				// single and total amount of degrees to drag wheel to get full bandage
	[SerializeField] protected float firstStep = 0.1f;						// progress where first step-sound is played								
	[SerializeField] protected float stepWidth = 0.15f;						// progress for each additional step-sounds
	[SerializeField] protected float pitchPerStep = 0.2f;					// pitch for each additional step-sounds
	[SerializeField] protected AudioSource audioStep;						// audio source to play step sounds
	[SerializeField] protected AudioClip stepSound;							// sound to be played for each step

	// hold some information about compatibility
	protected Animation curAnimation;										// animation component on child found for current character 
	public Transform dockingPoint;											// docking point found for current character
	protected GameObject curSphere;											// collider/sphere for input of this minigame

	// further state
	private Vector2 posDragStart;											// events where dragging begins
	private Vector2 posCenter;												// reference point for dragging
	private float lastAngle;												// last used angle relaive to above reference point
	private float progress;													// current progress of minigame - affects animation position and drag-event
	private int lastStep;													// zero-based index of last step sound played

	// Unity
	protected void Awake()
	{
		// Input events are static; the matching removals in OnDestroy keep a destroyed minigame
		// from receiving them.
		SceneInput.onPointerDown += OnPointerDown;
		SceneInput.onPointerUp += OnDragEnd;
		SceneInput.onDragBegin += OnDrag;
		SceneInput.onDrag += OnDrag;
		Debug.Log("Start Minigame Bandage");

		// Base Awake is protected and not virtual, so it is called explicitly; the same applies to
		// OnDestroy and Update.
		base.Awake();
	}

	protected void OnDestroy()
	{
		SceneInput.onPointerDown -= OnPointerDown;
		SceneInput.onPointerUp -= OnDragEnd;
		SceneInput.onDragBegin -= OnDrag;
		SceneInput.onDrag -= OnDrag;
		CamControl.onTransitionFinished -= OnCamAtTarget;

		base.OnDestroy();
	}

	// interface
	public override void Init(TherapyID _therapy, bool _teleported)
	{ 
		int variation = CompabilityObjects.ActivateBest(Room.selected.animal.type, Room.selected.animal.family, compabilityObjects);
		if (variation >= 0) {
			// clips are played on the Animation under this docking point: index 0 placement, 1
			// wrapping, 2 removal.
			dockingPoint = compabilityObjects[variation].GetObject(0).transform;
			curAnimation = dockingPoint.GetComponentInChildren<Animation>(true);
		}
		else {
			Debug.LogError("MinigameBandage.Init: no dockingPoint found for " + Room.selected.animal.type + " " + Room.selected.animal.family);
		}

		CameraTarget trs = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, dockingPosition);
		Game.SetAsParentAndReset(dockingPoint, trs.transform);

		// A negative targetRotation means wrapping in the opposite direction and selects the
		// alternate help visual.
		useAlternateHelpObject = targetRotation < 0f;
		
		// Starting the counter at helpDelay shows the idle help as soon as the player's phase
		// runs; a drag resets it to zero.
		idleCounter = helpDelay;
		SetDrag(false);
		
		curSphere = compabilityObjects[variation].FindObject("sphere");
		if (curSphere == null) {
			Debug.LogError("MinigameBandage.Init: no sphere found for " + Room.selected.animal.type + " " + Room.selected.animal.family);
		}
		else {
			helpAnchorStart = curSphere.transform;
			helpAnchorTarget = curSphere.transform;
			curSphere.SetActive(false);
		}

		// SetPhase uses curAnimation, so it must run after the compatible variation has been
		// resolved.
		SetPhase(MinigamePhase.waitForItem);

		if (dockingPoint != null && dockingPoint.gameObject != null) {
			// The docking point is reparented onto the animal, so it is handed to the base for
			// destruction when the game ends.
			delayedDestructable = dockingPoint.gameObject;
		}
		base.Init(_therapy, _teleported);
	}

	// further Unity
	protected void Update()
	{
		// Placement and removal phases advance when their non-looping clip stops playing.
		if (phase == MinigamePhase.waitForPlacement) {
			if (!curAnimation.isPlaying) {
				SetPhase(MinigamePhase.waitForPlayer); 
			}
		}
		else if (phase == MinigamePhase.waitForRemoval) {
			if (!curAnimation.isPlaying) {
				SetPhase(MinigamePhase.done); 
			}
		}
		base.Update();
	}

	// further implementation
	protected override void OnItem(Item _item, Vector3 _mousePos)
	{ 
		// The wrap phase starts only after the camera reaches the docking position, via
		// OnCamAtTarget.
		SetPhase(MinigamePhase.waitForCam);
		SetDrag(false);
		Room.selected.animal.animalObjects.EnableAllColliders(false);
		curSphere.SetActive(true);
		if (!string.IsNullOrEmpty(locaHint2)) {
			MinigameUI.SetHintText(locaHint2);
		}

		// set camera 
		CameraTarget target = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, dockingPosition);
		CamControl.SetMode(CamMode.lookAt, target, 0.5f);
		CamControl.onTransitionFinished += OnCamAtTarget;

		Room.selected.OnItem(_item, _mousePos);
		UIRewards.Add(FlyingObjectType.xp, _item.xpBonus, _mousePos);
		Inventory.Cleanup();

		usedItem = _item.variation;
		startItemSound = true;
	}

	public void OnPointerDown(UnityEngine.EventSystems.PointerEventData _data, IClickable _obj) 
	{
		if (dragActive) {
			return;
		}
		List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>() ;
		UnityEngine.EventSystems.EventSystem.current.RaycastAll(_data, results); 
		// A press on any UI element other than the scene input surface is ignored.
		if (results != null && results.Count >= 1 && !(results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject)) {
			return;
		}
		GameObject go = SceneInput.Raycast(_data.position, MinigameManager.layerMask);
		if (go != null) {
			if (phase == MinigamePhase.waitForPlayer) {
				if (go == curSphere) {
					SetDrag(true);
					ShowHelp(false);
					// Rotation is measured in screen space around the sphere's projected center,
					// relative to the first press offset.
					posCenter = Camera.main.WorldToScreenPoint(curSphere.transform.position);
					posDragStart = _data.position - posCenter;
					progress = 0f;
					lastAngle = 0f;
					lastStep = 0;
					dragActive = true;
				}
			}
		}
	}

	public void OnDrag(UnityEngine.EventSystems.PointerEventData _data, IClickable _obj) 
	{
		if (dragActive) {
			GameObject hitObject = SceneInput.Raycast(_data.position, MinigameManager.layerMask, ref hitInfo);
			if (hitObject == curSphere) {
				// Vector2.Angle gives only 0..180 degrees; the cross product sign picks the half,
				// so angle is mapped onto a full 0..360 range around the marker center.
				float angle = Vector2.Angle(posDragStart, _data.position - posCenter);
				Vector3 crossProduct = Vector3.Cross(posDragStart, _data.position - posCenter);
				if (crossProduct.z > 0f) { // clockwise
					angle = 360f - angle; // inverse changes between 360 and 180
				}

				// lastAngle is updated even when no progress is added, so the next delta is
				// measured from the current pointer position.
				if (angle != lastAngle) {
				if (targetRotation > 0f) {
					// Crossing the 360/0 seam, e.g. lastAngle 350 and angle 10, adds 20 degrees
					// instead of subtracting 340.
					if (lastAngle > 270f && angle > 0f && angle < 90f) {
						progress = Mathf.Clamp01(progress + (angle + 360f - lastAngle) / targetRotation);
					}
					else if (angle > lastAngle && angle - lastAngle < 180f) {
						float progressBefore = progress;
						progress = Mathf.Clamp01(progress + (angle - lastAngle) / targetRotation);
						if (progress < progressBefore) { // should not go back, alternate-test 
							return;
						}
					}
				}
				else {
					// Mirror of the positive branch for a negative targetRotation, so progress
					// rises when the angle decreases; dividing by -targetRotation keeps the step
					// positive.
					if (angle > 270f && lastAngle > 0f && lastAngle < 90f) {
						progress = Mathf.Clamp01(progress + (lastAngle + 360f - angle) / -targetRotation);
					}
					else if (angle < lastAngle && lastAngle - angle < 180f) {
						float progressBefore = progress;
						progress = Mathf.Clamp01(progress + (lastAngle - angle) / -targetRotation);
						if (progress < progressBefore) { // should not go back, alternate-test 
							return;
						}
					}
				}
				}
				lastAngle = angle;

				// Threshold below 1 so float accumulation ends the game; with 1080 degrees this
				// leaves about 11 degrees of dragging.
				if (progress >= 0.99f) {
					dragActive = false;
					SetProgress(1f);
					SetPhase(MinigamePhase.waitForRemoval);
					Debug.Log("Minigame done!");
				}
				else {
					SetProgress(progress);
				}
			}
			else {
				SetProgress(0f);
				SetDrag(false);
			}
		}
	}

	public void OnDragEnd(UnityEngine.EventSystems.PointerEventData _data, IClickable _obj) 
	{
		if (dragActive) {
			SetProgress(0f);
		}
		SetDrag(false);
	}

	/// <summary>
	/// adjusts position of animation used for minigame
	/// </summary>
	/// <param name="_progress"></param>
	protected void SetProgress(float _progress)
	{
		// Progress 0..1 scrubs the paused wrap clip, whose speed is set to 0 when the player phase
		// begins.
		curAnimation[clips[1]].time = _progress * curAnimation[clips[1]].length;
		MinigameUI.ShowHintProgress(_progress, Mathf.CeilToInt(_progress * 100f).ToString() + "%");

		// play step sounds
		if (audioStep != null && stepSound != null) {
			// Steps fire at firstStep + stepWidth * n, e.g. 0.1, 0.25, 0.4 with defaults; lastStep
			// starts again at 0 with each drag (OnPointerDown).
			if (_progress >= stepWidth * lastStep + firstStep && Options.playSounds) {
				audioStep.clip = stepSound;
				audioStep.loop = false;
				// Pitch rises by pitchPerStep per step played: 1.0, 1.2, 1.4 with defaults.
				audioStep.pitch = 1f + lastStep++ * pitchPerStep;
				audioStep.Play();
			}
		}
	}
	
	protected void SetDrag(bool _drag)
	{ 
		if (_drag) {
			idleCounter = 0;
		}

		dragActive = _drag; 
	}

	public void OnCamAtTarget()
	{
		CamControl.onTransitionFinished -= OnCamAtTarget;
		SetPhase(MinigamePhase.waitForPlacement);
	}

	private void SetPhase(MinigamePhase _phase)
	{
		phase = _phase;

		switch (_phase) {
			case MinigamePhase.waitForItem: 
				curAnimation.Stop();
				curAnimation.gameObject.SetActive(false);
				break;

			case MinigamePhase.waitForPlacement:
				Room.selected.animal.SetExtensionActive(symptomToHide, false);
				curAnimation.gameObject.SetActive(true);
				curAnimation.Play(clips[0]);
				break;

			case MinigamePhase.waitForPlayer:
				dockingPoint.gameObject.SetActive(true);
				curAnimation.Play(clips[1]);
				curAnimation[clips[1]].speed = 0f;
				// Redraws the paused wrap clip and progress display at zero.
				SetProgress(0f);
				break;

			case MinigamePhase.waitForRemoval:
				// Reward flies from the screen center of the sphere recorded at drag start.
				UIRewards.Add(FlyingObjectType.xp, rewardXP, posCenter);
				MinigameUI.HideHint();
				curAnimation.Play(clips[2]);
				if (targetSymptom != Symptom.none) {
					Room.selected.animal.SetExtensionActive(targetSymptom, true);
				}
				break;

			case MinigamePhase.done: 
				OnFinish();
				break;
		}
	}
} 
