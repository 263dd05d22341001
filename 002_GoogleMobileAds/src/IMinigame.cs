using UnityEngine;
using UnityEngine.UI;

public class IMinigame : MonoBehaviour
{
	public const float helpDelay = 3f; // delay in seconds before further help for player after starting minigame 

	[SerializeField] protected TherapyID __therapy;                     // type of therapy represented by this minigame
	[SerializeField] protected MinigameScreenID screenID;               // type of UI screen for this minigame
	[SerializeField] protected bool __startNextTherapy = true;          // start a new therapy after this one is completed
	[SerializeField] protected int animatorMinigameState;               // id of animation
	[SerializeField] protected string locaHint;                         // id of hint that is shown 
	[SerializeField] protected AnimalTargetType __animalTarget = AnimalTargetType.std;      // place animal is moved to for minigame (or undef for staying where it is)
	[SerializeField] protected Transform helpAnchorStart;
	[SerializeField] protected Transform helpAnchorTarget;
	[SerializeField] protected HidableObjectType objectsToHideInRoom;   // kind of objects to hide in room
	[SerializeField] protected int rewardXP;							// amount of xp for completion of minigame 
	[SerializeField] protected float waitAfterFinish;                   // seconds to wait after finishing minigame before transition back to regular play
	

	// further members
	protected MinigamePhase phase;
	protected bool dragActive;
	protected float idleCounter;
	protected RaycastHit hitInfo;
	protected GameObject delayedDestructable;
	protected bool useAlternateHelpObject;

	// interface
	public TherapyID therapy { get { return __therapy; } }                      // type of therapy for reward (= minigame)
	public bool startNextTherapy { get { return __startNextTherapy; } }         // should system start a new theragy after this one (= minigame)
	public AnimalTargetType animalTarget { get { return __animalTarget; } }     // alternate target position for animal in room
	public Room hiddenObjectsRoom { get; protected set; }						// room where objects have been hidden
	public HidableObjectType hiddenObjectsType { get { return objectsToHideInRoom; } } // type of hidden objects
	protected IMinigameScreen screen { get { return MinigameUI.screens[(int)screenID]; } }   // UI page for minigame
	
	// Unity
	protected void Awake() 
	{
		useAlternateHelpObject = false;
	}

	protected void Start() 
	{ 
	}
	
	protected void OnDestroy() 
	{ 
	}

	protected void Update()
	{
		if (phase == MinigamePhase.waitForPlayer) {
			// Idle time accumulates only while the player is not dragging; help shows once when it
			// reaches helpDelay and the counter stops growing.
			if (!dragActive && idleCounter <= helpDelay) {
				idleCounter += Time.deltaTime;
				if (idleCounter >= helpDelay) {
					ShowHelp(true);
				}
			}
		}
		else if (phase == MinigamePhase.done ) {
			// Finishing waits until all flying reward objects are gone, then for waitAfterFinish
			// seconds.
			if (UIRewards.isEmpty) {
				if (waitAfterFinish > 0f) {
					waitAfterFinish -= Time.deltaTime;
				}
				else if (MinigameManager.CheckDirectSwitch(false)) {
					StartCamBack();
				}
				else {
					phase = MinigamePhase.finished;
					MinigameUI.Hide();
					MinigameManager.DelayedDestruction(delayedDestructable);
					MinigameManager.OnMinigameFinished(therapy, true, false, continueAfterMinigame);
				}
			}
		}		
	}

	// interface
	public virtual void Init(TherapyID _therapy, bool _teleported)
	{
		MinigameUI.SetHintText(locaHint);
		MinigameUI.SetScreen(screenID);
		MinigameUI.HideHintProgress();
		InitHelp();
		// Remembered so hidden objects can be restored in this room even if the selection changes.
		hiddenObjectsRoom = Room.selected;
		Room.selected.HideObjects(objectsToHideInRoom, true);
		Room.selected.animal.OnMinigame(__therapy, false, false, animatorMinigameState);
		Room.selected.SetAnimalToTarget(animalTarget);
	}

	public virtual void DeInit(bool _success)
	{
		if (Room.selected.animal != null) {
			Room.selected.animal.animalObjects.EnableAllColliders(false);
		}
	}

	public virtual void Reset()
	{
		if (delayedDestructable != null) {
			Destroy(delayedDestructable);
			delayedDestructable = null;
		}
	}

	public virtual void OnItemDrag(Item _item, Vector3 _mousePos)
	{
	} 

	public virtual void OnItemMove(Item _item, Vector3 _mousePos)
	{
	} 

	public virtual void OnItemDrop(Item _item, Vector3 _mousePos, DropTargetType _uiTarget)
	{
	} 

	public virtual void OnClose()
	{
		// Unsubscribe before moving the camera so OnCamBack does not also report completion.
		if (phase == MinigamePhase.waitForCamBack) {
			CamControl.onTransitionFinished -= OnCamBack;
			CamControl.SetMode(CamMode.lookAt, new MovePosition(Room.selected.GetCamTarget()), 0.5f);
		}
		Inventory.Cleanup();
		MinigameManager.DelayedDestruction(delayedDestructable);
		// Counts as success only when the game had reached completion before closing.
		MinigameManager.OnMinigameFinished(__therapy, phase == MinigamePhase.done || phase == MinigamePhase.waitForRemoval || phase == MinigamePhase.waitForCamBack || phase == MinigamePhase.finished, true, true);
		phase = MinigamePhase.finished;
	} 

	public virtual void OnButton(MinigameButtonID _id)
	{
		switch(_id) {
			case MinigameButtonID.close:
				OnClose();
				break;
		}
	}

	public virtual void OnEvent(MinigameAnimatorEventType _event)
	{
	}

	public virtual void OnAnimalEvent(AnimalAnimEventType _event)
	{
	}

	// utility methods 
	protected void InitHelp()
	{
		if (screen is SimpleHelpScreen) {
			((SimpleHelpScreen)screen).SetHelp(helpAnchorStart, helpAnchorTarget, false);
		}
	}

	protected void SetHelpAnchor(Transform _anchor)
	{
		SetHelpAnchors(_anchor, _anchor);
	}

	protected void SetHelpAnchors(Transform _start, Transform _target)
	{
		if (screen is SimpleHelpScreen) {
			((SimpleHelpScreen)screen).SetAnchors(_start, _target);
		}
	}

	protected void ShowHelp(bool _show)
	{
		if (screen is SimpleHelpScreen) {
			((SimpleHelpScreen)screen).ShowHelp(_show, useAlternateHelpObject);
		}
	}

	/// <summary>
	/// This yields are more "fail-safe" call back to check if a minigame is OK with ending.
	/// Some minigames (opening a cow's eye, for example) must do some cleanups first
	/// </summary>
	/// <param name="_leaveRoom">If player wants to leave room require clean exit</param>
	/// <returns></returns>
	public virtual bool OnUIWantsToClose(bool _leaveRoom) { return true; }

	/// <summary>
	/// refuse new minigame request after this one has finished
	/// </summary>
	protected bool continueAfterMinigame = true; 
	public virtual void DontContinueAfter() { continueAfterMinigame = false; }

	/// <summary>
	/// Raycast with a pointer event 
	/// </summary>
	/// <param name="_pos">point on screen to cast ray from</param>
	/// <param name="_press"></param>
	/// <returns></returns>
	public Button3DType GetButtonUnderFinger(Vector2 _pos, bool _press = false)
	{
		// The layer mask restricts the raycast to the minigame layer; the pressed state is set only
		// from normal, so a held button reports once.
		GameObject go = SceneInput.Raycast(_pos, MinigameManager.layerMask, ref hitInfo);
		if (go != null) {
			Button3D b = go.GetComponent<Button3D>();
			if (b != null) {
				if (!_press) {
					return b.type;
				}
				// When pressing, a button that is not in normal state yields undef.
				if (b.state == Button3DState.normal) {
					b.SetState(Button3DState.pressed);
					return b.type;
				}
			}
		}
		return Button3DType.undef;
	}

	/// <summary>
	/// Animate camera back to room without leaving the room
	/// </summary>
	public void StartCamBack()
	{
		// Guard against subscribing OnCamBack twice or restarting after completion.
		if (phase != MinigamePhase.waitForCamBack && phase != MinigamePhase.finished) {
			CamControl.onTransitionFinished += OnCamBack;
			CamControl.SetMode(CamMode.lookAt, new MovePosition(Room.selected.GetCamTarget()), 0.5f);
			phase = MinigamePhase.waitForCamBack;
		}
	}

	public void OnCamBack()
	{
		// One-shot: detach so later camera transitions do not finish the minigame again.
		CamControl.onTransitionFinished -= OnCamBack;
		phase = MinigamePhase.finished;
		MinigameUI.Hide();
		MinigameManager.DelayedDestruction(delayedDestructable);
		MinigameManager.OnMinigameFinished(therapy, true, false, true);
	}
}
