using UnityEngine;
using System;


/** Script mainly handles movement.
 */
public class AnimalMover : MonoBehaviour {
	/** Current animation state. */
	public AnimalState state { get; protected set; }
	/** Previous animation state. */
	public AnimalState lastState { get; protected set; }
	/** Last target the animal reached. */
	public AnimalTarget lastTarget { get; protected set; }
	/** Current mode.
	 * Animals can either live in their box or on the halls of the animalClinic.
	 */
	public AnimalMode mode { get; protected set; }

	/** Suggested runspeed. The animals may change this due to symptoms. %*/
	[SerializeField] protected float moveSpeedMax = 1.5f;
	/** Current real speed of the animal. May be different as the suggested
	 * speed due to symptoms. %*/
	protected float moveSpeed = 1.5f;
	/** Time in seconds to reach maximum speed %*/
	[SerializeField] protected float accelerationDuration = 0.5f;
	/** For turning while walking. */
	[SerializeField] protected RotationInfo rotationInfoWalk;
	/** For turning while standing. */
	[SerializeField] protected RotationInfo rotationInfoStand;
	/** Defines how fast the animal rotates. In seconds. */
	protected float rotationDuration = 0.3f;

	/** Start move information. */
	MoveData startData;
	/** End move information. */
	MoveData targetData;
	/** Cur move information. */
	MoveData curData;
	/** Last position. used for rotation. */
	Vector3 lastPos;
	/** Target rotation. */
	float moveRot;
	/** Quick read acces to transform. */
	Transform trans;

	/** Time in seconds which is needed to move from current position to target */
	float moveDuration = -1.0f;
	/** Longer move duration, because we may need time for flipping the animal */
	float moveDurationSmooth = -1.0f;
	/** Should te animal walk or is rotation without translation also possible? */ 
	bool walk = false;
	/** Current time while moving */
	float moveTime = 0.0f;
	/** Rotation time. Before or after we move, we have to turn. */
	float rotateTime = 0.0f;
	/** Was initialized. */
	private bool initialized = false;
	/** Animator. */
	Animator animator;
	/** Animal data. */
	AnimalData animalData;
	/** Counter for action repeats. */
	int actionCounter = 0;
	/** Should we fade in? Fadein takes a certain amount of time. */
	bool fadeIn = false;
	/** Hmm. It's a helper. */
	float accWayAbs = 0.0f;
	float accWayRel = 0.0f;
	/** Animation direction. */
	protected float direction = 0.0f;



	// Use this for initialization
	public void Awake () {
		Init ();
	}

	void Start () {
	
	}
	void Init () {
		if (initialized) {
			return;
		}
		animator = GetComponent<Animator> ();
		animalData = GetComponent<AnimalData> ();
		trans = transform;
		moveDuration = -1;
		initialized = true;
		state = AnimalState.undef;
		lastState = AnimalState.undef;
		lastTarget = null;
		// Distance covered during the acceleration phase: the area under a linear ramp from 0 to
		// moveSpeedMax over accelerationDuration. With 0.5 s and 1.5 units/s this gives 0.375
		// units.
		accWayAbs = 0.5f * accelerationDuration * moveSpeedMax;
	}
	
	// Update is called once per frame
	void Update () {
		if (moveDurationSmooth>=0) {
			moveTime += Time.deltaTime;
			rotateTime += Time.deltaTime;
			// moveDurationSmooth is the end of the move. moveDuration is used only when there was
			// no fade-in.
			if (moveTime>=moveDurationSmooth) {
				moveDuration = -1.0f;
				moveDurationSmooth = -1.0f;
				curData.pos = targetData.pos;
				if (targetData.ignoreOrientation) {
					curData.rot = moveRot;
					ChooseNextAction( true );
					UpdateDirection(0.0f, Time.deltaTime);
				} else {
					curData.rot = moveRot;
					MoveTo (lastTarget, true);
					targetData.ignoreOrientation = true;
				}
			} else {
				if (rotateTime<rotationDuration)
				{
					curData.rot = Mathf.Lerp(startData.rot, moveRot, rotateTime / rotationDuration);
					UpdateDirection(moveRot - startData.rot, Time.deltaTime);
				} else {
					curData.rot = moveRot;
					UpdateDirection(0.0f,Time.deltaTime);
				}
				float wayRel = 0.0f;
				if (fadeIn) {
					if (moveTime <= accelerationDuration) {
						// SmootherLerp rises from 0 to 1 with zero slope at both ends, so the
						// start of a walk eases in instead of jumping to full speed.
						wayRel = accWayRel * SmootherLerp(moveTime / accelerationDuration);
					} else {
						// After the ramp the remaining fraction (1 - accWayRel) is spread linearly
						// over the rest of moveDurationSmooth, so wayRel reaches 1 exactly when
						// moveTime reaches moveDurationSmooth.
						wayRel = accWayRel + ((1.0f - accWayRel) * (moveTime - accelerationDuration) / (moveDurationSmooth - accelerationDuration));
					}
				} else {
					wayRel = moveTime / moveDuration;
				}
				// lastPos keeps the previous frame's position so SetEulers can pitch the body
				// along the actual step.
				lastPos = curData.pos;

				curData.pos = Vector3.Lerp(startData.pos, targetData.pos, wayRel);
			}
			SetEulers( curData.pos-lastPos, curData.rot);
			trans.position = curData.pos;
		} else if (direction != 0.0f) {
			UpdateDirection(0.0f,Time.deltaTime);
		}

	}

	/** Called from animator. */
	public void OnAnimationEvent(AnimalAnimEventType _event, AnimalSpecialAnimationType _animType){
		animalData.OnAnimation (state, true);
		ChooseNextAction( false );
	}
	public void SetRoom(RoomType _room, AnimalTarget _target) {
		SetToTarget (_target);
		bool inBox = _room == RoomType.box;
		animator.SetBool("inbox", inBox);
		if (_room == RoomType.reception) {
			if (_target.type == AnimalTargetType.outside) {
				mode = AnimalMode.transition_in;
				MoveTo (animalData.currentRoom.GetTarget (AnimalTargetType.flap_outside), false);
			} else {
				mode = AnimalMode.inside;
				SetState (AnimalState.idle);
			}
		} else {
			mode = AnimalMode.inside;
			SetState (AnimalState.idle);
		}
	}
	/** Set animal to position without translation.*/
	public void SetToTarget(AnimalTarget _target) {
		startData = _target.GetMoveData ( Vector3.zero );
		targetData = new MoveData(startData);
		curData = new MoveData( targetData );
		lastPos = curData.pos;
		lastTarget = _target;
		transform.position = curData.pos;
		SetEulers ( Vector3.zero, curData.rot );
		moveDuration = -1;
	}
	/** Move to a given target. */
	public void MoveTo(AnimalTarget _target, bool _fadeOut){
		startData = new MoveData(curData);
		targetData = _target.GetMoveData ( startData.pos );
		actionCounter = 0;
		// A new target, or any move while outside, translates the animal. Re-targeting the current
		// target only turns it in place toward the target's stored rotation.
		if (_target != lastTarget || mode == AnimalMode.outside) {
			moveRot = MoveData.CalculateAngle ( startData.pos, targetData.pos );
			// The turn time scales with the angle left to turn. With a rotateSpeed of zero this
			// divides by zero.
			rotationDuration = curData.DiffAngle ( moveRot ) / rotationInfoWalk.rotateSpeed;
			moveDuration = Vector3.Distance( startData.pos, targetData.pos) / moveSpeedMax;
			moveDurationSmooth = moveDuration;
			fadeIn = (state != AnimalState.walking);
			if (fadeIn) {
				// Starting from standstill covers the ramp distance at half the average speed, so
				// the move needs an extra half acceleration time. For example, a 3 unit walk at
				// 1.5 units/s takes 2 s, or 2.25 s with fade-in.
				moveDurationSmooth += accelerationDuration * 0.5f;
				moveSpeed = 0.0f;
			}
			// Fraction of the whole path used up by the acceleration ramp. For a path shorter than
			// accWayAbs this exceeds 1. A zero distance divides by zero.
			accWayRel = accWayAbs / Vector3.Distance( startData.pos, targetData.pos);
			walk = true;
		} else {
			moveRot = targetData.rot;
			rotationDuration = curData.DiffAngle (moveRot) / rotationInfoStand.rotateSpeed;
			moveDuration = rotationDuration;
			moveDurationSmooth = rotationDuration;
			walk = false;
		}
		moveTime = 0.0f;
		rotateTime = 0.0f;
		OptimizeMoveAngles(startData,targetData, moveDuration);
		lastTarget = _target;
		SetState ( AnimalState.walking );
	}
	protected float SmootherLerp(float x) {
		float x1 = Mathf.Clamp01 (x);
		return x1 * x1 * x1 * ((x1 * ((6.0f * x1) - 15.0f))  + 10.0f);
	}
	void StartTargetRotation() {	
		startData = targetData;
		targetData = startData;
	}
	/** Sets the state and calls animation. */
	void SetState(AnimalState _state){
		lastState = state;
		state = _state;
		if (state != AnimalState.walking) {
			// Outside walking, start and target are pinned to the current pose so Update has
			// nothing left to interpolate.
			startData = new MoveData (curData);
			targetData = new MoveData (curData);
		}
		// These integers must match the conditions of the "state" parameter in the Animator
		// controller.
		switch (state) {
		case AnimalState.walking :
			animator.SetInteger("state", 1);
			actionCounter = 0;
			break;
		case AnimalState.drink :
			animator.SetInteger("state", 2);
			// actionCounter counts how many times a stationary action has repeated.
			// ChooseNextAction compares it with a random bound so that a repeated action ends with
			// growing probability.
			actionCounter ++;
			break;
		case AnimalState.eat :
			animator.SetInteger("state", 3);
			actionCounter ++;
			break;
		case  AnimalState.sleep :
			animator.SetInteger("state", 4);
			actionCounter ++;
			break;
		case AnimalState.minigame:
			animator.SetInteger("state", 5);
			break;
		case AnimalState.busy:
			animator.SetInteger("state", 6);
			break;
		case AnimalState.wakeup:
			animator.SetInteger("state", 7);
			break;
		default :
			animator.SetInteger("state", 0);
			actionCounter ++;
			break;
		}
	}
	public void OptimizeMoveAngles(MoveData _start, MoveData _target, float _moveDuration) {
		// Short moves turn mostly in place, so both angles are unwrapped across ±180 to the
		// shorter way. Longer moves keep start and target within 180 of the walking heading
		// moveRot so the Lerp never spins the long way round.
		if (_moveDuration < 2 * rotationDuration) {
			if (_target.rot > 90 && _start.rot < -90) {
				_start.rot += 360;
			} else if (_target.rot < -90 && _start.rot > 90) {
				_start.rot -= 360;
			}
		} else {
			if (moveRot > 0 && _start.rot < moveRot - 180) {
				_start.rot += 360;
			} else if (moveRot < 0 && _start.rot > moveRot + 180) {
				_start.rot -= 360;
			}
			if (moveRot > 0 && _target.rot < moveRot - 180) {
				_target.rot += 360;
			} else if (moveRot < 0 && _target.rot > moveRot + 180) {
				_target.rot -= 360;
			}
		}
	}
	public void SetSymptoms(System.Collections.ObjectModel.ReadOnlyCollection<Symptom> _symptoms) {
		// Only the first matching symptom in this order drives the "health" blend value. Later
		// symptoms are ignored while an earlier one is present.
		if (_symptoms.Contains (Symptom.animation_itch)) {
			animator.SetFloat ("health", 0.1f);
		} else if (_symptoms.Contains (Symptom.animation_hurt)) {
			animator.SetFloat ("health", 0.2f);
		} else if (_symptoms.Contains (Symptom.animation_cough)) {
			animator.SetFloat ("health", 0.3f);
		} else if (_symptoms.Contains (Symptom.animation_abdominal)) {
			animator.SetFloat ("health", 0.4f);
		} else if (_symptoms.Contains (Symptom.animation_circulatory)) {
			animator.SetFloat ("health", 0.5f);
		} else if (_symptoms.Contains (Symptom.animation_flu)) {
			animator.SetFloat ("health", 0.6f);
		} else if (_symptoms.Contains (Symptom.animation_breathlessness)) {
			animator.SetFloat ("health", 0.7f);
		} else if (_symptoms.Contains (Symptom.animation_poison)) {
			animator.SetFloat ("health", 0.8f);
		} else {
			animator.SetFloat ("health", 0.0f);
		}
	}
	public void OnPayerPresensChanged(Room _room, bool _present){
		if (_present) {
			startData = _room.GetTarget (AnimalTargetType.std).GetMoveData ( Vector3.zero );
			targetData = new MoveData ( startData );
			curData = new MoveData ( targetData );
			lastPos = curData.pos;
			lastTarget = _room.GetTarget (AnimalTargetType.std);
			mode = AnimalMode.inside;
			moveDurationSmooth = -1;
			transform.position = curData.pos;
			SetEulers ( Vector3.zero, curData.rot );
			moveDuration = -1;

			// Rebind resets the Animator before the state and "inbox" are applied again.
			animator.Rebind ();
			SetState (AnimalState.idle);
			animator.SetBool ("inbox", animalData.currentRoom.roomType == RoomType.box);
		}
	}
	public void SetMinigame(int _animatorMinigame) {
		animator.SetInteger ("minigame", _animatorMinigame);
	}
	public void SetStroke(bool _stroke) {
		animator.SetBool ("stroke", _stroke);
	}
	public void OnTrigger (MoverTigger _trigger, bool _set = true) {
		if (animator == null){
			return;
		}
		string trigger = string.Empty;
		switch (_trigger) {
		case MoverTigger.healed:
			trigger="healed";
			break;
		case MoverTigger.referred:
			trigger="referred";
			break;
		case MoverTigger.item:
			trigger="OnItem";
			break;
		case MoverTigger.tap:
			trigger="OnTap";
			break;
		default:
			return;
		}
		if (_set) {
			animator.SetTrigger (trigger);
		} else {
			animator.ResetTrigger (trigger);
		}
	}
	/** Randomly go to next target. */
	void GotoRandom () {
		if (mode == AnimalMode.outside || mode == AnimalMode.transition_out) {
			// When the room is selected the animal always comes back in. Otherwise it does so with
			// 1 chance in 8 per decision.
			if ((Room.selected == animalData.currentRoom) || (UnityEngine.Random.Range (0, 8) == 0)) {
				switch( lastTarget.type ) {
				case AnimalTargetType.flap_inside: MoveTo ( animalData.currentRoom.GetTarget(AnimalTargetType.std), true) ; break;
				case AnimalTargetType.flap_outside: MoveTo ( animalData.currentRoom.GetTarget(AnimalTargetType.flap_inside), false) ; break;
				default: MoveTo ( animalData.currentRoom.GetTarget(AnimalTargetType.flap_outside), true) ; break;
				}
				mode = AnimalMode.transition_in;
			} else {
				// This assumes the current room is an AnimalBox while in outside mode. The cast
				// yields null otherwise.
				MoveTo ( (animalData.currentRoom as AnimalBox).GetOutsideTarget(curData.pos), true );
				mode = AnimalMode.outside;
			}
		} else {
			AnimalTarget target;
			if (curData!=null){
				target = animalData.currentRoom.GetRandomTarget (curData.pos);
			} else {
				target = animalData.currentRoom.GetTarget (AnimalTargetType.std);
			} 	
			if (target == null) {
				// With no reachable target the current state is repeated, which also increments
				// actionCounter for most states.
				SetState (state);
			} else {
				if( target.type == AnimalTargetType.flap_inside ){
					mode = AnimalMode.transition_out;
				}
				MoveTo (target, true);
			}
		}
	}
	/** diff towards moverotation. */
	public void UpdateDirection(float _diff, float _time) {
		float target = 0.0f;
		// Differences within ±1 degree count as no turn, so the direction blend decays back toward
		// zero.
		if (_diff < -1.0f) {
			target = walk ? -rotationInfoWalk.directionMax : -rotationInfoStand.directionMax;
		} else if (_diff > 1.0f) {
			target = walk ? rotationInfoWalk.directionMax : rotationInfoStand.directionMax;
		}
		if (target>0) {
			direction = Mathf.Clamp(direction + Time.deltaTime * (walk ? rotationInfoWalk.directionSpeedIn : rotationInfoStand.directionSpeedIn), 0.0f, target );
		} else if (target < 0) {
			direction = Mathf.Clamp(direction - Time.deltaTime * (walk ? rotationInfoWalk.directionSpeedIn : rotationInfoStand.directionSpeedIn), target, 0.0f );
		} else if(direction >0) {
			direction = Mathf.Clamp(direction - Time.deltaTime * (walk ? rotationInfoWalk.directionSpeedOut : rotationInfoStand.directionSpeedOut), 0.0f, 1.0f );
		} else {
			direction = Mathf.Clamp(direction + Time.deltaTime * (walk ? rotationInfoWalk.directionSpeedOut : rotationInfoStand.directionSpeedOut), -1.0f, 0.0f );
		}
		animator.SetFloat ("direction", direction );
	}
	/** Chooses the next event automatically by random or fallback.
	 * @param _arrived true If arrived means that the current target must be reached
	 * to go on with another state or task.
	 */
	void ChooseNextAction(bool _arrived) {
		if (animalData==null || animalData.currentRoom == null) {
			return;
		}
		if (_arrived){
			actionCounter = 0;
		}
		if (mode == AnimalMode.outside) {
			// Random.Range with integers excludes the upper bound. (1, 5) yields 1 to 4, so idling
			// stops at the latest once actionCounter reaches 4.
			if (_arrived || UnityEngine.Random.Range (1, 5) > actionCounter) {
				SetState (AnimalState.idle);
			}	else {
				GotoRandom ();
			}
		} else if (mode == AnimalMode.transition_in) {
			switch (lastTarget.type) {
			case AnimalTargetType.flap_inside :
				MoveTo(animalData.currentRoom.GetTarget (AnimalTargetType.std), true);
				mode = AnimalMode.inside;
				break;
			case AnimalTargetType.flap_outside :
				MoveTo(animalData.currentRoom.GetTarget (AnimalTargetType.flap_inside), false);
				break;
			default : 
				MoveTo(animalData.currentRoom.GetTarget (AnimalTargetType.flap_outside), false);
				break;
			}
		} else if (mode == AnimalMode.transition_out) {
			switch (lastTarget.type) {
			case AnimalTargetType.flap_inside :
				MoveTo(animalData.currentRoom.GetTarget (AnimalTargetType.flap_outside), true);
				mode = AnimalMode.outside;
				break;
			case AnimalTargetType.std :
				MoveTo(animalData.currentRoom.GetTarget (AnimalTargetType.flap_inside), true);
				break;
			default : 
				MoveTo(animalData.currentRoom.GetTarget (AnimalTargetType.std), false);
				break;
			}
		} else if (Room.selected == animalData.currentRoom) {
			SetState (AnimalState.idle);
		} else if (animalData.currentRoom.roomType == RoomType.reception) {
			IngameUI.ShowEventButton (EventButtonType.newAnimal);
			SetState (AnimalState.idle);
		} else {
			//switch from current target.
			switch (lastTarget.type) {
			case AnimalTargetType.std :
				if (UnityEngine.Random.Range (1, 5) > actionCounter) {
					SetState (AnimalState.idle);
				} else {
					GotoRandom ();
				}
				break;
			case AnimalTargetType.sleep :
				//were already sleeping. Wakeup now..
				if (state == AnimalState.wakeup) {
					GotoRandom ();
					//have a rest:
				} else if (UnityEngine.Random.Range (1, 10) > actionCounter) {
					SetState (AnimalState.sleep);
					//then wake up  again
				} else {
					SetState (AnimalState.wakeup);
				}
				break;
			case AnimalTargetType.food :
				// Eating only happens while the box's food equipment is filled. Otherwise the
				// animal idles at the dish.
				if (UnityEngine.Random.Range (1, 4) > actionCounter) {
					if (animalData.box.IsEquipmentFilled(RoomEquipmentType.food)) {
						SetState(AnimalState.eat);
					} else {
						SetState(AnimalState.idle);
					}
				} else {
					GotoRandom ();
				}
				break;
			case AnimalTargetType.drink :
				if (UnityEngine.Random.Range (1, 4) > actionCounter) {
					if (animalData.box.IsEquipmentFilled(RoomEquipmentType.water)) {
						SetState(AnimalState.drink);
					} else {
						SetState(AnimalState.idle);
					}
				} else {
					GotoRandom ();
				}
				break;
			case AnimalTargetType.idle :
				if (UnityEngine.Random.Range (1, 10) > actionCounter) {
					SetState (AnimalState.idle);
				} else {
					GotoRandom ();
				}
				break;
			default :
				GotoRandom ();
				break;
			}
		}
	}
	/** Returns if the animal can immediately be send to other position.*/
	public bool IsReady() {
		// Ready means idle or waiting at the std target, inside, with no move running.
		return (mode==AnimalMode.inside && moveDuration <= 0.0f &&
				   (state==AnimalState.idle || state == AnimalState.waiting) && lastTarget.type==AnimalTargetType.std);
	}

	/** Set the euler angles for target or start position depending on direction to avoid strange viewing angles. */
	protected void SetEulers(Vector3 _diffPos, float _rotY) {
		if (_diffPos == Vector3.zero) {
			trans.eulerAngles = new Vector3(0,_rotY,0);
		} else {
			// Pitch comes from the slope of the step: its horizontal length against its vertical
			// rise. Vector2.Angle returns an unsigned value, so the rise's sign turns a step down
			// the other way from a step up.
			Vector2 vec = new Vector2(Mathf.Sqrt(_diffPos.x * _diffPos.x + _diffPos.z * _diffPos.z), _diffPos.y);
			trans.eulerAngles = new Vector3(Mathf.Sign(vec.y) * Vector2.Angle(Vector2.right, vec), _rotY, 0);
		}
	}
	public void SetSpeed(float _speedValue, float _speedAnimator ) {
		animator.speed = _speedAnimator;
		animator.SetFloat("speed", _speedValue);
	}
}
