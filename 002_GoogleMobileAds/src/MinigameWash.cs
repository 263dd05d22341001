using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Wash minigame: after an item is dropped the camera zooms in, a placement clip plays, and the
/// player scrubs curPlane until both stroke time and stroke distance reach their minimums.
/// </summary>
public class MinigameWash : MinigameSimpleItemDrop
{
	[SerializeField]
	protected float minRelDistanceToComplete = 2;
	[SerializeField]
	protected float minSecondsToComplete = 2;
	[SerializeField]
	protected Vector2 dragFactor = new Vector2(1,1);
	[SerializeField]
	protected float paticlesDelay = 1.5f;
	[SerializeField]
	protected float firstStep = 0.1f;
	[SerializeField]
	protected float stepWidth = 0.15f;
	[SerializeField]
	protected float pitchPerStep = 0.2f;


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
	protected AudioClip stepSound;
	[SerializeField]
	protected AudioSource audioStep;
	[SerializeField]
	protected Animation fxAnimation;
	[SerializeField]
	protected AnimationClip clipPlacement;
	[SerializeField]
	protected AnimationClip clipFinish;
	[SerializeField]
	protected Symptom[] hideSymptomsOnFinish;

	protected GameObject curPlane;
	private float strokeTime;
	private float strokeDistance;
	private int lastStep;

	protected AudioSource audioLoop;

	protected List<BubblePosition> curBubbles;
	protected int activeBubbles;

	[SerializeField]
	protected float audioFadeSpeedIn = 2;
	[SerializeField]
	protected float audioFadeSpeedOut = 0.5f;


	// ─────────────────────────────────────────────────────── INIT ───────────────────────────────────────────────────────

	protected void Awake()
	{
		SceneInput.onPointerDown += OnPointerDown;
		SceneInput.onPointerUp += OnDragEnd;
		SceneInput.onDragBegin += OnDrag;
		SceneInput.onDrag += OnDrag;

		if(audioLoop==null)
			audioLoop = GetComponent<AudioSource>();
		if(audioLoop!=null)
			audioLoop.volume = 0;
		if(audioStep!=null)
			audioStep.pitch = 1;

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
		
	/** @brief Here the params are set from the current animal.
	 */
	public override void Init(TherapyID _therapy, bool _teleported)
	{
		// A negative index means no compatible object set exists; curPlane and curBubbles then
		// stay unset and the following uses of them fail.
		int active = CompabilityObjects.ActivateBest(Room.selected.animal.type, Room.selected.animal.family, compabilityObjects);
		if(active>=0)
		{
			curPlane = compabilityObjects[active].FindObject("plane");
			curBubbles = compabilityObjects[active].FindComponentsInObjects<BubblePosition>();
			
			if(curPlane==null)
				Debug.LogError("MinigameWash.Init: no plane found for " + Room.selected.animal.type.ToString() + " " + Room.selected.animal.family.ToString());
			if(curBubbles.Count<=0)
				Debug.LogError("MinigameWash.Init: no bubble components found for " + Room.selected.animal.type.ToString() + " " + Room.selected.animal.family.ToString());
		}
		else
			Debug.LogError("MinigameWash.Init: no dockingPoint found for " + Room.selected.animal.type.ToString() + " " + Room.selected.animal.family.ToString());

		// Bubbles are sorted so that SetProgress reveals them in a fixed order from the front of
		// the list.
		curBubbles.Sort(BubblePosition.Compare);
		for(int i=0; i<curBubbles.Count; i++)
			curBubbles[i].Init();
		activeBubbles = 0;

		// get animals docking target
		CameraTarget dockingTarget = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, dockingPosition);
		Game.SetAsParentAndReset(dockingPoint, dockingTarget.transform);

		// get plane and adjust help anchor to plane position
		helpAnchorStart = curPlane.transform;

		// reset vars
		idleCounter = helpDelay;
        // Called before SetPhase, so phase still holds its earlier value here when SetDrag checks
        // it.
        SetDrag(false);
		SetPhase(MinigamePhase.waitForItem);

		// in herited part
		if(dockingPoint!=null && dockingPoint.gameObject!=null)
			delayedDestructable = dockingPoint.gameObject;

		base.Init(_therapy, _teleported);
	}

    protected void Update()
    {
        // Placement and removal end when their fx clip stops playing; if no clip was started,
        // isPlaying is already false and the phase moves on in the next frame.
        if(phase == MinigamePhase.waitForPlacement)
        {
            if (!fxAnimation.isPlaying)
                SetPhase(MinigamePhase.waitForPlayer);
        }
        else if(phase == MinigamePhase.waitForRemoval)
        {
            if (!fxAnimation.isPlaying)
                SetPhase(MinigamePhase.done);
        }

        base.Update();

		// stop particels if player idled a while
		if(phase==MinigamePhase.waitForPlayer)
		{
			// Particles stay on while scrubbing and switch off once the player has idled for
			// paticlesDelay seconds.
			if(idleCounter>=paticlesDelay)
			{
				if(targetParticles!=null)
				{
					var em = targetParticles.emission;
					em.enabled = false;
				}
			}
		}

		if(Options.playSounds)
		{
			if(dragActive && audioLoop.volume<1)
			{
				if(!audioLoop.isPlaying)
					audioLoop.Play();
				// Fades in at audioFadeSpeedIn per second, so the default of 2 reaches full volume
				// in half a second; the default fade-out of 0.5 per second takes two seconds.
				audioLoop.volume = Mathf.Clamp01(audioLoop.volume+Time.deltaTime*audioFadeSpeedIn);
			}
			else if(!dragActive && audioLoop.isPlaying)
			{
				audioLoop.volume -= Time.deltaTime*audioFadeSpeedOut;
				if(audioLoop.volume<=0)
				{
					audioLoop.volume = 0;
					audioLoop.Stop();
				}
			}
		}
    }


	// ──────────────────────────────────────────────────── EVENTS ────────────────────────────────────────────────────

	/// @brief Overrided (helper inherit) handler, when an item has been dropped somewhere. @ _mousePos is in screen space coords.
	protected override void OnItem(Item _item, Vector3 _mousePos)
	{
		SetDrag(false);
		Room.selected.animal.animalObjects.EnableAllColliders(false);
		if(!string.IsNullOrEmpty(locaHint2))
			MinigameUI.SetHintText(locaHint2);

		//zoom in to mao
		CameraTarget camTarget = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, dockingPosition);
		CamControl.SetMode(CamMode.ZoomIn, camTarget, 0.5f);
		// The handler unsubscribes itself in OnCamAtTarget, so it is added exactly once per item
		// drop.
		CamControl.onTransitionFinished += OnCamAtTarget;
		SetPhase(MinigamePhase.waitForCam);

		// inherit part
		Room.selected.OnItem(_item, _mousePos);
		// The item bonus is awarded at drop time, separate from rewardXP, which is given on
		// completion.
		UIRewards.Add(FlyingObjectType.xp, _item.xpBonus, _mousePos);
		Inventory.Cleanup();
		usedItem = _item.variation;
		startItemSound = true;
	}

	// if the user presses on the scene while waiting for the player, dragging starts and the tool is placed on the plane
	public void OnPointerDown(PointerEventData _data, IClickable _obj)
	{
		// quit if dragging
		if(dragActive)
			return;

		// get all ui objects below pointer
		List<RaycastResult> castList = new List<RaycastResult>();
		EventSystem.current.RaycastAll(_data, castList);

		// only interact if no ui objects below or only the scene input object
		if(castList==null || castList.Count<1 || (castList.Count==1 && castList[0].gameObject==SceneInput.instanceGameObject))
		{
			if(phase == MinigamePhase.waitForPlayer)
			{
				SetDrag(true);
				ShowHelp(false);
				idleCounter = 0f;
				SetProgress(0);
				if(toolAnimator!=null)
				{
					if(SceneInput.Raycast(_data.position, MinigameManager.layerMask, ref hitInfo) == curPlane)
						toolAnimator.transform.position = hitInfo.point;
				}
			}
		}
	}

	/// @brief Handler for the drag event. Moves the tool over the plane and accumulates stroke time and distance until the task is complete.
	public void OnDrag(PointerEventData _data, IClickable _obj)
	{
		if(dragActive)
		{
			// Deltas are divided by screen size, so distance is measured in screen widths and
			// heights. Sweeping the full width once adds 1, and the default minimum of 2 takes two
			// full sweeps.
			Vector2 currDelta = new Vector2(_data.delta.x * dragFactor.x / Screen.width, _data.delta.y * dragFactor.y / Screen.height);
			if(phase == MinigamePhase.waitForPlayer)
			{
				// SetDrag(true) on an active drag does not reset the stroke totals, because it
				// only resets when the state changes.
				SetDrag(true);
				ShowHelp(false);
				idleCounter = 0f;
				GameObject obj = SceneInput.Raycast(_data.position, MinigameManager.layerMask, ref hitInfo);
				if(obj == curPlane)
				{
					// set animator and move object
					if(toolAnimator!=null)
						toolAnimator.transform.position = hitInfo.point;

					strokeTime += Time.deltaTime;
					strokeDistance += currDelta.magnitude;
					idleCounter = 0f;

					// enable particles
					if(targetParticles!=null)
					{
						var em = targetParticles.emission;
						em.enabled = true;
					}

					// check if finished
					if(strokeTime >= minSecondsToComplete && strokeDistance >= minRelDistanceToComplete)
					{
						if(toolAnimator!=null)
							toolAnimator.SetBool("finish", true);
						SetProgress(1f);
						SetPhase(MinigamePhase.waitForRemoval);

						if(hideSymptomsOnFinish!=null)
						{
							for(int i=0; i<hideSymptomsOnFinish.Length; i++)
								Room.selected.animal.SetExtensionActive( hideSymptomsOnFinish[i], false );
						}
					}
					else
						// update help if in progress
						SetProgress(Mathf.Clamp01(Mathf.Min(strokeTime/minSecondsToComplete, strokeDistance/minRelDistanceToComplete)));
				}
			}
		}
	}

	/// @brief Handler for the drag end event.
	public void OnDragEnd(PointerEventData _data, IClickable _obj)
	{
		SetDrag(false);
	}


	// ────────────────────────────────────────────────── FUNCTIONS ───────────────────────────────────────────────────

	/// @brief Starts or stops dragging, resets the stroke progress on change and updates the tool animator.
	protected void SetDrag(bool _drag)
	{
		if(_drag)
			idleCounter = 0f;

		if(dragActive != _drag)
		{
			dragActive = _drag;
			// Releasing or starting a new drag discards the stroke so far, so the scrub must be
			// done in one continuous stroke.
			strokeTime = 0f;
			strokeDistance = 0f;
			activeBubbles = 0;
			lastStep = 0;
			// audioStep is used here without a null check, unlike in Awake and SetProgress.
			audioStep.pitch = 1f;

			// reset help text if minigame not completed
			if(phase == MinigamePhase.waitForPlayer)
				SetProgress(0f);
		}

		if(toolAnimator!=null)
			toolAnimator.SetBool("dab", dragActive);
	}

	protected void SetProgress(float _progress)
	{
		int show = curBubbles.Count;
		// Below 1 the bubble count is floored, so all bubbles show only at full progress. For
		// example, 10 bubbles at 0.55 show 5.
		if(_progress<1)
			show = Mathf.FloorToInt(show*_progress);
		
		// Starting at activeBubbles shows only the new bubbles; the loop never hides any, and the
		// count only goes back down through SetDrag.
		for(int i=activeBubbles; i<show; i++)
		{
			curBubbles[i].Show();
			activeBubbles = i+1;
		}

		MinigameUI.ShowHintProgress(_progress, Mathf.CeilToInt(_progress*100).ToString() + "%");

		// A step sound plays at firstStep and then every stepWidth of progress, each one
		// pitchPerStep higher. lastStep starts again at 0 with each stroke (SetDrag).
		if(audioStep!=null && stepSound!=null && _progress>=stepWidth*lastStep+firstStep && Options.playSounds)
		{
			audioStep.clip = stepSound;
			audioStep.loop = false;
			audioStep.pitch = 1 + lastStep++ * pitchPerStep;
			audioStep.Play();
		}
	}

	// ────────────────────────────────────────────────── CALLBACK ──────────────────────────────────────────────────

	///< @brief Once camera reached target, switch to next UI stage.
	public void OnCamAtTarget()
	{
		// disable observer
		CamControl.onTransitionFinished -= OnCamAtTarget;

		// handle next stage
		for(int i=0; i<curBubbles.Count; i++)
			curBubbles[i].Init();
		SetPhase(MinigamePhase.waitForPlacement);
	}

	/// @brief Sets the UI to the appropriate state.
	private void SetPhase(MinigamePhase _phase)
	{
		phase = _phase;
		switch(_phase)
		{
			case MinigamePhase.waitForItem:						// no item yet, waiting for delivery
				dockingPoint.gameObject.SetActive(false);
				break;
			
			case MinigamePhase.waitForPlacement:
				idleCounter = 0f;
				ShowHelp(false);
				dockingPoint.gameObject.SetActive(true);
				if(clipPlacement!=null)
				{
					fxAnimation.gameObject.SetActive(true);
					fxAnimation.clip = clipPlacement;
					fxAnimation.Play();
				}
				break;

			case MinigamePhase.waitForPlayer:
				// Starting at helpDelay makes the idle counter start as already idle, so the particles
				// stay off until the first stroke when paticlesDelay is at most helpDelay.
				idleCounter = helpDelay;
				ShowHelp(true);
				SetProgress(0);
				break;

			case MinigamePhase.waitForRemoval:
				MinigameUI.HideHint();

				// The reward flies from the plane's screen position. Converting the Vector3 to a
				// Vector2 drops the depth.
				Vector2 screenPos = Camera.main.WorldToScreenPoint(curPlane.transform.position);
				UIRewards.Add(FlyingObjectType.xp, rewardXP, screenPos);

				for(int i=0; i<curBubbles.Count; i++)
					curBubbles[i].Remove();

				if(clipFinish!=null)
				{
					fxAnimation.gameObject.SetActive(true);
					fxAnimation.clip = clipFinish;
					fxAnimation.Play();
				}
				break;

			case MinigamePhase.done:
				OnFinish();
				Debug.Log("Minigame done!");
				break;
		}
	}
}
