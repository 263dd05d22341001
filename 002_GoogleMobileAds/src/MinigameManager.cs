/*
 * Keeps a single global minigame: it loads the minigame prefab from Resources by therapy name,
 * initializes it, forwards inventory and animation events to it and destroys it when it finishes.
 * StartMinigame either starts in the current room or teleports the animal to an empty room that
 * fits, and instantiation then continues in OnTeleport. OnMinigameFinished decides what follows: a
 * direct switch to the next therapy, discharge, a return to the box or the next minigame in
 * another room. It also stores as XML whether examination points are shown. Static members go
 * through instance, which Awake sets, so this component must have awakened before they are used.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class MinigameSaveData {
	public bool showExaminationPoints;
}

public class MinigameManager : IGlobal {

	/// <summary>
	/// Set in Awake and dereferenced by every static member.
	/// </summary>
	protected static MinigameManager instance;

	[SerializeField]
	protected TherapyID testTherapy;
	/// <summary>
	/// Therapy waiting between StartMinigame and instantiation, also across a teleport; undef once
	/// InstantiateMinigame has run.
	/// </summary>
	protected TherapyID nextTherapy;

	public const int layerMask 				= 1024;
	/// <summary>
	/// Holds one object at a time, destroyed by DestroyToDestroy once a teleport or switch has
	/// finished.
	/// </summary>
	protected GameObject objToDestroy;
	protected AnimalData lastAnimal;
	/// <summary>
	/// Copied from the minigame when it is destroyed, so OnTeleportFromMinigame can show these
	/// objects again.
	/// </summary>
	protected HidableObjectType hiddenObjectsType;
	protected Room hiddenObjectsRoom;

	protected MinigameSaveData savedata 	= new MinigameSaveData();

	public static IMinigame activeGame 		{ get; protected set; }
	/// <summary>
	/// Copied from the therapy on instantiation and checked by CheckDirectSwitch.
	/// </summary>
	public static bool activeGameDirectSwitchCapable { get; protected set; }
	public static bool showExaminationPoints {
		get { return instance.savedata.showExaminationPoints; }
		set { instance.savedata.showExaminationPoints = value; }
	}

	private void Awake() {
		instance 				= this;
	}
	
	public override void SetSaveData(string _data, int _version) {
		// Empty data and any parse failure both fall back to defaults; savedata is replaced only
		// after a successful parse.
		if(string.IsNullOrEmpty(_data)) {
			InitSaveGame();
			return;
		}
		try {
			XmlSerializer ser 	= new XmlSerializer(typeof(MinigameSaveData));
			using (StringReader readerString = new StringReader(_data))
			using (XmlReader reader = XmlReader.Create(readerString)) {
				savedata 		= (MinigameSaveData)ser.Deserialize(reader);
			}
		}
		catch(System.Exception e) {
			Debug.LogWarning("MinigameManager.SetSaveData(): exception: " + e);
			InitSaveGame();
		}
	}

	public override void InitSaveGame() {
		savedata = new MinigameSaveData();
		savedata.showExaminationPoints = true;
		base.InitSaveGame();
	}

	/// <summary>
	/// Returns an empty string on failure, which SetSaveData treats as no data and answers with
	/// defaults.
	/// </summary>
	public override string GetSaveData() {
		try {
			XmlSerializer ser	= new XmlSerializer(typeof(MinigameSaveData));
			using(StringWriter sw = new StringWriter()) {
				ser.Serialize(sw, savedata);
				return sw.ToString();
			}
		} catch(System.Exception e) {
			Debug.LogError("MinigameManager.GetSaveData(): exception: " + e);
		}
		return string.Empty;
	}
		
	public override void Init() {
		Inventory.onDrag		+= OnItemDrag;
		Inventory.onMove		+= OnItemMove;
		Inventory.onDrop		+= OnItemDrop;
	}

	void Update() {
	}


	//init

	public static bool StartMinigame(TherapyID _therapy) {
		//only one at a time
		if(activeGame != null) {
			Debug.LogError("MinigameManager.StartMinigame: minigame still active!");
			return false;
		}

		instance.nextTherapy = _therapy;

		// When the room fits, the minigame starts now; otherwise the animal teleports to the first
		// empty room of the therapy's required type for its family. The call then returns true
		// with nextTherapy still pending, so IsMinigameActive stays true until OnTeleport
		// instantiates the minigame.
		if(_therapy == TherapyID.undef || Diseases.therapies[(int)_therapy].CheckRoom(Room.selected)) {
			UISystem.SetState(UIStateID.minigame, UIStateStyle.standard);
			return instance.InstantiateMinigame(instance.nextTherapy, false);
		} else {
			AnimalClass animalClass			= Room.selected != null && Room.selected.animal != null ? Room.selected.animal.family : AnimalClass.undef;
			Room room	= Facility.FindFirstRoomOfType(Diseases.therapies[(int)_therapy].GetRoom(Room.selected), animalClass, RoomSearchParameter.onlyEmpty, true);
			Facility.TeleportTo(room, Room.selected != null ? Room.selected.animal : null, instance.OnTeleport);
		}

		return true;
	}

	public void OnTeleport(bool _completed) {
		// Acts only when called with false, both after StartMinigame's teleport and after
		// OverlaySwitcher's switch, and starts the pending therapy with teleported set.
		if(!_completed) {
			DestroyToDestroy();
			InstantiateMinigame(nextTherapy, true);
			UISystem.SetState(UIStateID.minigame, UIStateStyle.instant);
		}
	}

	bool InstantiateMinigame(TherapyID _therapy, bool _teleported) {
		// The resource path is the enum name, so TherapyID.report loads the resource named
		// "report".
		UnityEngine.Object resource		= Resources.Load(_therapy.ToString());
		if(resource == null) {
			Debug.LogError("MinigameManager.InstantiateMinigame: error loading minigame resource " + _therapy);
		}
		GameObject obj					= (GameObject)Instantiate(resource);
		if(obj == null) {
			Debug.LogError("MinigameManager.InstantiateMinigame: error instantiating minigame " + _therapy);
		}
		obj.SetActive(true);			
		
		activeGame 						= obj.GetComponent<IMinigame>();
		// nextTherapy is cleared after Init; from then on activeGame alone keeps IsMinigameActive true.
		activeGame.Init(_therapy, _teleported);
		nextTherapy						= TherapyID.undef;
		// Kept so OnDischargeTeleport can still reach the animal after the minigame is destroyed.
		lastAnimal						= Room.selected.animal;
		activeGameDirectSwitchCapable	= Diseases.therapies[(int)_therapy].directSwitchCapable;
		if(activeGame == null) {
			Debug.LogError("MinigameManager.InstantiateMinigame: error instantiating minigame " + _therapy);
		}
		return activeGame != null;
	}

	public static bool OnMinigameFinished(TherapyID _therapy, bool _success, bool _interrupted, bool _continue) {
		if(activeGame == null) {
			Debug.LogError("MinigameManager.OnMinigameFinished: no active minigame!");
			return false;
		}

		if(_success) {
			Lexicon.UnlockID(Diseases.GetType(_therapy).ToString());
		}

		// Read before Reset or destruction, because it comes from activeGame; an interrupted
		// minigame never continues to the next therapy.
		bool startNextTherapy			= activeGame.startNextTherapy && !_interrupted;

		if(Room.selected.animal != null) {
			Room.selected.animal.OnMinigame(_therapy, true, _success);
		}

		if(_interrupted) {
			activeGame.Reset();
		}

		if(!_continue) {
			instance.DestroyActiveGame(_success);
			return false;
		}

		if(_success && Room.selected.animal != null && startNextTherapy) {		
			// The report therapy, or a therapy whose direct switch is allowed, swaps minigames in
			// place without a teleport or UI change.
			if(_therapy == TherapyID.report || (startNextTherapy && CheckDirectSwitch(true))) {			
				instance.DestroyActiveGame(_success);
				instance.DestroyToDestroy();
				instance.InstantiateMinigame(Room.selected.animal.nextTherapy, false);
				return false;
			}
		}
		if(activeGame.therapy == TherapyID.discharge) {
			instance.DestroyActiveGame(_success);
			// Discharge teleports with no target and finishes in OnDischargeTeleport.
			Facility.TeleportTo(null, null, instance.OnDischargeTeleport);
		}
		else {
			instance.DestroyActiveGame(_success);
			if(_success && startNextTherapy && Room.selected.animal != null && Room.selected.animal.nextTherapy != TherapyID.undef) {
				// A wait therapy sends the animal back to the box. A therapy in the same room is
				// switched behind an overlay. If another empty room fits, StartMinigame teleports
				// there, since activeGame is already null; otherwise the report minigame starts.
				if(Diseases.GetType(Room.selected.animal.nextTherapy) == TherapyType.wait) {
					if(Room.selected.roomType == RoomType.box) {
						UISystem.SetState(UIStateID.room, UIStateStyle.standard);
						CamControl.SetMode(CamMode.orbital, new MovePosition(Room.selected.GetCamTarget()), 0.5f);	
					} else {
						Room.selected.animal.TeleportToBox(instance.OnTeleportToBox, true);
					}
				}
				else if(Diseases.Exists(Room.selected.animal.nextTherapy)) {
					if(Diseases.therapies[(int)Room.selected.animal.nextTherapy].CheckRoom(Room.selected)) {				//same room
						instance.nextTherapy 	= Room.selected.animal.nextTherapy;
						OverlaySwitcher.Switch(OverlayType.standard, instance.OnTeleport);
					} else if(Facility.FindFirstRoomOfType(Diseases.therapies[(int)Room.selected.animal.nextTherapy].GetRoom(Room.selected), Room.selected.animal.family, RoomSearchParameter.onlyEmpty, false)) {					//different room, teleport
						StartMinigame(Room.selected.animal.nextTherapy);
					} else {				//overlay report buzzer
						StartMinigame(TherapyID.report);
					}
				}
			} else if(Room.selected.animal != null) {
				// Without a next therapy, box and reception keep the room view; any other room
				// sends the animal to its box.
				if(Room.selected.roomType == RoomType.box || Room.selected.roomType == RoomType.reception) {
					UISystem.SetState(UIStateID.room, UIStateStyle.standard);
					CamControl.SetMode(CamMode.orbital, new MovePosition(Room.selected.GetCamTarget()), 0.5f);	
				} else {
					Room.selected.animal.TeleportToBox(instance.OnTeleportToBox, false);
				}
			} else {
				Room.selected.OnBack();
			}
		}
		return false;
	}

	public static void OnTeleportFromMinigame() {
		if(activeGame != null) {
			if(Room.selected.animal != null) {
				// The animal is told of the minigame with undef therapy and no success before the
				// game is destroyed, and any hidden objects are then restored.
				Room.selected.animal.OnMinigame(TherapyID.undef, true, false);
			}
			instance.DestroyActiveGame(false);
		}

		if(instance.hiddenObjectsType != HidableObjectType.undef && instance.hiddenObjectsRoom != null) {
			instance.hiddenObjectsRoom.HideObjects(instance.hiddenObjectsType, false);
			instance.hiddenObjectsType = HidableObjectType.undef;
			instance.hiddenObjectsRoom = null;
		}
	}

	protected void DestroyActiveGame(bool _success) {
		if(activeGame == null) {
			return;
		}
		// The hidden-object info must be copied before destruction, and DeInit runs before
		// Destroy; clearing activeGame lets StartMinigame run again.
		hiddenObjectsType	= activeGame.hiddenObjectsType;
		hiddenObjectsRoom	= activeGame.hiddenObjectsRoom;
		activeGame.DeInit(_success);
		Destroy(activeGame.gameObject);
		activeGame			= null;
	}

	public void OnDischargeTeleport(bool _complete) {
		// Only a false value acts: the animal is discharged, the delayed object destroyed, the
		// in-game UI shown and the camera freed.
		if(_complete) {
		} else {
			lastAnimal.OnDischarge();
			//destroy animal instance 
			DestroyToDestroy();
			//set new ingame state
			UISystem.SetState(UIStateID.ingame, UIStateStyle.instant);

			CamControl.SetFreeMode(true);
		}
	}
		
	public void OnTeleportToBox(bool _complete) {
		// true only sets the room UI; false finishes the move, which needs a selected room to aim
		// the camera at.
		if(_complete) {							
			UISystem.SetState(UIStateID.room, UIStateStyle.standard);
		}
		else if(Room.selected != null) {
			DestroyToDestroy();
			UISystem.SetState(UIStateID.ingame, UIStateStyle.instant);			
			CamControl.SetMode(CamMode.orbital, new MovePosition(Room.selected.GetCamTarget()));	
		} else {
			Debug.LogError("MinigameManager.OnTeleportToBox: no room selected!");
		}
	}

	//drag

	public void OnItemDrag(Item _item, Vector3 _mousePos) {
		// Inventory events reach the active minigame only, and are dropped when none is active.
		if(activeGame != null) {
			activeGame.OnItemDrag(_item, _mousePos);
		}
	}
	public void OnItemMove(Item _item, Vector3 _mousePos) {
		if(activeGame != null) {
			activeGame.OnItemMove(_item, _mousePos);
		}
	}
	public void OnItemDrop(Item _item, Vector3 _mousePos, DropTargetType _uiTarget) {
		if(activeGame != null) {
			activeGame.OnItemDrop(_item, _mousePos, _uiTarget);
		}
	}

	//utility

	public static bool IsMinigameActive(bool _considerNext) {
		// True while a minigame exists or a therapy is still pending, as during a teleport.
		return activeGame != null || instance.nextTherapy != TherapyID.undef;
	}

	public static bool OnBack() {
		// Returns true when an active minigame consumed the back action.
		if(activeGame != null) {
			activeGame.OnClose();
			return true;
		}
		return false;
	}

	public static void OnMinigameEvent(MinigameAnimatorEventType _event) {
		if(activeGame != null) {
			activeGame.OnEvent(_event);
		}
	}

	//destroys objs when scene change is finished (for fade outs)
	public static void DelayedDestruction(GameObject _obj) {
		instance.objToDestroy = _obj;
	}

	/// <summary>
	/// Does nothing when no object is waiting.
	/// </summary>
	protected void DestroyToDestroy() {
		if(objToDestroy != null) {
			Destroy(objToDestroy);
			objToDestroy = null;
		}
	}

	public static void OnAnimalEvent(AnimalAnimEventType _event) {
		if(activeGame != null) {
			activeGame.OnAnimalEvent(_event);	
		}

	}

	public static bool CheckDirectSwitch(bool _checkCurrentPhase) {
		if(activeGame == null) {
			Debug.LogError("MinigameManager.CheckDirectSwitch: no active minigame!");
			return false;
		}
		// Needs the room's animal and a direct-switch capable active therapy, and the animal's
		// next therapy must be undef, missing or capable. The disease therapy for the current
		// phase, or for the next one when _checkCurrentPhase is false (phase 2 looks up phase 3),
		// must then be absent or fit the current room.
		if(Room.selected.animal != null && activeGameDirectSwitchCapable) {					//own animal
			if(Room.selected.animal.nextTherapy == TherapyID.undef || Diseases.therapies[(int)Room.selected.animal.nextTherapy] == null || Diseases.therapies[(int)Room.selected.animal.nextTherapy].directSwitchCapable) {	//animal capable
				Therapy nextTherapy			= Diseases.GetTherapy(Room.selected.animal.disease, _checkCurrentPhase ? Room.selected.animal.diseasePhase : Room.selected.animal.diseasePhase + 1);
				return nextTherapy == null || nextTherapy.CheckRoom(Room.selected);
			}
		}
		return false;
	}

	public static void PlaySound(AudioClip _sound) {
		// The sound is silent when sounds are off or the clip is null; it needs an AudioSource on
		// this object.
		if(Options.playSounds) {
			if(_sound != null) {
				instance.GetComponent<AudioSource>().PlayOneShot(_sound);
			}
		}
	}
}
