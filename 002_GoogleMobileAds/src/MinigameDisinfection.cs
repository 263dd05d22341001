/*
 * Runs a disinfection game: the player drops an item on the animal, the camera moves to a docking
 * spot, and the player drags a tool over a set of spots until all are hit. Init picks the object
 * set that fits the animal and resets its spots. OnItem moves the camera, and the camera's
 * transition callback opens the player phase. Pointer and drag events feed CheckPosition, which
 * tracks progress, plays step sounds and moves to waitForRemoval once no spots are left. An
 * animator Remove event then grants XP, returns the camera and sets the phase to done.
 */
#pragma warning disable 649 // unset SerializeFields

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

//-------------------------------------------------------------------------------------------------
// MinigameDisinfection
//-------------------------------------------------------------------------------------------------

public class MinigameDisinfection: MinigameSimpleItemDrop
{
	/// <summary>
	/// Pitch rise per played step sound; the sounds play at 1.0, 1.2, 1.4 and so on.
	/// </summary>
	[SerializeField] protected float pitchPerStep = 0.2f;
	/// <summary>
	/// A step sound plays each time the hit count modulo this value is 1; with 2, it plays after
	/// the 1st, 3rd, 5th spot.
	/// </summary>
	[SerializeField] protected int pointsPerStep = 2;
	[SerializeField] protected AnimalObjectType dockingPositionType;
	[SerializeField] protected AnimalObjectPosition dockingPosition;
	[SerializeField] protected string locaHint2;
	[SerializeField] protected CompabilityObjects[] compabilityObjects;
	[SerializeField] protected AudioSource audioStep;
	[SerializeField] protected AudioClip stepSound;
	[SerializeField] protected Transform dockingPoint;
	[SerializeField] protected Animator toolAnimator;
	
	protected DisinfectionSet disinfectionSet;
	/// <summary>
	/// Counts the step sounds played so far, for the pitch rise.
	/// </summary>
	protected int lastStep;

	protected void Awake()
	{
		SceneInput.onPointerDown += OnPointerDown;
		SceneInput.onPointerUp += OnDragEnd;
		SceneInput.onDragBegin += OnDrag;
		SceneInput.onDrag += OnDrag;

		Debug.Log("Start MinigameDisinfection");
		
		base.Awake();
	}

	protected void OnDestroy()
	{
		SceneInput.onPointerDown -= OnPointerDown;
		SceneInput.onPointerUp -= OnDragEnd;
		SceneInput.onDragBegin -= OnDrag;
		SceneInput.onDrag -= OnDrag;
		// Also removed here in case the minigame is destroyed before the camera arrives;
		// OnCamAtTarget removes it itself otherwise.
		CamControl.onTransitionFinished -= OnCamAtTarget;
        
		base.OnDestroy();
	}
	
	//---------------------------------------------------------------------------------------------
	// initialization
	//---------------------------------------------------------------------------------------------
	
	public override void Init(TherapyID _therapy, bool _teleported )
	{
        // ActivateBest returns the index of the object set that fits this animal's type and
        // family, or a negative value when none fits.
        int best = CompabilityObjects.ActivateBest(Room.selected.animal.type, Room.selected.animal.family, compabilityObjects);
		if (best >= 0) {
			disinfectionSet = compabilityObjects[best].GetObject(0).GetComponent<DisinfectionSet>();
			if (disinfectionSet.plane == null)
				Debug.LogError("MinigameDisinfection.Init: no plane found in " + compabilityObjects[best].GetObject(0).name);
			if (disinfectionSet.points == null || disinfectionSet.points.Length < 1)
				Debug.LogError("MinigameDisinfection.Init: no points found in " + compabilityObjects[best].GetObject(0).name);
			// Clears the spots so each run starts with all of them still left.
			for (int i = 0; i < disinfectionSet.points.Length; i++)
				disinfectionSet.points[i].Reset();
		} else {
			Debug.LogError("MinigameDisinfection.Init: no dockingPoint found for " + Room.selected.animal.type + " " + Room.selected.animal.family);
		}
		CameraTarget target = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>( dockingPositionType, dockingPosition );
		// The docking point is parented to the animal's camera target and then hidden until the
		// player phase.
		Game.SetAsParentAndReset(dockingPoint, target.transform);

		helpAnchorStart = disinfectionSet.plane.transform;
		// Starting at helpDelay shows the help as soon as the player's phase runs.
		idleCounter = helpDelay;	// delay for help display
		SetDrag( false );
		lastStep = 0;

		SetPhase(MinigamePhase.waitForItem);

		//Set destroyable
		if(dockingPoint != null && dockingPoint.gameObject != null)
		{
            delayedDestructable = dockingPoint.gameObject;
        }
		base.Init(_therapy, _teleported);
	}
	
	//----------------------------------------------------------------------------------------------
	// items
	//----------------------------------------------------------------------------------------------

	protected override void OnItem(Item _item, Vector3 _mousePos)
	{
		// waitForCam falls through to SetPhase's default case, which hides the progress hint while
		// the camera moves.
		SetPhase(MinigamePhase.waitForCam);
		SetDrag( false );
		
		Room.selected.animal.animalObjects.EnableAllColliders(false);
		if (!string.IsNullOrEmpty(locaHint2))
			MinigameUI.SetHintText(locaHint2);
		CameraTarget target = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>( dockingPositionType, dockingPosition );
		CamControl.SetMode(CamMode.move, target, 0.5f);
		// The player phase starts only when the 0.5 s camera move reports that it has finished.
		CamControl.onTransitionFinished += OnCamAtTarget;
		Room.selected.OnItem(_item, _mousePos);
		UIRewards.Add( FlyingObjectType.xp, _item.xpBonus, _mousePos );
		Inventory.Cleanup();
		usedItem = _item.variation;
		startItemSound = true;
	}
	
	//----------------------------------------------------------------------------------------------
	// events
	//----------------------------------------------------------------------------------------------

    public void OnPointerDown( PointerEventData _data, IClickable _obj )
    {
		// A press during an active drag is ignored, so one drag counts as one stroke.
		if (dragActive)
			return;
		
		List<RaycastResult> hitObjects = new List<RaycastResult>();
		EventSystem.current.RaycastAll(_data, hitObjects);
		// Presses over UI are ignored, and only the player phase starts a drag.
		if(hitObjects == null || hitObjects.Count < 1 || (hitObjects.Count == 1 && hitObjects[0].gameObject == SceneInput.instanceGameObject))	// no UI overlay?
		{
			if (phase == MinigamePhase.waitForPlayer) {
				SetDrag( true );
				ShowHelp( false );
				idleCounter = 0f;
	     	   	CheckPosition( _data.position );
	     	}
		}
    }

    public void OnDrag( PointerEventData _data, IClickable _obj )
    {
		// Drag events count only once a press has started the drag.
		if (dragActive && phase == MinigamePhase.waitForPlayer) {
			SetDrag( true );
			ShowHelp( false );
			idleCounter = 0f;
     	   	CheckPosition( _data.position );
		}
    }

    public void OnDragEnd( PointerEventData _data, IClickable _obj )
    {
		SetDrag( false );
   	}

	//----------------------------------------------------------------------------------------------
	// functions
	//----------------------------------------------------------------------------------------------

	protected bool CheckPosition( Vector2 _pos )
	{
		// The tool's plane is on the animal layer: the tool follows the finger there, while the
		// minigame layer finds the spots.
		GameObject hit = SceneInput.Raycast( _pos, Game.layerMaskAnimal, ref hitInfo );
		// The tool is moved only when the finger is over this set's plane.
		if (hit == disinfectionSet.plane)
			toolAnimator.transform.position = hitInfo.point;
		hit = SceneInput.Raycast( _pos, MinigameManager.layerMask, ref hitInfo );
		if (hit == null)
			return false;
		Collider coll = hit.GetComponent<Collider>();
		for (int i = 0; i < disinfectionSet.points.Length; i++) {
			// Stops at the first spot that accepts the collider, so one call scores at most one
			// spot.
			if (disinfectionSet.points[i].Check(coll)) {
				int left = SpotsLeft();
				SetHintText(disinfectionSet.points.Length, left);
				// When the last spot is hit, the finish animation plays and the game waits for the
				// animator's Remove event.
				if (left == 0) {
					SetDrag(false);
					toolAnimator.SetBool("finish", true);
					SetPhase(MinigamePhase.waitForRemoval);
				}
				// spots is the hit count; for example 10 spots with 7 left gives 3.
				int spots = disinfectionSet.points.Length - left;
				if (audioStep != null && stepSound != null && spots%pointsPerStep == 1 && Options.playSounds)
				{
					audioStep.clip = stepSound;
					audioStep.loop = false;
					// The post-increment uses the old count, so the first sound plays at pitch 1.
					audioStep.pitch = 1f + (lastStep++ * pitchPerStep);
					audioStep.Play();
				}
				return true;
			}
		}
		return false;
	}
	
	protected void SetDrag( bool _drag )
	{
		// Starting a drag clears the idle timer, so the help stays hidden.
		if (_drag)
			idleCounter = 0f;
		dragActive = _drag;
		toolAnimator.SetBool("dab", dragActive);
	}

	public void OnCamAtTarget()
	{
		CamControl.onTransitionFinished -= OnCamAtTarget;		
		SetPhase(MinigamePhase.waitForPlayer);
	}

	private void SetPhase( MinigamePhase _phase )
	{
		phase = _phase;
		switch (phase) {
		case MinigamePhase.waitForItem:
			dockingPoint.gameObject.SetActive(false);
			break;
			
		case MinigamePhase.waitForPlayer:
			ShowHelp(true);
			dockingPoint.gameObject.SetActive(true);
			// The hint starts at 0/N, because every spot is still left.
			SetHintText(disinfectionSet.points.Length, disinfectionSet.points.Length);
			break;
			
		case MinigamePhase.waitForRemoval:
			MinigameUI.HideHint();
			break;
			
		default:
			MinigameUI.HideHintProgress();
			break;
		}
	}
	
	private void SetHintText(int _points, int _left)
	{
		// Example: 10 spots with 3 left shows a bar at 0.7 and the text "7/10".
		MinigameUI.ShowHintProgress( (float)(_points - _left) / (float)_points, (_points - _left).ToString() + "/" + _points.ToString() );
	}

	protected int SpotsLeft()
	{
		int left = 0;
		for (int i = 0; i < disinfectionSet.points.Length; i++)
			if (!disinfectionSet.points[i].hit)
				left++;
		return left;
	}

	public override void OnEvent( MinigameAnimatorEventType _event )
	{
		// The reward is granted only once, because the phase then moves to done and later Remove
		// events are ignored.
		if (_event == MinigameAnimatorEventType.Remove && phase == MinigamePhase.waitForRemoval) {
			// The XP flies from the plane's screen position.
			Vector2 pos = Camera.main.WorldToScreenPoint(disinfectionSet.plane.transform.position);
			UIRewards.Add( FlyingObjectType.xp, rewardXP, pos );
			OnFinish();
			CamControl.SetMode (CamMode.move, new MovePosition(Room.selected.GetCamTarget()), 0.5f);
			for (int i = 0; i < disinfectionSet.points.Length; i++)
                disinfectionSet.points[i].Remove();
			phase = MinigamePhase.done;
		}
	}
}
//-------------------------------------------------------------------------------------------------
// end of file
//-------------------------------------------------------------------------------------------------
