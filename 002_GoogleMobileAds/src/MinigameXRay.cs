/*
 * Lets the player steer an x-ray sensor over the selected animal with 3D buttons, tinting the
 * projector by its distance to a target point, then run a scan that lowers the sensor and shows a
 * photo. Init picks a dataset for the animal, fetches the room's width, depth and height
 * animations and the projector, freezes them at their start pose and enters waitForPlayer. Pointer
 * events set lastButton, LateUpdate moves the sensor while a direction button is held, and
 * UpdateSensor unlocks the scan button on target. A scan moves the phase through waitForPicture
 * and waitForRemoval to done, each step polled in Update from animation playback.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

/// <summary>
/// A dataset adds the photo shown after the scan and which xRayPosition object on the animal marks
/// the spot the sensor must reach.
/// </summary>
[Serializable]
public class XRayDataset : MinigameDataset {
    [SerializeField] Sprite __photo;
	public Sprite photo { get { return __photo; } }
    [SerializeField] AnimalObjectPosition __targetPosition;
	public AnimalObjectPosition targetPosition { get { return __targetPosition; } }
}

public class MinigameXRay : IMinigame {
	[SerializeField] XRayDataset[] datasets;

	[SerializeField] Symptom symptomToHide;

	[SerializeField] AnimalObjectType dockingPositionType;

	[SerializeField] GameObject objConsole;

	[SerializeField] Transform dockingPoint;

	[SerializeField] Color colorRed;
	[SerializeField] Color colorYellow;
	[SerializeField] Color colorGreen;

	/// <summary>
	/// Distances are compared on the horizontal plane: up to distTargetMax is green and on target,
	/// up to distYellowMax is yellow, beyond that red. speed is in normalized clip time per second,
	/// x for width and y for depth.
	/// </summary>
	[SerializeField] float distYellowMax;
	[SerializeField] Vector2 speed;
	[SerializeField] float distGreenMax;
	[SerializeField] float distTargetMax;

	[SerializeField] Image picture;

	[SerializeField] AnimationClip clip_fade_out_console;
	[SerializeField] AnimationClip clip_show_picture;
	[SerializeField] Animation animation;

	[SerializeField] AudioClip soundMove;
	[SerializeField] AudioClip soundDown;
	[SerializeField] AudioClip soundReady;	
	[SerializeField] float sensorMinHeight = 0.1f;
	[SerializeField] protected float audioFadeSpeedOut = 0.5f;

	[SerializeField] Transform helpAnchorDirection;
	[SerializeField] Transform helpAnchorReady;

	protected Button3D[] buttons;
	protected Button3D scanButton;

	protected Animation aniWidth;
    protected Animation aniDepth;
    protected Animation aniHeight;
    protected Projector projector;
	
    protected Vector3 targetPosition;    
    protected Vector2 currentPosition;

	XRayDataset curDataset;
	CameraTarget dockingTarget;
	bool sensorAtPosition;
	/// <summary>
	/// Normalized time of the height clip at which the sensor counts as lowered; Update compares
	/// against it during waitForPicture.
	/// </summary>
	float maxXRaySensorDown;

	/// <summary>
	/// undef means no button is held; any other value marks a press in progress, which blocks new
	/// presses and drives LateUpdate.
	/// </summary>
	Button3DType lastButton = Button3DType.undef;

	AudioSource audio;

	Transform target;

	protected void Awake(){
		SceneInput.onPointerDown += OnPointerDown;
		SceneInput.onPointerUp += OnPointerUp;
		SceneInput.onDrag += OnDrag;    
		audio = GetComponent<AudioSource>();	
		useAlternateHelpObject = false;    
		Debug.Log("Start MinigameXRay");
		base.Awake();
	}

	protected void OnDestroy(){
		SceneInput.onPointerDown -= OnPointerDown;
		SceneInput.onPointerUp -= OnPointerUp;
		SceneInput.onDrag -= OnDrag;  
		base.OnDestroy();
	}
	
	// Use this for initialization
	public override void Init (TherapyID _therapy, bool _teleported) {
		// The true argument includes inactive children. The scan button starts deactivated and
		// only UpdateSensor or ResetLastButton turns it on once the sensor is on target.
		buttons = GetComponentsInChildren<Button3D>(true);
		for(int i=0; i<buttons.Length; i++){
			if (buttons[i].type == Button3DType.xray_scan){
				scanButton = buttons[i];
			}			
			buttons[i].SetState(buttons[i].type == Button3DType.xray_scan ? Button3DState.deactivated : Button3DState.normal);
		}	

		// get the correct xray dataset depending on the current animal and its disease
		curDataset = (XRayDataset)MinigameDataset.FindDataset(datasets, Room.selected.animal);
		if (curDataset == null) {
			Debug.LogError("MinigameXRay: No Dataset found for " + Room.selected.animal.type + " with disease " + Room.selected.animal.disease);
			curDataset = datasets[0];
		}

		// load the photo of the dataset
		picture.sprite = curDataset.photo;

		// get the fitting state of the animal which will open the mouth
		animatorMinigameState = curDataset.animatorState;
		
		// get the range of depth in which the sensor will be applied into the animal during sensing
		maxXRaySensorDown = AnimalFactory.GetXRaySensorDown(Room.selected.animal.type);

		// get the arrow to be pointed to. the arrow shows the point where the sensor should be positioned
		target = Room.selected.animal.animalObjects.GetObjectComponent<Transform>(AnimalObjectType.xRayPosition, curDataset.targetPosition);
		if (target == null) {
			Debug.LogError("MinigameXRay: xRayPosition " + curDataset.targetPosition + " not found for animal" + Room.selected.animal.type);
			// With this fallback the target is the projector's own transform, which UpdateSensor
			// also measures from.
			target = Room.selected.GetSpecialObjectComponent<Projector>(SpecialObjectType.xRayProjector).transform;
		}

		// get the target to which the camera will point on
		dockingTarget = Room.selected.GetCamTarget();
		Game.SetAsParentAndReset(dockingPoint, dockingTarget.transform);

		// get the objects of the xray device of the animal
		aniWidth = Room.selected.GetSpecialObjectComponent<Animation>(SpecialObjectType.xRayObjWidth);
		aniDepth = Room.selected.GetSpecialObjectComponent<Animation>(SpecialObjectType.xRayObjDepth);
		aniHeight = Room.selected.GetSpecialObjectComponent<Animation>(SpecialObjectType.xRayObjHeight);
		projector = Room.selected.GetSpecialObjectComponent<Projector>(SpecialObjectType.xRayProjector);

		// set the color of the sensor to red
		projector.material.color = new Color(1, 0, 0, 1);

		// prepare the width of the xray device
		aniWidth[aniWidth.clip.name].speed = 0;
		aniWidth.Play();
		aniWidth[aniWidth.clip.name].normalizedTime = 0;
		aniWidth.Sample();

		// prepare the depth of the xray device
		aniDepth[aniDepth.clip.name].speed = 0;
		aniDepth.Play();
		aniDepth[aniDepth.clip.name].normalizedTime = 0;
		aniDepth.Sample();

		// prepare the height of the xray sensor which will be moved
		// inside the animal's open mouth then, for xraying its inside
		aniHeight[aniHeight.clip.name].normalizedTime = 0;
		aniHeight.Sample();
		aniHeight[aniHeight.clip.name].speed = 1;
		aniHeight.Stop();

		idleCounter = helpDelay;
			
		Room.selected.animal.animalObjects.EnableAllColliders(false);

		CamControl.SetMode(CamMode.far, dockingTarget, 0);
		Inventory.Cleanup();	

		Room.selected.animal.SetExtensionActive(symptomToHide, false);

		SetPhase(MinigamePhase.waitForPlayer);
		
		if (dockingPoint != null && dockingPoint.gameObject != null) {
			delayedDestructable = dockingPoint.gameObject;
		}

		base.Init (_therapy, _teleported);
	}
	
	// Update is called once per frame
	protected void Update () {

		// wait for picture animation
		// when the animal finished opening the mouth and the xray device
		// finished to position the sensor inside the mouth, then 
		// the next phase will be activated.
		if (phase == MinigamePhase.waitForPicture){
			// The move on happens as soon as either the console fade clip ends or the sensor has
			// gone down as deep as this animal type allows.
			if (!animation.isPlaying || aniHeight[aniHeight.clip.name].normalizedTime >= maxXRaySensorDown){
				SetPhase(MinigamePhase.waitForRemoval);
			}
		} 

		// waiting state						
		else if (phase == MinigamePhase.waitForRemoval){			
			if(!animation.isPlaying){
				SetPhase(MinigamePhase.done);
			}
		} else if (phase == MinigamePhase.waitForPlayer && audio.isPlaying && !dragActive) {
			float volume = audio.volume - Time.deltaTime * audioFadeSpeedOut;
			if (volume <= 0) {
				audio.Stop();
			} else {
				audio.volume = volume;
			}
		}

		base.Update();

	}

	/// <summary>
	/// Each frame a held direction button shifts currentPosition, clamped to 0..1; with speed.x 0.5
	/// and a 0.02 s frame, x grows by 0.01, so crossing the full width takes 2 seconds.
	/// </summary>
	protected void LateUpdate(){
		if (phase != MinigamePhase.waitForPlayer){
			return;
		}
		switch(lastButton){
			case Button3DType.xray_forward:
				currentPosition.y = Mathf.Clamp01(currentPosition.y + speed.y * Time.deltaTime);
				break;
			case Button3DType.xray_backward:
				currentPosition.y = Mathf.Clamp01(currentPosition.y - speed.y * Time.deltaTime);
				break;
			case Button3DType.xray_left:
				currentPosition.x = Mathf.Clamp01(currentPosition.x - speed.x * Time.deltaTime);
				break;
			case Button3DType.xray_right:
				currentPosition.x = Mathf.Clamp01(currentPosition.x + speed.x * Time.deltaTime);
				break;
		}

		// Clip times and the sensor check are written only while a button is held, leaving the
		// pose untouched otherwise.
		if (lastButton != Button3DType.undef) { 	
			aniWidth[aniWidth.clip.name].normalizedTime = currentPosition.x;
			aniDepth[aniDepth.clip.name].normalizedTime = currentPosition.y;

			UpdateSensor();
		}
	}

	public void OnPointerDown(PointerEventData _data, IClickable _obj) {
		// A second press is ignored while one button is held or once the scan has started.
		if (lastButton != Button3DType.undef || phase != MinigamePhase.waitForPlayer){
			return;
		}
		
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(_data, results);
		// The press counts only when the UI raycast hits nothing or just the scene input object
		// itself, so taps on other UI do not reach the 3D buttons.
		if (results == null || results.Count < 1 || (results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject)){
			lastButton = GetButtonUnderFinger(_data.position, true);
			// Scanning lowers the sensor, fades out the console and plays the down sound once; any
			// other button starts the looping move sound.
			if (lastButton == Button3DType.xray_scan) {
				aniHeight.Play();
				
				animation.Play(clip_fade_out_console.name);

				if(Options.playSounds && audio != null) {
					audio.clip = soundDown;
					audio.volume = 1.0f;
					audio.loop = false;
					audio.Play();
				}

				SetPhase(MinigamePhase.waitForPicture);				
			} else if(Options.playSounds && audio != null){
				audio.clip = soundMove;
				audio.volume = 1.0f;
				audio.loop = true;
				audio.Play();
			}
			idleCounter = 0;
			// Update reads dragActive to decide whether the move sound should fade.
			dragActive = lastButton != Button3DType.undef;
			ShowHelp(false);
		}
	}
	
	public void OnDrag(PointerEventData _data, IClickable _obj) {
		if (lastButton == Button3DType.undef) {
			return;
		}
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(_data, results);
		idleCounter = 0;
		if (results == null || results.Count < 1 || (results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject)) {
			// Sliding the finger off the held button releases it, just as lifting the pointer
			// does.
			if (lastButton != GetButtonUnderFinger(_data.position, false)) {
				ResetLastButton();
				dragActive = false;
			}
		}
	}

	public void OnPointerUp(PointerEventData _data, IClickable _obj) {
		idleCounter = 0;
		ResetLastButton();
		dragActive = false;
	}

	public void ResetLastButton(){
		for(int i=0; i<buttons.Length; i++){
			if (buttons[i].type == Button3DType.xray_scan){
				// The scan button is re-enabled only while the sensor sits on target and the phase
				// is still waitForPlayer.
				buttons[i].SetState(sensorAtPosition && phase == MinigamePhase.waitForPlayer ? Button3DState.normal : Button3DState.deactivated);
			}
			else {
				buttons[i].SetState(Button3DState.normal);
			}
		}
		lastButton = Button3DType.undef;
	}

	void SetPhase(MinigamePhase _phase) {
		phase = _phase;
		switch(_phase){
		case MinigamePhase.waitForPlacement:
			break;
		case MinigamePhase.waitForPlayer:
			ShowHelp(true);
			break;
		case MinigamePhase.waitForPicture:
			ShowHelp(false);
			break;
		case MinigamePhase.waitForRemoval:
			// If the height clip has already ended it is restarted at its end; speed -1 then plays
			// it backwards, raising the sensor while the photo clip plays.
			if (!aniHeight.isPlaying){
				aniHeight.Play();
				aniHeight[aniHeight.clip.name].normalizedTime = 1;
    		}                    

			if(Options.playSounds && audio != null) {
				audio.clip = soundDown;
				audio.volume = 1.0f;
				audio.loop = false;
				audio.Play();
			}

			aniHeight[aniHeight.clip.name].speed = -1;
			animation.Play(clip_show_picture.name);
			UIRewards.Add(FlyingObjectType.xp, rewardXP);
			break;
		case MinigamePhase.done:
			Room.selected.animal.LeaveMinigameState();
			
			Debug.Log("Minigame done!");
			break;
		}
	}

	protected void UpdateSensor() {
		Vector3 sp = projector.transform.position;
		sp.y = 0;
		targetPosition = target.position;
		targetPosition.y = 0;

		// The previous state lets the ready sound play only on the frame the sensor first reaches
		// the target, not every frame it stays there.
		bool wasAtPosition = sensorAtPosition;

		float dist = Vector3.Distance(sp, targetPosition);
		if (dist <= distTargetMax) {
			projector.material.color = colorGreen;
			sensorAtPosition = true;
        } else if (dist <= distYellowMax) {
			projector.material.color = colorYellow;
			sensorAtPosition = false;
        } else {
			projector.material.color = colorRed;
			sensorAtPosition = false;
		}

		// The help hint points at the scan button once on target and at the direction buttons
		// otherwise.
		useAlternateHelpObject = sensorAtPosition;
		SetHelpAnchor(sensorAtPosition ? helpAnchorReady : helpAnchorDirection);
		scanButton.SetState(sensorAtPosition ? Button3DState.normal : Button3DState.deactivated);

		if(Options.playSounds && sensorAtPosition && !wasAtPosition && soundReady) {
			audio.PlayOneShot(soundReady);
		}
    }
}
