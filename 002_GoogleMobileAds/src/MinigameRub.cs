/*
 * Runs a rubbing minigame: after an item is dropped, the camera docks, the tool plays its
 * placement clip, and the player strokes across a plane until both a minimum time and a minimum
 * relative distance are reached. Init takes the plane and Animation from the compatibility set
 * chosen for the animal's type and family. The drag handlers accumulate strokeTime and
 * strokeDistance. SetProgress scrubs the frozen second clip and plays rising step sounds. Update
 * advances phases when clips stop and fades the looping audio and particles; any change of drag
 * state discards the stroke.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MinigameRub : MinigameSimpleItemDrop
{
	[SerializeField]
	protected AnimalObjectType dockingPositionType;
	[SerializeField]
	protected AnimalObjectPosition dockingPosition;
	[SerializeField]
	protected string locaHint2;
	[SerializeField]
	protected CompabilityObjects[] compabilityObjects;
	[SerializeField]
	protected Transform dockingPoint;
	[SerializeField]
	protected Animator toolAnimator;
	[SerializeField]
	protected ParticleSystem targetParticles;
	[SerializeField]
	protected AudioSource audioStep;
	[SerializeField]
	protected AudioClip stepSound;
	[SerializeField]
	protected float firstStep = 0.1f;
	[SerializeField]
	protected float stepWidth = 0.15f;
	/// <summary>
	/// Pitch added for each step sound already played in the current stroke.
	/// </summary>
	[SerializeField]
	protected float pitchPerStep = 0.2f;
	[SerializeField]
	protected string[] clips;

	/// <summary>
	/// Distance is screen-relative: each drag delta is divided by the screen width and height, so 2
	/// means twice the screen size of total movement.
	/// </summary>
	[SerializeField]
	protected float minRelDistanceToComplete = 2f;
	[SerializeField]
	protected float minSecondsToComplete = 2f;
	[SerializeField]
	protected Vector2 dragFactor = new Vector2(1f, 1f);
	/// <summary>
	/// Seconds of idleCounter in waitForPlayer after which the target particles stop emitting.
	/// </summary>
	[SerializeField]
	protected float paticlesDelay = 1.5f;
	/// <summary>
	/// Volume change per second of the loop audio: 2 fades in within 0.5 s, and 0.5 fades out over
	/// 2 s.
	/// </summary>
	[SerializeField]
	protected float audioFadeSpeedIn = 2f;
	[SerializeField]
	protected float audioFadeSpeedOut = 0.5f;

	protected GameObject curPlane;
	protected Animation curAnimation;

	/// <summary>
	/// Totals for the current stroke; SetDrag resets them whenever the drag state changes.
	/// </summary>
	float strokeTime;
	float strokeDistance;
	int lastStep;
	protected AudioSource audioLoop;

	protected void Awake()
	{
		SceneInput.onPointerDown += OnPointerDown;
		SceneInput.onPointerUp += OnDragEnd;
		SceneInput.onDragBegin += OnDrag;
		SceneInput.onDrag += OnDrag;

		// audioLoop falls back to an AudioSource on the same object and starts silent; Update
		// fades it in and out.
		if (audioLoop == null)
		{
			audioLoop = GetComponent<AudioSource>();
		}
		if (audioLoop != null)
		{
			audioLoop.volume = 0f;
		}

		if (audioStep != null)
		{
			audioStep.pitch = 1f;
		}
		lastStep = 0;

		Debug.Log("Start Minigame Rub");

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

	public override void Init(TherapyID _therapy, bool _teleported)
	{
		int id = CompabilityObjects.ActivateBest(Room.selected.animal.type, Room.selected.animal.family, compabilityObjects);

		// A negative id means no set was activated; an error is logged and Init continues.
		if (id >= 0)
		{
			curPlane = compabilityObjects[id].FindObject("plane");
			curAnimation = compabilityObjects[id].FindComponentInObjects<Animation>();

			if (curPlane == null)
			{
				Debug.LogError("MinigameRub.Init: no plane found for " + Room.selected.animal.type.ToString() + " " + Room.selected.animal.family.ToString());
			}

			if (curAnimation == null)
			{
				Debug.LogError("MinigameRub.Init: no animation component found for " + Room.selected.animal.type.ToString() + " " + Room.selected.animal.family.ToString());
			}
		}
		else
		{
			Debug.LogError("MinigameRub.Init: no dockingPoint found for " + Room.selected.animal.type.ToString() + " " + Room.selected.animal.family.ToString());
		}

		CameraTarget dockingTarget = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, dockingPosition);
		Game.SetAsParentAndReset(dockingPoint, dockingTarget.transform);
		helpAnchorStart = curPlane.transform;
		idleCounter = helpDelay;

		SetDrag(false);
		SetPhase(MinigamePhase.waitForItem);

		if (dockingPoint != null && dockingPoint.gameObject != null)
		{
			delayedDestructable = dockingPoint.gameObject;
		}

		base.Init(_therapy, _teleported);
	}

	protected void Update()
	{
		// Phases advance when the tool clip stops: placement leads to waitForPlayer, and removal
		// leads to done.
		if (phase == MinigamePhase.waitForPlacement)
		{
			if (!curAnimation.isPlaying)
			{
				SetPhase(MinigamePhase.waitForPlayer);
			}
		}
		else if (phase == MinigamePhase.waitForRemoval)
		{
			if (!curAnimation.isPlaying)
			{
				SetPhase(MinigamePhase.done);
			}
		}

		base.Update();

		// Particles stop once the player has been idle for paticlesDelay; OnDrag enables them
		// again while rubbing the plane.
		if (phase == MinigamePhase.waitForPlayer && idleCounter >= paticlesDelay && targetParticles != null)
		{
			ParticleSystem.EmissionModule emission = targetParticles.emission;
			emission.enabled = false;
		}

		// With sounds off, the loop is left as it is.
		if (Options.playSounds && audioLoop != null)
		{
			// Fade-in starts playback and raises the volume up to 1; after release, fade-out
			// lowers it and stops the source at 0.
			if (dragActive && audioLoop.volume < 1f)
			{
				if (!audioLoop.isPlaying)
				{
					audioLoop.Play();
				}
				audioLoop.volume = Mathf.Clamp01(audioLoop.volume + Time.deltaTime * audioFadeSpeedIn);
			}
			else if (!dragActive && audioLoop.isPlaying)
			{
				audioLoop.volume -= Time.deltaTime * audioFadeSpeedOut;
				if (audioLoop.volume <= 0f)
				{
					audioLoop.volume = 0f;
					audioLoop.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Pays xpBonus and records usedItem like the base, but the game continues: the camera docks
	/// and OnCamAtTarget starts the tool sequence, and rewardXP comes in waitForRemoval.
	/// </summary>
	protected override void OnItem(Item _item, Vector3 _mousePos)
	{
		SetDrag(false);

		Room.selected.animal.animalObjects.EnableAllColliders(false);

		if (!string.IsNullOrEmpty(locaHint2))
		{
			MinigameUI.SetHintText(locaHint2);
		}
		CameraTarget target = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, dockingPosition);
		CamControl.SetMode(CamMode.dock, target, 0.5f);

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

		if (raycastresults == null || raycastresults.Count < 1 || (raycastresults.Count == 1 && raycastresults[0].gameObject == SceneInput.instanceGameObject))
		{
			// A press that hits no UI starts a drag anywhere in waitForPlayer; only the tool's
			// position depends on hitting curPlane.
			if (phase == MinigamePhase.waitForPlayer)
			{
				SetDrag(true);
				ShowHelp(false);
				idleCounter = 0f;
				SetProgress(0f);
				if (toolAnimator != null)
				{
					if (SceneInput.Raycast(_data.position, MinigameManager.layerMask, ref hitInfo) == curPlane)
					{
						toolAnimator.transform.position = hitInfo.point;
					}
				}
			}
		}
	}

	public void OnDrag(PointerEventData _data, IClickable _obj)
	{
		if (dragActive)
		{
			// Example: 100 pixels right on a 1000-pixel-wide screen with dragFactor 1 adds 0.1.
			Vector2	delta = new Vector2(_data.delta.x * dragFactor.x / Screen.width, _data.delta.y * dragFactor.y / Screen.height);

			if (phase == MinigamePhase.waitForPlayer)
			{
				// While already dragging, SetDrag(true) leaves the counters alone, so the stroke
				// is not reset here.
				SetDrag(true);
				ShowHelp(false);
				idleCounter = 0f;
				GameObject gobj = SceneInput.Raycast(_data.position, MinigameManager.layerMask, ref hitInfo);
				// Only movement over the plane counts; elsewhere the stroke is kept but does not
				// advance.
				if (gobj == curPlane)
				{
					if (toolAnimator != null)
					{
						toolAnimator.transform.position = hitInfo.point;
					}
					strokeTime += Time.deltaTime;
					strokeDistance += delta.magnitude;
					idleCounter = 0f;
					if (targetParticles != null)
					{
						ParticleSystem.EmissionModule emission = targetParticles.emission;
						emission.enabled = true;
					}
					// Example: with both goals at 2, after 1 s and 1.5 units progress is min(0.5,
					// 0.75) = 0.5.
					SetProgress(Mathf.Clamp01(Mathf.Min(strokeTime / minSecondsToComplete, strokeDistance / minRelDistanceToComplete)));

					// Both goals must be met, which is the same point at which progress reaches 1.
					if (strokeTime >= minSecondsToComplete && strokeDistance >= minRelDistanceToComplete)
					{
						if (toolAnimator != null)
						{
							toolAnimator.SetBool("finish", true);
						}
						SetPhase(MinigamePhase.waitForRemoval);
					}
				}
			}
		}
	}

	public void OnDragEnd(PointerEventData _data, IClickable _obj)
	{
		// Any release ends the stroke, so its time and distance are lost.
		SetDrag(false);
	}

	protected void SetDrag(bool _drag)
	{
		if (_drag)
		{
			idleCounter = 0f;
		}

		// Counters reset only on a real change of state, so repeated SetDrag(true) calls from
		// OnDrag keep the stroke going.
		if (dragActive != _drag)
		{
			dragActive = _drag;
			strokeTime = 0f;
			strokeDistance = 0f;
			lastStep = 0;
			if (audioStep != null)
			{
				audioStep.pitch = 1f;
			}

			if (phase == MinigamePhase.waitForPlayer)
			{
				SetProgress(0f);
			}
		}
		if (toolAnimator != null)
		{
			// The dab flag follows dragActive on every call, even when the state did not change.
			toolAnimator.SetBool("dab", dragActive);
		}
	}

	protected void SetProgress(float _progress)
	{
		curAnimation[clips[1]].time = _progress * curAnimation[clips[1]].length;
		MinigameUI.ShowHintProgress(_progress, Mathf.CeilToInt(_progress * 100f).ToString() + "%");

		// Step sounds play at firstStep, then every stepWidth, with rising pitch: 0.1, 0.25, 0.4.
		// lastStep starts again at 0 with each stroke (SetDrag).
		if (audioStep != null && stepSound != null && _progress >= (stepWidth * (float)lastStep + firstStep) && Options.playSounds)
		{
			audioStep.clip = stepSound;
			audioStep.loop = false;
			// With pitchPerStep 0.2 the pitches run 1.0, 1.2, 1.4; only one step plays per call,
			// even if progress passes several thresholds.
			audioStep.pitch = 1f + (float)(lastStep++) * pitchPerStep;
			audioStep.Play();
		}
	}

	public void OnCamAtTarget()
	{
		CamControl.onTransitionFinished -= OnCamAtTarget;

		SetPhase((clips.Length < 3) ? MinigamePhase.waitForRemoval : MinigamePhase.waitForPlacement);
	}

	void SetPhase(MinigamePhase _phase)
	{
		phase = _phase;

		switch (_phase)
		{
			case MinigamePhase.waitForItem:
				dockingPoint.gameObject.SetActive(false);
				break;

			case MinigamePhase.waitForPlacement:
				idleCounter = 0f;
				ShowHelp(false);

				dockingPoint.gameObject.SetActive(true);
				curAnimation.gameObject.SetActive(true);
				curAnimation.Play(clips[0]);
				break;

			case MinigamePhase.waitForPlayer:
				idleCounter = helpDelay;
				ShowHelp(true);
				curAnimation.Play(clips[1]);
				// Speed 0 freezes the progress clip so that SetProgress alone sets its frame.
				curAnimation[clips[1]].speed = 0f;
				SetProgress(0f);
				break;

			case MinigamePhase.waitForRemoval:
				MinigameUI.HideHint();
				// XP is shown at the plane's position on screen.
				Vector2 posTarget = Camera.main.WorldToScreenPoint(curPlane.transform.position);
				UIRewards.Add(FlyingObjectType.xp, rewardXP, posTarget);
				curAnimation.Play(clips[2]);
				break;

			case MinigamePhase.done:
				OnFinish();

				Debug.Log("Minigame done!");
				break;
		}
	}

}
