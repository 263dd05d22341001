using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Weighing minigame: the player drags a slider until its value is within targetRange of a random
/// body weight, then the scale tilt eases to the middle and the phase advances.
/// </summary>
public class MinigameWeigh : IMinigame {

	[SerializeField] protected float rotationFactor = 150;
	
	[SerializeField] protected Symptom symptomToHide;

	/// <summary>
	/// Weights are normalized to 0..1: below underWeightMax counts as underweight, above
	/// overweightMin as overweight, and the range between is the green area.
	/// </summary>
	[SerializeField] protected float underWeightMax = 0.4f;
	[SerializeField] protected float overweightMin = 0.6f;
	/// <summary>
	/// Half-width of the accepted band, e.g. target 0.45 with range 0.05 accepts slider values from
	/// 0.40 to 0.50.
	/// </summary>
	[SerializeField] protected float targetRange = 0.05f;

	/// <summary>
	/// Tilt speed grows linearly with the remaining distance up to diffSpeedMax and is capped at
	/// rotationSpeedMax beyond it.
	/// </summary>
	[SerializeField] protected float rotationSpeedMax = 1.0f;
	[SerializeField] protected float diffSpeedMax = 0.1f;

	[SerializeField] protected GameObject objPlane;

	[SerializeField] protected Animation animationScale;

	[SerializeField] protected AudioClip dragSound;

	[SerializeField] protected GameObject[] lightGreen;
	[SerializeField] protected GameObject[] lightRed;

	[SerializeField] protected Animation animationSlider;

	[SerializeField] protected Animation animationSlider02;
	/// <summary>
	/// Normalized units per second for the second display slider while it catches up with the
	/// slider value.
	/// </summary>
	[SerializeField] protected float speedSlider02 = 0.8f;

	[SerializeField] protected Transform dockingPoint;

	float targetValue;
	float currentValue;
	float posSlider02;

	protected void Awake(){
		// Pointer down, drag begin and drag all route to OnDrag so a simple tap also moves the
		// slider.
		SceneInput.onPointerDown += OnDrag;
		SceneInput.onPointerUp += OnDragEnd;
		SceneInput.onDragBegin += OnDrag;
		SceneInput.onDrag += OnDrag;          
		Debug.Log("Start MinigameWeigh");
		// The base Awake runs after the handlers are registered.
		base.Awake();
	}

	/// <summary>
	/// Removes exactly the handlers added in Awake, so static events keep no reference to a
	/// destroyed minigame.
	/// </summary>
	protected void OnDestroy(){
		SceneInput.onPointerDown -= OnDrag;
		SceneInput.onPointerUp -= OnDragEnd;
		SceneInput.onDragBegin -= OnDrag;
		SceneInput.onDrag -= OnDrag;
		base.OnDestroy();
	}

	Vector3 hitRel;

	float rotation;

	/// <summary>
	/// Direction of the previous drag step as -1, 0 or 1, so the drag sound plays only when the
	/// direction changes.
	/// </summary>
	int lastDragDirection;
	float dragIdle;
	
	// Use this for initialization
	public override void Init (TherapyID _therapy, bool _teleported) {

		// set the body weight = overweight
		if (Room.selected.animal.curSymptoms.Contains(Symptom.overweight)) {
			// A random target inside the band that matches the animal's symptom, so the displayed
			// result agrees with the diagnosis.
			targetValue = Random.Range(overweightMin, 1.0f);
		}
		// set the body weight = underweight
		else if (Room.selected.animal.curSymptoms.Contains(Symptom.underweight)) {
			targetValue = Random.Range(0.0f, underWeightMax);
		}
		// set the body weight = green area
		else {
			targetValue = Random.Range(underWeightMax, overweightMin);
		}

		// the visible value in the lcd = the bodyweight minus an amount which will be
		// interpreted by the player itself
		// for underweight, the value is on max value on the lcd display
		// for overweight, the value is on min value on the lcd display
		currentValue = targetValue > 0.5f ? 0.0f : 1.0f;

		// set the balance on 0 or 1 dependent on over- or underweightness
		rotation = targetValue > 0.5f ? 0.0f : 1.0f;

		// prepare and set values of the weight slider on the lcd display
		animationSlider[animationSlider.clip.name].speed = 0;
		// Speed 0 with Play, then normalizedTime and Sample, shows a chosen frame without the clip
		// advancing, so the animation acts as a gauge.
		animationSlider.Play();
		animationSlider[animationSlider.clip.name].normalizedTime = targetValue > 0.5f ? 0.0f : 1.0f;
		animationSlider.Sample();

		// prepare and set values of the leaned weight slider on the lcd display
		posSlider02 = 0.0f;
		animationSlider02[animationSlider02.clip.name].speed = 0;
		animationSlider02.Play();
		animationSlider02[animationSlider02.clip.name].normalizedTime = targetValue > 0.5f ? 0.0f : 1.0f;
		animationSlider02.Sample();

		// prepare the over- or underweight animation of the scale
		animationScale[animationScale.clip.name].speed = 0;
		// The scale animation is driven frame by frame from rotation in Update.
		animationScale.Play();
		animationScale[animationScale.clip.name].normalizedTime = 0.0f;
		animationScale.Sample();

		// switch all over- or underweight leds off
		SetLights(false);

		CameraTarget target = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.weighPosition, AnimalObjectPosition.animal);
		// Resets the docking point under the animal's weigh position so the camera and the scale
		// share the same anchor.
		Game.SetAsParentAndReset(dockingPoint, target.transform);

		CamControl.SetMode(CamMode.far, target);

		SetPhase(MinigamePhase.waitForPlayer);

		// A nonzero start value; every phase branch below resets it to 0.
		idleCounter = helpDelay;
		// Runs while the phase is still the one set above, so dragActive is cleared and no stale
		// drag carries over from a previous run.
		SetDrag(false);



		// Handed to the base class for later destruction together with the minigame.
		if (dockingPoint != null && dockingPoint.gameObject != null) {
			delayedDestructable = dockingPoint.gameObject;
		}
		base.Init (_therapy, _teleported);
	}

	// Update is called once per frame
	protected void Update () {

		// waiting state
		if (phase == MinigamePhase.waitForPlayer) {

			// underweight
			if (currentValue < targetValue - targetRange) {
				// Resets idleCounter only while the tilt is not yet at its end stop.
				if (rotation > 0.01f){
					idleCounter = 0;
				}
				// Speed uses the distance to the end stop the tilt moves toward: 0 here, 1 when
				// overweight.
				rotation = Mathf.Clamp01(rotation - Time.deltaTime * GetRotationSpeed(rotation));
				SetLights(false);
			} 

			// overweight
			else if (currentValue > targetValue + targetRange) {
				if (rotation < 0.99f){
					idleCounter = 0;
				}
				rotation = Mathf.Clamp01(rotation + Time.deltaTime * GetRotationSpeed(1.0f - rotation));
				SetLights(false);
			} 
			
			// balance from underweight to 0.5f
			// while pushing on the level slider with the hand
			else if (rotation < 0.49f) {
				idleCounter = 0;
				// Clamping between rotation and 0.5 keeps the tilt from passing the middle in one
				// frame.
				rotation = Mathf.Clamp(rotation + Time.deltaTime * GetRotationSpeed(0.5f - rotation), rotation, 0.5f);
				SetLights(false);
			} 

			// balance from overweight to 0.5f
			// while pushing on the level slider with the hand
			else if (rotation > 0.51f) {
				idleCounter = 0;
				// Here 0.5 - rotation is negative, but GetRotationSpeed takes the absolute value,
				// so the tilt still moves down toward 0.5.
				rotation = Mathf.Clamp(rotation - Time.deltaTime * GetRotationSpeed(0.5f - rotation), 0.5f, rotation);
				SetLights(false);
			} 
			
			// balance in the middle = green area
			else {
				idleCounter = 0;
				SetLights(true);
				// Finishes only after the finger is lifted, so the player can keep adjusting while
				// holding the slider.
				if (!dragActive){
					SetPhase(MinigamePhase.waitForRemoval);
				}
			}

			animationScale[animationScale.clip.name].normalizedTime = rotation;

		} 

		// the slider on the lcd display moves while the balance moves to the middle
		// and if the weight reached the middle then the visible weight will be slow
		// increased or decreased to the actual weight of the animal
		else if (phase == MinigamePhase.waitForRemoval) {
			// Slider02 follows currentValue at speedSlider02; the phase ends once it is within
			// 0.01 of that value.
			if (posSlider02 < currentValue - 0.01f){
				posSlider02 = Mathf.Clamp(posSlider02 + Time.deltaTime * speedSlider02, posSlider02, currentValue);
				animationSlider02[animationSlider02.clip.name].normalizedTime = posSlider02;
			} else if (posSlider02 > currentValue + 0.01f){
				posSlider02 = Mathf.Clamp(posSlider02 - Time.deltaTime * speedSlider02, currentValue, posSlider02);
				animationSlider02[animationSlider02.clip.name].normalizedTime = posSlider02;
			} else {
				SetPhase(MinigamePhase.done);
			}
		}

		// After more than one second without a drag step, the direction is forgotten and the next
		// move plays the sound again.
		dragIdle += Time.deltaTime;
		if (dragIdle > 1.0f) {
			lastDragDirection = 0;
		}

		base.Update();

	}


	public void OnDrag(PointerEventData _data, IClickable _obj) {
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(_data, results);
		// Scene raycasting runs only when no UI element other than the scene input catcher is
		// under the pointer.
		if (results == null || results.Count < 1 || (results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject)){
			GameObject hitTest = SceneInput.Raycast(_data.position, LayerMask.GetMask("Minigame"), ref hitInfo);
			// Dragging starts only on the slider plane and only while waiting for the player.
			if (hitTest != null && phase == MinigamePhase.waitForPlayer && hitTest == objPlane) {
				SetDrag(true);
				ShowHelp(false);
			}
		}		
	}


	public void OnDragEnd(PointerEventData _data, IClickable _obj) {
		SetDrag(false);
	}

	/// <summary>
	/// Ignored outside waitForPlayer, so input after the result is locked cannot move the slider.
	/// </summary>
	protected void SetDrag(bool _drag) {
		if (phase != MinigamePhase.waitForPlayer) {
			return;
		}

		if (_drag){
			idleCounter = 0;
			dragIdle = 0;
			// hitInfo comes from the raycast in OnDrag; the plane's local x from -0.5 to 0.5 maps
			// to a slider value of 0 to 1.
			hitRel = objPlane.transform.InverseTransformPoint(hitInfo.point);
			float pos = Mathf.Clamp01(0.5f + hitRel.x);
			int dragDirection = 0;
			if (pos > currentValue){
				dragDirection = 1;
			} else if (pos < currentValue){
				dragDirection = -1;
			}
			if (lastDragDirection != dragDirection){
				MinigameManager.PlaySound(dragSound);
				lastDragDirection = dragDirection;
			}
			currentValue = pos;
			animationSlider[animationSlider.clip.name].normalizedTime = currentValue;
		} 

		dragActive = _drag;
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
			// The XP reward is added here, once per run, when the balance is reached.
			UIRewards.Add(FlyingObjectType.xp, rewardXP);
			break;
		case MinigamePhase.done:
			Room.selected.animal.LeaveMinigameState();
			
			Debug.Log("Minigame done!");
			break;
		}
	}

	/// <summary>
	/// Each LED has two objects: index 0 is lit on one state and index 1 on the other, so exactly
	/// one of each pair shows.
	/// </summary>
	void SetLights(bool _ok){
		lightGreen[0].SetActive(_ok);
		lightGreen[1].SetActive(!_ok);
		lightRed[0].SetActive(!_ok);
		lightRed[1].SetActive(_ok);
	}

	float GetRotationSpeed(float _diff) {

		// For example, a diff of 0.05 with diffSpeedMax 0.1 and rotationSpeedMax 1 gives 0.5 per
		// second.
		return Mathf.Clamp (Mathf.Abs(_diff) / diffSpeedMax * rotationSpeedMax, 0.0f, rotationSpeedMax);
	}
}
