/*
 * Runs an examination minigame in which the player taps collider areas on the selected animal
 * while the camera orbits it. A state field drives Update and gates input: zoomIn moves
 * camProgress from 0 to 1 toward the tapped area. Reaching 1 either creates an effect at once or
 * puts the required item in the inventory, and then OnItemDrop must receive that item before the
 * effect appears. When an effect reports back through OnFxDone, the area is marked found and the
 * camera zooms out to free again, or the minigame pays its reward and ends once no relevant area
 * is left. Input handlers are subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MinigameExamination : IMinigame 
{	
	/// <summary>
	/// Fallback effects used by CreateFx: prefabFxRight for a relevant area whose disease has no
	/// own success prefab, prefabFxWrong for an area that is not relevant.
	/// </summary>
	[SerializeField]
	protected GameObject prefabFxRight;
	[SerializeField]
	protected GameObject prefabFxWrong;
	[SerializeField]
	protected float zoomSpeed					= 1.75f;

	[SerializeField]
	protected Vector2 dragFactor				= new Vector2(360, 1);
	[SerializeField]
	protected float rotStartH					= -125;
	[SerializeField]
	protected float rotStartV					= 12;

	/// <summary>
	/// Taps and drag starts are accepted only in free; undef after the last area blocks all further
	/// input.
	/// </summary>
	protected ExaminationState state 			= ExaminationState.free;
	/// <summary>
	/// Area of the current zoom cycle, set by OnTap and read later by Update, CreateFx and
	/// OnFxDone.
	/// </summary>
	protected AnimalObjectPosition lastTappedPosition;
	protected MovePosition camTarget;
	/// <summary>
	/// 0 means the orbit position and 1 means camTarget, as passed to CamOrbit.LerpToTarget.
	/// </summary>
	protected float camProgress;
	protected AnimalData animal;
	protected ItemType requiredItem;
	/// <summary>
	/// Effects created and not yet finished; OnFxDone removes each one, and OnDestroy disposes of
	/// the rest.
	/// </summary>
	protected List<Fx> activeFxs				= new List<Fx>();

	/// <summary>
	/// These subscriptions to static events must be matched by the removals in OnDestroy, otherwise
	/// the static events keep calling a destroyed instance.
	/// </summary>
	public void Awake() {
		SceneInput.onTap					+= OnTap;
		SceneInput.onDragBegin				+= OnDragBegin;
		SceneInput.onDrag					+= OnDrag;
		SceneInput.onDragEnd				+= OnDragEnd;

		Debug.Log("Start Minigame Examination");

		base.Awake();
	}
	
	//interface

	public override void Init(TherapyID _therapy, bool _teleported) {	
		// The camera switches to orbital before the animal check, so this happens even when no
		// animal is present.
		CamControl.SetMode(CamMode.orbital, new MovePosition(Room.selected.GetCamTarget()), 0f);    
		if(Room.selected != null && Room.selected.animal != null && Room.selected.animal.orbit != null)
		{			
			animal = Room.selected.animal;
			CamOrbit.SetCenter(animal.orbit, animal.transform.rotation, CamControl.GetCamera());
			CamOrbit.SetRot(rotStartH, rotStartV);
			// A non-teleported start puts the camera at the room's camera target with progress 1
			// in zoomOut, so Update eases it back to the orbit view; a teleported start stays at
			// free in orbit.
			if(!_teleported) {
				CamOrbit.FreezeLerpStart();
				state = ExaminationState.zoomOut;
				camProgress = 1;
				camTarget = new MovePosition(Room.selected.GetCamTarget());
				CamOrbit.LerpToTarget(camTarget, camProgress);
			}
		}
		
		//active first
		base.Init(_therapy, _teleported);

		if(screen != null) {
			// Relevance must be set from the disease's positions before the hint progress and the
			// screen are initialized from the areas.
			if(Room.selected != null && animal != null && animal.examinationAreas != null) {
				animal.examinationAreas.Reset();
				animal.examinationAreas.SetActive(true);
				ExaminationPosition[] positions = Diseases.diseases[(int)animal.disease].positions;
				for(int i = 0; i<positions.Length; ++i) {
					animal.examinationAreas.SetRelevant(positions[i].position, true);
				}
				((ExaminationScreen)screen).SetAreas(animal.examinationAreas);
				animal.examinationAreas.UpdateHintProgress();
				((ExaminationScreen)screen).Init();
				((ExaminationScreen)screen).OnToggle(MinigameManager.showExaminationPoints);
				((ExaminationScreen)screen).Hide(false);
			} else {
				Debug.LogError("MinigameExamination.Init: screen could not set areas!");
			}
		}
		else {
			Debug.LogError("MinigameExamination.Init: screen not found!");
		}
	}

	public void OnDestroy() {
		SceneInput.onTap					-= OnTap;
		SceneInput.onDragBegin				-= OnDragBegin;
		SceneInput.onDrag					-= OnDrag;
		SceneInput.onDragEnd				-= OnDragEnd;
		animal.examinationAreas.SetActive(false);
		animal.SetTrigger(MoverTigger.item, false);
		animal.SetTrigger(MoverTigger.tap, false);
		// Remaining effects lose their callback and are destroyed, and the list is replaced, so
		// none outlives the minigame.
		for(int i = 0; i < activeFxs.Count; ++i) {
			activeFxs[i].ResetCallback();
			activeFxs[i].DestroyInstance();
		}
		activeFxs = new List<Fx>(); 
		base.OnDestroy();
	}

	protected void Update() {
		if(state == ExaminationState.zoomIn) {
			// Example: at 50 fps, 0.02 × 1.75 adds 0.035 per frame, reaching 1 after about 29
			// frames; the value is then clamped to 1 for the final lerp.
			camProgress += Time.deltaTime * zoomSpeed;
			if(camProgress >= 1)
			{
				state				= ExaminationState.atTarget;
				camProgress 		= 1;
				// ItemType.none means the area needs no tool, so the effect starts at once;
				// otherwise the item goes to the inventory and state atTarget waits for
				// OnItemDrop.
				requiredItem 		= Diseases.diseases[(int)animal.disease].GetItemForPosition(lastTappedPosition);
				if(requiredItem == ItemType.none) {
					CreateFx();
				} else {
					Inventory.SetItem(requiredItem, animal.type, animal.family);
				}
				CamOrbit.LerpToTarget(camTarget, camProgress);
			}
			else
			{
				CamOrbit.LerpToTarget(camTarget, camProgress);
			}
		}
		else if(state == ExaminationState.zoomOut) {
			camProgress -= Time.deltaTime * zoomSpeed;
			if(camProgress <= 0) {
				CamOrbit.LerpToTarget(camTarget, camProgress);
				((ExaminationScreen)screen).Hide(false);
				// Showing the screen again and returning to free makes taps possible for the next
				// area.
				state = ExaminationState.free;
			}
			else {
				CamOrbit.LerpToTarget(camTarget, camProgress);
			}
		}
		base.Update();
	}

	// Click / Tap
	protected void OnTap(PointerEventData _data, GameObject _obj) {
		// A tap counts only when the UI raycast hits nothing or only the SceneInput object, and
		// then only if a collider-type AnimalObject sits on the animal layer. Already-found areas
		// are ignored without a message.
		if(state != ExaminationState.free)
			return;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(_data, results);
		if(results == null || results.Count < 1 || (results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject)){ // not even the background was hit
			GameObject obj	= SceneInput.Raycast(_data.position, Game.layerMaskAnimal);
			if(obj != null)
			{
				AnimalObject ao	= obj.GetComponent<AnimalObject>();
				if(ao != null && ao.type == AnimalObjectType.collider) {
					lastTappedPosition = ao.position;
					if(lastTappedPosition == AnimalObjectPosition.undef) {
						Debug.LogError("MinigameExamination.OnTap - area not found on animal: " + ao.position);
					} else if(!animal.examinationAreas.WasFound(lastTappedPosition)) {			
						Debug.Log("MinigameExamination.OnTap - area: " + ao.position);
						state				= ExaminationState.zoomIn;
						// Cancels any camera drag and restarts the zoom from 0 toward the area's
						// own camera position.
						dragActive			= false;
						camProgress 		= 0;
						CamOrbit.FreezeLerpStart();
						camTarget 			= new MovePosition(animal.examinationAreas.GetCamPosition(lastTappedPosition));
						((ExaminationScreen)screen).Hide(true);
						animal.SetTrigger(MoverTigger.tap, true);
						state				= ExaminationState.zoomIn;
						Game.PlayClickSound();
					}
					return;
				}
			}
		}	
	}
	public void OnDragBegin(PointerEventData _data, IClickable _obj) {
		if(state != ExaminationState.free)
			return;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(_data, results);
		// The camera drag starts only over empty screen, by the same test OnTap uses.
		if(results == null || results.Count < 1 || (results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject)){ // not even the background was hit
			dragActive						= true;
			animal.SetTrigger(MoverTigger.tap, false); 
		}
	}
	public void OnDrag(PointerEventData _data, IClickable _obj) {
		// An inventory item drag cancels the camera drag for the rest of the gesture.
		if(dragActive && Inventory.dragActive) {
			dragActive						= false;
		}
		if(dragActive) {
			// Dividing by the screen size makes the rotation depend on the share of the screen
			// dragged, not on its resolution.
			CamOrbit.AddRot(	(_data.delta.x * dragFactor.x) / Screen.width,
								-(_data.delta.y * dragFactor.y) / Screen.height);
		}
	}
	public void OnDragEnd(PointerEventData _data, GameObject _objTarget, IClickable _obj) {
		dragActive						= false;
	}
	
	// ui

	public override void OnButton(MinigameButtonID _id) {
		// Only the toggle button reaches the base class; other ids are ignored.
		switch(_id) {
		case MinigameButtonID.toggle_examination_areas:
			base.OnButton(_id);
			break;
		}
	}

	public override void OnItemDrop(Item _item, Vector3 _mousePos, DropTargetType _uiTarget) {
		// Acts only while waiting at a target and not when the item falls back onto the inventory.
		// The correct item on the animal wins the XP and starts the effect; a wrong item or a drop
		// beside the animal plays the fail sound.
		if(_uiTarget != DropTargetType.inventory && state == ExaminationState.atTarget) {
			GameObject obj				= SceneInput.Raycast(_mousePos, Game.layerMaskAnimal);
			if(obj != null) {
				AnimalObject ao			= obj.GetComponent<AnimalObject>();
				if(ao != null) {
					if(_item.type == requiredItem) {
						Room.selected.OnItem(_item, _mousePos);
						UIRewards.Add(FlyingObjectType.xp, _item.xpBonus, _mousePos);
						Inventory.Cleanup();
						CreateFx();
						Debug.Log("Minigame done!");
					} else {
						OnFailed();						
					}
					return;
				}
			}
			OnFailed();
		}
	}
	protected void OnFailed() {
		Game.PlaySound(SoundType.bad);
	}

	public void OnFxDone(Fx _fx) {
		// The area is marked found before LeftRelevants is checked, so the area just finished no
		// longer counts as left.
		animal.examinationAreas.SetFound(lastTappedPosition, true);
		if(animal.examinationAreas.LeftRelevants()) {
			state = ExaminationState.zoomOut;
		} else {
			// undef blocks input while the reward, quest action, clipboard UI and camera release
			// finish the minigame.
			state = ExaminationState.undef;
			UIRewards.Add(FlyingObjectType.xp, rewardXP);
			QuestSystem.OnAction(ActionType.examine, animal);
			MinigameUI.HideHint();
			UISystem.SetState(UIStateID.clipboard, UIStateStyle.standard);
			CamOrbit.ReleaseCam(true);
			phase = MinigamePhase.waitForRemoval;
		}

		activeFxs.Remove(_fx);
	}

	// fx

	public bool CreateFx() {
		// Effect priority: the disease's own prefab for a relevant area, then prefabFxRight for a
		// relevant area, otherwise prefabFxWrong, always at the area's effect position.
		GameObject prefab				= Diseases.diseases[(int)animal.disease].GetExaminationSuccessPrefab(lastTappedPosition);		
		Fx fx							= null;
		if(animal.examinationAreas.IsRelevant(lastTappedPosition) && prefab != null) {
			fx = Game.InstantiatePrefab<Fx>(prefab, animal.examinationAreas.GetFxPosition(lastTappedPosition), true);
		} else if(animal.examinationAreas.IsRelevant(lastTappedPosition)) {
			fx = Game.InstantiatePrefab<Fx>(prefabFxRight, animal.examinationAreas.GetFxPosition(lastTappedPosition), true);
		} else {
			fx = Game.InstantiatePrefab<Fx>(prefabFxWrong, animal.examinationAreas.GetFxPosition(lastTappedPosition), true);
		}

		if(fx != null) {
			fx.Init(OnFxDone);
			activeFxs.Add(fx);
		} else {
			Debug.LogError("MinigameExamination.CreateFx: no fx component");
		}
		// Returns whether an effect was created and registered for OnFxDone.
		return fx != null;
	}

	//back

	public override bool OnUIWantsToClose(bool _leaveRoom) {
		// Marks the minigame done and lets the animal leave its minigame state; returning true
		// accepts the close.
		phase = MinigamePhase.done;
		animal.LeaveMinigameState(_leaveRoom);
		return true;
	}

	public override void OnClose() {
		// The camera is released before the base class closes.
		CamOrbit.ReleaseCam(true);
		base.OnClose();
	}

}
