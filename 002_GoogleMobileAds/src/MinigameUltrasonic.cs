/*
 * Runs an ultrasound minigame on the selected animal. Init picks the dataset for that animal,
 * docks the probe rig on the animal and triggers the animator's start, whose start event opens the
 * waitForPlayer phase. Dragging on objPlane sets currentDirection, which tilts the probe animation
 * and rotates the monitor image. Animator down and up events lower the probe (showing noise, the
 * monitor and the target animation) and check the alignment on release. Success grants XP and
 * plays the finished animation, whose next start event ends the minigame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class MinigameUltrasonic : IMinigame
{
	[SerializeField]
	protected float rotationFactor = 150f;
	[SerializeField]
	protected float targetDirectionRange = 0.5f;

	[SerializeField]
	protected AnimalObjectType dockingPositionType;
	[SerializeField]
	protected UltrasonicDataset[] datasets;
	[SerializeField]
	protected Symptom symptomToHide;
	[SerializeField]
	protected GameObject objPlane;
	[SerializeField]
	protected GameObject noise;
	[SerializeField]
	protected Image monitorImage;
	[SerializeField]
	protected Animator animator;
	[SerializeField]
	protected Animation animationProbeRotation;
	[SerializeField]
	protected Transform dockingPoint;

	/// <summary>
	/// Taken from the dataset; the probe is aligned when currentDirection is about minus this
	/// value.
	/// </summary>
	private float targetDirection;
	/// <summary>
	/// Pointer's local y on objPlane divided by 0.5, so local y 0.5 gives 1 and -0.5 gives -1.
	/// </summary>
	private float currentDirection;
	private CameraTarget dockingTarget;
	private UltrasonicDataset curDataset;
	private MinigameUltrasonicTarget curTarget;
	/// <summary>
	/// True from the animator's down event until the drag ends or the removal phase starts.
	/// </summary>
	private bool probeDown;
	private AudioSource audio;

	// ─────────────────────────────────────────────────────── INIT ───────────────────────────────────────────────────────

	protected void Awake()
	{
		// Pointer down is routed to OnDrag as well, so a press alone can start the probe;
		// OnDestroy removes every one of these handlers.
		SceneInput.onPointerDown += OnDrag;
		SceneInput.onPointerUp += OnDragEnd;
		SceneInput.onDragBegin += OnDrag;
		SceneInput.onDrag += OnDrag;

		audio = GetComponent<AudioSource>();

		Debug.Log("Start MinigameUltrasonic");
		base.Awake();
	}

	protected void OnDestroy()
	{
		SceneInput.onPointerDown -= OnDrag;
		SceneInput.onPointerUp -= OnDragEnd;
		SceneInput.onDragBegin -= OnDrag;
		SceneInput.onDrag -= OnDrag;

		base.OnDestroy();
	}

	/** @brief Here the params are set from the current animal.
 	*/
	public override void Init(TherapyID _therapy, bool _teleported)
	{
		// deactivate all possible target objects
		for(int i=0; i<datasets.Length; i++)
			datasets[i].targetObject.SetActive(false);

		// Falls back to the first dataset when no match exists, so datasets must hold at least one
		// entry.
		curDataset = MinigameDataset.FindDataset(datasets, Room.selected.animal) as UltrasonicDataset;
		if(curDataset == null)
		{
			Debug.LogError("MinigameUltrasonic: No Sprite found for " + Room.selected.animal.type.ToString() + " with disease " + Room.selected.animal.disease.ToString());
			curDataset = datasets[0];
		}

		// animator state
		animatorMinigameState = curDataset.animatorState;

		// only activate target for current choice
		curDataset.targetObject.SetActive(true);
		curTarget = curDataset.targetObject.GetComponent<MinigameUltrasonicTarget>();
		if(curTarget == null)
			Debug.LogError("MinigameUltrasonic: no animated target found for symptom " + curDataset.symptom.ToString());
		else
			curTarget.play = false;

		// reset vars
		targetDirection = curDataset.direction;
		currentDirection = 0f;

		// get animals docking target
		dockingTarget = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, curDataset.dockingPosition);
		// The docking point follows the animal's camera target for the dataset's docking position.
		Game.SetAsParentAndReset(dockingPoint, dockingTarget.transform);

		// init UI
		monitorImage.gameObject.SetActive(false);
		SetProbeDown(false);
		// Speed 0 freezes the rotation clip so that SetDrag can drive its pose through
		// normalizedTime; 0.5 is the pose for currentDirection 0.
		animationProbeRotation[animationProbeRotation.clip.name].speed = 0f;
		animationProbeRotation[animationProbeRotation.clip.name].normalizedTime = 0.5f;
		idleCounter = helpDelay;

		// reset interactions
		SetDrag(false);

		// no interacttions permitted while handling item setup
		Room.selected.animal.animalObjects.EnableAllColliders(false);

		// zoom in as preparation
		CamControl.SetMode(CamMode.ZoomIn, dockingTarget, 0f);

		// remove all inventory items from being pickable
		Inventory.Cleanup();

		// set help text
		SetPhase(MinigamePhase.waitForPlacement);

		// inherited part
		if(dockingPoint != null && dockingPoint.gameObject != null)
			delayedDestructable = dockingPoint.gameObject;

		base.Init(_therapy, _teleported);
	}

	// ───────────────────────────────────────────────── DRAG INTERACTION ─────────────────────────────────────────────────

	/// @brief Handler for the drag event.
	public void OnDrag(PointerEventData _data, IClickable _obj)
	{
		// get all ui objects below pointer
		List<RaycastResult> castList = new List<RaycastResult>();
		// Collects every UI hit under the pointer, so UI panels block probe input.
		EventSystem.current.RaycastAll(_data, castList);

		// only interact if no ui objects below or only the scene input object
		if(castList==null || castList.Count<1 || (castList.Count==1 && castList[0].gameObject==SceneInput.instanceGameObject))
		{
			GameObject obj = SceneInput.Raycast(_data.position, MinigameManager.layerMask, ref hitInfo);
			// Drag starts only in waitForPlayer and only on objPlane; hitInfo from this raycast is
			// read by SetDrag.
			if(obj!=null && phase==MinigamePhase.waitForPlayer && obj==objPlane)
			{
				SetDrag(true);
				ShowHelp(false);
			}
		}
	}

	/// @brief Handler for the drag end event.
	public void OnDragEnd(PointerEventData _data, IClickable _obj)
	{
		SetDrag(false);
	}


	/// @brief Enables or disables the noise particle generator and monitoring image for the minigame.
	public void SetProbeDown(bool _down)
	{
		probeDown = _down;
		noise.SetActive(probeDown);
		curTarget.play = probeDown;
		if(Options.playSounds && probeDown)
		{
			audio.volume = 1f;
			audio.Play();
		}

		if(probeDown)
		{
			monitorImage.gameObject.SetActive(true);
			// With rotationFactor 150, target 0.3 and current -0.3 give 0 degrees, while current 0
			// gives -45 degrees.
			monitorImage.rectTransform.localEulerAngles = new Vector3(0f, 0f, -rotationFactor * (currentDirection+targetDirection));
		}
	}

	/// @brief Starts or stops dragging the probe and updates its rotation from the pointer position on the plane.
	protected void SetDrag(bool _drag)
	{
		// Outside waitForPlayer, presses and releases are both ignored.
		if(phase != MinigamePhase.waitForPlayer)
			return;

		if(_drag)
		{
			idleCounter = 0f;

			Vector3 localPos = objPlane.transform.InverseTransformPoint(hitInfo.point);
			// Example: local y 0.25 gives currentDirection 0.5 and a normalizedTime of 0.25.
			currentDirection = localPos.y / 0.5f;

			animationProbeRotation[ animationProbeRotation.clip.name ].normalizedTime = 0.5f + -currentDirection * 0.5f;

			// The first drag call lowers the probe through the animator; later calls only rotate
			// the monitor once the probe is down.
			if(!dragActive)
			{
				animator.SetBool("down", true);
			}
			else
			{
				if(probeDown)
					monitorImage.rectTransform.localEulerAngles = new Vector3(0f, 0f, -rotationFactor * (currentDirection+targetDirection));
			}
		}
		else
		{
			// Releasing raises the probe; the animator's up event then runs the alignment check in
			// OnEvent.
			if(dragActive)
			{
				SetProbeDown(false);
				animator.SetBool("down", false);
			}
		}

		// Set last, so the branches above see the previous drag state.
		dragActive = _drag;
	}

	/// @brief Sets the UI to the appropriate state.
	private void SetPhase(MinigamePhase _phase)
	{
		phase = _phase;
		switch(_phase)
		{
			case MinigamePhase.waitForPlacement:
				// The symptom stays hidden while the probe is on the animal.
				Room.selected.animal.SetExtensionActive(symptomToHide, false);
				animator.SetTrigger("start");
				break;
			
			case MinigamePhase.waitForPlayer:
				ShowHelp(true);
				break;

			case MinigamePhase.waitForRemoval:
				SetProbeDown(false);
				UIRewards.Add(FlyingObjectType.xp, rewardXP);
				animator.SetBool("finished", true);
				break;

			case MinigamePhase.done:
				Room.selected.animal.LeaveMinigameState(false);
				Debug.Log("Minigame done!");
				break;
		}
	}

	// ───────────────────────────────────────────────────── EVENTS ─────────────────────────────────────────────────────

	/// @brief This handler will receive events from the animator.
	public override void OnEvent(MinigameAnimatorEventType _event)
	{
		// Any animator event during a drag re-shows the monitor image.
		if(dragActive)
			monitorImage.gameObject.SetActive(true);

		if(_event == MinigameAnimatorEventType.start && phase==MinigamePhase.waitForPlacement)
			SetPhase(MinigamePhase.waitForPlayer);
		else if(_event == MinigameAnimatorEventType.start && phase==MinigamePhase.waitForRemoval)
			SetPhase(MinigamePhase.done);
		else if(_event == MinigameAnimatorEventType.down && phase==MinigamePhase.waitForPlayer)
			SetProbeDown(true);
		else if(_event == MinigameAnimatorEventType.up && phase==MinigamePhase.waitForPlayer)
		{
			// With target 0.3 and range 0.5, current -0.6 gives 0.3 and succeeds; current 0.3
			// gives 0.6 and the phase stays, allowing another try.
			if(Mathf.Abs(targetDirection+currentDirection) <= targetDirectionRange)
			{
				SetPhase(MinigamePhase.waitForRemoval);
			}
		}
		else
			Debug.LogError("MinigameUltrasonic: OnEvent " + _event.ToString() + " in phase " + phase.ToString());
	}


	// ─────────────────────────────────────────────────── UPDATE ───────────────────────────────────────────────────────

	private void Update()
	{
		// Fades the probe sound at 2 per second, so it goes from full volume to silent in half a
		// second.
		if(!probeDown && audio.isPlaying)
		{
			audio.volume -= 2f * Time.deltaTime;
			if(audio.volume <= 0f)
			{
				audio.volume = 0f;
				audio.Stop();
			}
		}

		base.Update();
	}
}
