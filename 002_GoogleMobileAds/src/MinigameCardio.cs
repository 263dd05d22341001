/*
 * Runs a treadmill cardio test: the player starts the treadmill, raises its speed step by step,
 * and stops it once the last allowed level is reached. Init works out a table of pulse targets per
 * level from the animal's pulse data, and Update eases the shown pulse toward the current level's
 * target over timeForLevel seconds. Update also draws a scrolling two-part monitor trace and plays
 * a heartbeat beep at the current rate. Pointer presses select a 3D button, and the release over
 * that same button runs its action. Stopping moves the phase to waitForRemoval, and once the
 * success particles finish the phase becomes done.
 */
#pragma warning disable 649 // unset SerializeFields

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//-------------------------------------------------------------------------------------------------
// MinigameCardio
//-------------------------------------------------------------------------------------------------

public class MinigameCardio: IMinigame
{
	/// <summary>
	/// Seconds each pulse ramp takes: currentProgress rises by deltaTime/timeForLevel, so the
	/// default of 5 gives a five-second ramp.
	/// </summary>
	[SerializeField] protected float timeForLevel = 5f;
	[SerializeField] protected float speedPerLevel = 0.1f;
	/// <summary>
	/// Width of the random factor applied to the pulse range, centred on 1; 0.05 gives a factor in
	/// [0.975, 1.025].
	/// </summary>
	[SerializeField] protected float pulseVariationRange = 0.05f;
	[SerializeField] protected float monitorRefreshRate = 1f;
	[SerializeField] protected float maxMonitorTiling = 3f;
	[SerializeField] protected AnimalObjectType dockingPositionType;
	[SerializeField] protected GameObject[] levelBars;
	[SerializeField] protected AudioClip[] soundsTreadmill;
	[SerializeField] protected AudioClip soundPeep;
	[SerializeField] protected AudioSource audioPeep;
	[SerializeField] protected AudioSource audioMachine;
	[SerializeField] protected Transform helpAnchorSpeed;
	[SerializeField] protected Transform helpAnchorStop;
	[SerializeField] protected AudioClip soundSuccess;
	[SerializeField] protected Symptom symptomToHide;
	[SerializeField] protected Button3D btnStart;
	[SerializeField] protected Button3D btnStop;
	[SerializeField] protected Button3D btnSpeed;
	[SerializeField] protected GameObject[] imgMonitor;
	[SerializeField] protected Text txtPulse;
	[SerializeField] protected ParticleSystem particlesSuccess;
	[SerializeField] protected Transform dockingPoint;
	
	private CameraTarget dockingTarget;
	/// <summary>
	/// Target pulse per level; index 0 is the resting pulse shown before the start.
	/// </summary>
	private float[] levelPulse;
	/// <summary>
	/// Levels from which the monitor turns yellow and red; when they equal numLevel the colour
	/// stays green.
	/// </summary>
	private int levelYellow;
	private int levelRed;
	private int numLevel;
	private int currentLevel;
	/// <summary>
	/// Ramp progress from 0 to 1; it stays at 1 while no ramp is running.
	/// </summary>
	private float currentProgress;
	private float currentPulse;
	/// <summary>
	/// Button caught on pointer down; undef means no press is pending.
	/// </summary>
	private Button3DType lastButton;
	/// <summary>
	/// Fill of the new monitor half, from 0 to 1, advancing by monitorRefreshRate per second.
	/// </summary>
	private float currentMonitorProgress;
	private Vector3[] posMonitor = new Vector3[2];
	private Vector3[] sizeMonitor = new Vector3[2];
	private Material[] matMonitor = new Material[2];
	private float[] randMonitor = new float[2];
	private float[] curMonitorTiling = new float[2];
	protected Animation aniTreadmill;
	private float pulseMin;
	private float pulseMax;
	private float peepCounter;
		
	protected void Awake()
	{
		// Both handlers are removed in OnDestroy, so the static events keep no reference to a
		// destroyed minigame.
		SceneInput.onPointerDown += OnPointerDown;
		SceneInput.onPointerUp += OnPointerUp;

		Debug.Log("Start MinigameCardio");
		
		base.Awake();
	}

	protected void OnDestroy()
	{
		SceneInput.onPointerDown -= OnPointerDown;
		SceneInput.onPointerUp -= OnPointerUp;

		// hide cardio sensor
		Room.selected.animal.SetExtensionActive(Symptom.cardio_sensor, false);
		// restore normal animal speed
		Room.selected.animal.SetSpeed(1f, 1f);
		// restore normal treadmill speed
		aniTreadmill[aniTreadmill.clip.name].speed = 1f;
		// Puts the animal, the sensor and the treadmill back in their resting state whichever
		// phase the game ends in.
		aniTreadmill.Stop();		
        
		base.OnDestroy();
	}
	
	//---------------------------------------------------------------------------------------------
	// initialization
	//---------------------------------------------------------------------------------------------
	
	public override void Init(TherapyID _therapy, bool _teleported )
	{
		// get pulse parameters
		numLevel = levelBars.Length + 1;
		// numLevel counts one more level than there are bars, because level 0 (resting) has no
		// bar.
		levelPulse = new float[numLevel];
		currentLevel = 0;
		currentProgress = 1f;
        PulseInfo pi = AnimalFactory.GetPulseInfo( Room.selected.animal.type );
		// Example: with range 0.05 and a random value of 0.05, the factor is 0.975 + 0.05 = 1.025,
		// which scales both pulseMin and pulseMax.
		float pulseVariation = (1f-0.5f*pulseVariationRange) + Random.Range(0f, pulseVariationRange);
		pulseMin = pi.low * pulseVariation;
		pulseMax = pi.high * pulseVariation;
		// secret level:
		if (Room.selected.animal.curSymptoms.Contains(Symptom.cardiogram_bad)) {
			// With the bad cardiogram, levels 0 to 4 rise toward the heart-failure pulse instead
			// of pulseMax, so levelPulse needs at least five entries and levelBars at least four.
			levelYellow = 3;
			levelRed = 4;
			// The span is split into levelRed+1 = 5 steps, so level 4 sits one step below the
			// heart-failure pulse.
			float pulseStep = (pi.heartFailure*pulseVariation - pulseMin)/(levelRed+1);
			for (int i = 0; i <= levelRed; i++)
				levelPulse[i] = pulseMin + i*pulseStep;
		}
		else {
			// Normal case: yellow and red can never be reached, because currentLevel stops at
			// numLevel-1. Example: low 60, high 110, five levels gives a step of 10 and targets
			// 60, 70, 80, 90, 100.
			levelYellow = numLevel;
			levelRed = numLevel;
			float pulseStep = (pulseMax - pulseMin)/numLevel;
			for (int i = 0; i < numLevel; i++)
				levelPulse[i] = pulseMin + i*pulseStep;
		}
		currentPulse = levelPulse[0];
		
		// disable level bars
		for (int i = 0; i < levelBars.Length; i++)
			levelBars[i].SetActive(false);
		
		// locate camera target
		dockingTarget = Room.selected.GetCamTarget();
		Game.SetAsParentAndReset(dockingPoint, dockingTarget.transform);

		// locate treadmill
		aniTreadmill = Room.selected.GetSpecialObjectComponent<Animation>(SpecialObjectType.cardioTreadmill);
		
		// prepare monitor
		for (int m = 0; m < 2; m++) {
			// The starting transforms are kept because Update rescales and shifts both halves
			// relative to them every frame.
			posMonitor[m] = imgMonitor[m].transform.localPosition;
			sizeMonitor[m] = imgMonitor[m].transform.localScale;
			matMonitor[m] = imgMonitor[m].GetComponent<Renderer>().material;
			curMonitorTiling[m] = 1f;
		}
		SetColor(Color.green);
		// The old half stays hidden until the first half has filled the monitor.
		imgMonitor[1].SetActive(false);		
		
		// prepare pulse text
		txtPulse.text = Mathf.RoundToInt(currentPulse).ToString();

		// prepare buttons
		btnStart.SetState( Button3DState.normal );
		// Only Start can be pressed at first; Speed and Stop are enabled by Update as each ramp
		// finishes.
		btnStop.SetState( Button3DState.deactivated );
		btnSpeed.SetState( Button3DState.deactivated );
		
		// Starting at helpDelay makes the help appear at once instead of after an idle wait.
		idleCounter = helpDelay;	// delay for help display

		Room.selected.animal.animalObjects.EnableAllColliders(false);
		CamControl.SetMode(CamMode.move, dockingTarget);
		Inventory.Cleanup();
		Room.selected.animal.SetExtensionActive(symptomToHide, false);
		Room.selected.animal.SetExtensionActive(Symptom.cardio_sensor, true);

		SetPhase(MinigamePhase.waitForPlayer);

		//Set destroyable
		if(dockingPoint!=null && dockingPoint.gameObject != null)
		{
            delayedDestructable = dockingPoint.gameObject;
        }
		// The base Init runs last, after every local field is ready.
		base.Init(_therapy, _teleported);
	}

	//----------------------------------------------------------------------------------------------
	// update
	//----------------------------------------------------------------------------------------------
	
	protected void Update()
	{
		if (phase == MinigamePhase.waitForPlayer) {
			// next level visualization
			if (btnStop.state != Button3DState.normal && currentProgress < 1f) {
				currentProgress += Time.deltaTime/timeForLevel;
				if (currentProgress >= 1f) {
					// Speed is offered while another level is allowed; at the red level or the
					// last level, Stop is offered instead.
					if (currentLevel < levelRed && currentLevel < numLevel-1) {
						btnSpeed.SetState( Button3DState.normal );
						SetHelpAnchors( helpAnchorSpeed, helpAnchorSpeed );
					} else {
						btnStop.SetState( Button3DState.normal );
						SetHelpAnchors( helpAnchorStop, helpAnchorStop );
					}
					// Snaps to the exact target so the text is not left short of it by the final
					// smooth step.
					currentPulse = levelPulse[currentLevel];
					currentProgress = 1f;
					if (currentLevel >= levelRed)
						SetColor(Color.red);
					else if (currentLevel >= levelYellow)
						SetColor(Color.yellow);
				} else {
					idleCounter = 0f;
					// currentLevel is at least 1 here, because Start sets it to 1 while clearing
					// progress. The ramp eases from the previous target to the current one, and
					// clearing idleCounter keeps the help hidden while it runs.
					currentPulse = Mathf.SmoothStep(levelPulse[currentLevel-1], levelPulse[currentLevel], currentProgress);
				}
				txtPulse.text = Mathf.RoundToInt(currentPulse).ToString();
			}

			// monitor visualization
			currentMonitorProgress += Time.deltaTime*monitorRefreshRate;
			// When the new half is full it becomes the old one, taking over its texture offset and
			// tiling, and a fresh new half starts at zero width.
			if (currentMonitorProgress >= 1f) {	// half now full
				imgMonitor[1].SetActive(true);
				randMonitor[1] = randMonitor[0];
				curMonitorTiling[1] = curMonitorTiling[0];
				// Higher pulse means denser peaks: pulse halfway between min and max with a max
				// tiling of 3 gives a tiling of 2. Lerp clamps t, so a pulse above pulseMax in the
				// bad case still tiles at most 3.
				curMonitorTiling[0] = Mathf.Lerp(1f, maxMonitorTiling, (currentPulse-pulseMin)/(pulseMax-pulseMin));
				currentMonitorProgress = 0f;
				// The offset steps by 0.1 each refresh and wraps back to 0.1 once it gets near 1,
				// so each sweep shows a shifted part of the texture.
				if (randMonitor[0] >= 0.99f) {
					randMonitor[0] = 0.1f;
				} else {
					randMonitor[0] += 0.1f;
				}
				matMonitor[0].mainTextureOffset = new Vector2(randMonitor[0], 0f);
			}

			// new: first new and then old half
			imgMonitor[0].transform.localScale = new Vector3(currentMonitorProgress*sizeMonitor[0].x, sizeMonitor[0].y, sizeMonitor[0].y);
			// The new half grows from zero width while its z shifts by half the missing width,
			// keeping one edge fixed as it fills.
			imgMonitor[0].transform.localPosition = new Vector3(posMonitor[0].x, posMonitor[0].y, -0.5f*(1f-currentMonitorProgress)*sizeMonitor[0].x + posMonitor[0].z);
			matMonitor[0].mainTextureScale = new Vector2(curMonitorTiling[0]*currentMonitorProgress, 1);
			// old
			imgMonitor[1].transform.localScale = new Vector3((1f-currentMonitorProgress)*sizeMonitor[1].x, sizeMonitor[1].y, sizeMonitor[1].y);
			// The old half shrinks from the opposite side as the new one grows, so together they
			// always span the full monitor width.
			imgMonitor[1].transform.localPosition = new Vector3(posMonitor[1].x, posMonitor[1].y, 0.5f*currentMonitorProgress*sizeMonitor[1].x + posMonitor[1].z);
			matMonitor[1].mainTextureScale = new Vector2(curMonitorTiling[1]*(1f-currentMonitorProgress), 1);
			// Shifting the old half's texture offset by the part already covered keeps its trace
			// lined up with where it was drawn.
			matMonitor[1].mainTextureOffset = new Vector2(randMonitor[1] + curMonitorTiling[1]*currentMonitorProgress, 0f);
			
			// heartbeat:
			if(currentLevel > 0 && Options.playSounds)
			{
                // Seconds per beat; for example a pulse of 90 gives 60/90 ≈ 0.67 s. Subtracting
                // the interval, rather than zeroing the counter, keeps leftover time so the beat
                // doesn't drift.
                float rate = 60f / currentPulse;
				peepCounter += Time.deltaTime;
				if (peepCounter > rate) {
					peepCounter -= rate;
					audioPeep.PlayOneShot(soundPeep);
				}
				// After the non-looping start clip (index 0) ends, the looping running clip (index
				// 1) takes over.
				if (!audioMachine.isPlaying)
				{
					audioMachine.clip = soundsTreadmill[1];
					audioMachine.loop = true;
					audioMachine.Play();
				}
			}
		} else if (phase == MinigamePhase.waitForRemoval) {
			// With no particle system, or once it has died out, the game ends right away.
			if (particlesSuccess == null || !particlesSuccess.IsAlive(true))
				SetPhase( MinigamePhase.done );
		}
		
		base.Update();
	}
	
	//----------------------------------------------------------------------------------------------
	// events
	//----------------------------------------------------------------------------------------------
	
    public void OnPointerDown( PointerEventData _data, IClickable _obj )
    {
		// Only the first touch is tracked, and only while the player is acting.
		if (lastButton != Button3DType.undef || phase != MinigamePhase.waitForPlayer)
			return;
		
		List<RaycastResult> hitObjects = new List<RaycastResult>();
		EventSystem.current.RaycastAll(_data, hitObjects);
		// Proceeds only if the raycast hits nothing or only the scene input's own object, so taps
		// on UI above the scene are ignored.
		if(hitObjects == null || hitObjects.Count < 1 || (hitObjects.Count == 1 && hitObjects[0].gameObject == SceneInput.instanceGameObject))	// no UI overlay?
		{
	        lastButton = GetButtonUnderFinger( _data.position, true );
	        dragActive = ( lastButton != Button3DType.undef );
			ShowHelp(false);
		}
    }

    public void OnPointerUp( PointerEventData _data, IClickable _obj )
    {
		// An action runs only if the release happens over the same button that was pressed.
		if (lastButton == GetButtonUnderFinger( _data.position ))
		{
	        switch( lastButton )
	        {
	        case Button3DType.cardio_start:
				// Level 1 with progress 0 starts the first ramp from the resting pulse in Update.
				currentLevel = 1;
				currentProgress = 0f;
				btnStart.SetState(Button3DState.deactivated);
				Room.selected.animal.SetSpeed( 1f, 1f );
				aniTreadmill[aniTreadmill.clip.name].speed = AnimalFactory.GetTreatmillSpeed(Room.selected.animal.type);
				aniTreadmill.Play();
	            if(Options.playSounds)
	            {
		            audioMachine.pitch = 1f;
					audioMachine.clip = soundsTreadmill[0];
					audioMachine.loop = false;
					audioMachine.Play();
				}
				break;

	        case Button3DType.cardio_speed:
				currentLevel++;
				currentProgress = 0f;
				btnSpeed.SetState(Button3DState.deactivated);
				// Example: level 2 with speedPerLevel 0.1 runs the animal and the treadmill at 1.2
				// times their base speed.
				Room.selected.animal.SetSpeed( 1f, 1f + currentLevel*speedPerLevel );
				aniTreadmill[aniTreadmill.clip.name].speed = (1f + currentLevel*speedPerLevel) * AnimalFactory.GetTreatmillSpeed(Room.selected.animal.type);
	            // Level 2 gives pitch 1.1, level 3 gives 1.2.
	            if(Options.playSounds) audioMachine.pitch = 1f + (currentLevel-1)*0.1f;
				break;

	        case Button3DType.cardio_stop:
				Room.selected.animal.SetSpeed(0f, 1f);
				// Grants the XP and starts the success effects; Update ends the game once the
				// particles die out.
				SetPhase(MinigamePhase.waitForRemoval);
				btnStop.SetState(Button3DState.deactivated);
				aniTreadmill[aniTreadmill.clip.name].speed = 1f;
				aniTreadmill.Stop();		
	            if(Options.playSounds)
	            {
					audioMachine.clip = soundsTreadmill[soundsTreadmill.Length-1];
					audioMachine.loop = false;
					audioMachine.Play();
				}
				break;
			}
            // Shows one bar per level reached; level 0 shows none.
            for (int i = 0; i < levelBars.Length; i++)
				levelBars[i].SetActive( i < currentLevel );
			lastButton = Button3DType.undef;
        }
        else if (lastButton != Button3DType.undef)
        {
			// Released off the button: the press is dropped and the button can be pressed again.
			foreach (Button3D button in new Button3D[] { btnStart, btnSpeed, btnStop })
				if (button.type == lastButton)
					button.SetState(Button3DState.normal);
			lastButton = Button3DType.undef;
        }
        dragActive = false;

		idleCounter = 0f;
	}
    
	//----------------------------------------------------------------------------------------------
	// functions
	//----------------------------------------------------------------------------------------------

	private void SetPhase( MinigamePhase _phase )
	{
		phase = _phase;
		switch (phase) {
			case MinigamePhase.waitForPlayer:
				ShowHelp(true);
				break;
				
			case MinigamePhase.waitForRemoval:
				// Reward, particles and success sound are set off once, on entry to this phase.
				UIRewards.Add( FlyingObjectType.xp, rewardXP );
				if (particlesSuccess != null)
					particlesSuccess.Play();
				if(Options.playSounds && audioPeep != null && soundSuccess != null)
				    audioPeep.PlayOneShot(soundSuccess);
				break;
				
			case MinigamePhase.done:
				Debug.Log("Minigame done!");
				Room.selected.animal.LeaveMinigameState(false);
				break;
		}
	}

	/// <summary>
	/// The colour is applied to both monitor halves and the text so they always match.
	/// </summary>
	private void SetColor( Color _col )
	{
		matMonitor[0].color = _col;
		matMonitor[1].color = _col;
		txtPulse.color = _col;
	}
}
//-------------------------------------------------------------------------------------------------
// end of file
//-------------------------------------------------------------------------------------------------
