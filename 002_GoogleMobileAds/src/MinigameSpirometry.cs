/*
 * Runs a spirometry minigame in which the player sets a slider by pressing or dragging on a plane
 * and tries to hit a target value. Init picks the target and the ball clip, freezes the slider
 * animation at its start and docks the props at the animal. Pointer input feeds SetDrag, which
 * maps the hit height on the plane to the slider position. Releasing within targetRange of the
 * target grants XP and plays success particles, and Update ends the minigame once those particles
 * have died out.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MinigameSpirometry : IMinigame
{
  /// <summary>
  /// Largest gap allowed between the released slider value and the target; with a target of 0.5, a
  /// release at 0.46 passes and one at 0.56 does not.
  /// </summary>
  [SerializeField] protected float            targetRange = 0.05f;
  [SerializeField] protected SpirometryDataset[]   datasets;
  [SerializeField] protected AnimationClip    clipGood;
  [SerializeField] protected float            targetValueGood;
  [SerializeField] protected Symptom          symptomToHide;
  [SerializeField] protected GameObject       objPlane;
  [SerializeField] protected Animation        animationBall;
  [SerializeField] protected Animation        animationSlider;
  [SerializeField] protected Transform        dockingPoint;
  [SerializeField] protected ParticleSystem   particlesSuccess;
  [SerializeField] protected Transform        helpCenter;

  private float   targetValue;
  private float   currentValue;
  private Vector3 hitRel;
  private bool    hasPneumonia;
  private string  ballAniName;


  protected void Awake()
  {
    // Pointer down is routed to OnDrag as well, so a single tap on the plane sets the slider
    // without a drag.
    SceneInput.onPointerDown += OnDrag;
    SceneInput.onPointerUp   += OnDragEnd;
    SceneInput.onDragBegin   += OnDrag;
    SceneInput.onDrag        += OnDrag;

    Debug.Log("Start MinigameWeigh");

    base.Awake();
  }


  protected void OnDestroy()
  {
    SceneInput.onPointerDown -= OnDrag;
    SceneInput.onPointerUp   -= OnDragEnd;
    SceneInput.onDragBegin   -= OnDrag;
    SceneInput.onDrag        -= OnDrag;

    base.OnDestroy();
  }


  public override void Init(TherapyID _therapy, bool _teleported)
  {
    hasPneumonia = Room.selected.animal.curSymptoms.Contains(Symptom.spirometry_pneumonia);

    if (hasPneumonia)
    {
      // Random.Range with ints excludes the upper bound, so three datasets give an index of 0 to
      // 2; the array needs at least one entry whenever the pneumonia symptom is present.
      int len    = datasets.Length;
      int rndIdx = Random.Range(0, len);

      targetValue = datasets[rndIdx].value;
      ballAniName = datasets[rndIdx].clipName;
    }
    else
    {
      targetValue = targetValueGood;
      ballAniName = clipGood.name;
    }

    currentValue = 0.0f;

    // Speed zero keeps the slider clip from advancing by itself, so its pose follows only the
    // normalizedTime written in SetDrag; Sample applies the start pose at once.
    animationSlider[animationSlider.clip.name].speed          = 0.0f;
    animationSlider.Play();
    animationSlider[animationSlider.clip.name].normalizedTime = 0.0f;
    animationSlider.Sample();

    CameraTarget target = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.spirometryPosition, AnimalObjectPosition.animal);
    Game.SetAsParentAndReset(dockingPoint, target.transform);

    CamControl.SetMode(CamMode.move, target);

    SetPhase(MinigamePhase.waitForPlayer);
    // Starts the idle counter at helpDelay, while SetDrag(true) resets it to 0 when the player grabs
    // the plane.
    idleCounter = helpDelay;
    SetDrag(false);

    if (dockingPoint != null && dockingPoint.gameObject != null)
    {
      delayedDestructable = dockingPoint.gameObject;
    }

    base.Init(_therapy, _teleported);
  }


  public void OnDrag(PointerEventData _data, IClickable _obj)
  {
    List<RaycastResult> results = new List<RaycastResult>();
    EventSystem.current.RaycastAll(_data, results);
    // Only proceeds when no UI element other than the scene input object was hit, so presses on
    // overlaid UI do not move the slider.
    if (results == null || results.Count < 1 || (results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject))
    {
      GameObject obj = SceneInput.Raycast(_data.position, MinigameManager.layerMask, ref hitInfo);
      if (obj != null)
      {
        // Every pointer-down, drag-begin and drag event on the plane during waitForPlayer calls
        // SetDrag(true), so the slider follows the pointer continuously.
        if (phase == MinigamePhase.waitForPlayer && obj == objPlane)
        {
          SetDrag(true);
          ShowHelp(false);
        }
      }
    }
  }


  protected void Update()
  {
    // IsAlive(true) also checks child particle systems; without particles the minigame completes
    // on the next frame.
    if (phase == MinigamePhase.waitForRemoval)
    {
      if (particlesSuccess == null || !particlesSuccess.IsAlive(true))
      {
        SetPhase(MinigamePhase.done);
      }
    }
    base.Update();
  }


  public void OnDragEnd(PointerEventData _data, IClickable _obj)
  {
    SetDrag(false);
  }


  protected void SetDrag(bool _drag)
  {
    // Outside waitForPlayer both grabbing and releasing are ignored, so the result cannot change
    // after success.
    if(phase != MinigamePhase.waitForPlayer)
      return;

    if (_drag)
    {
      idleCounter = 0.0f;
      hitRel                                                    = objPlane.transform.InverseTransformPoint(hitInfo.point);
      // The hit point in the plane's local space is offset by 0.5, so a local y of -0.5 to 0.5
      // maps to 0 to 1; for example y = 0.2 gives 0.7, and y = -0.6 clamps to 0.
      currentValue                                              = Mathf.Clamp01(0.5f + hitRel.y);
      animationSlider[animationSlider.clip.name].normalizedTime = currentValue;
    }
    else
    {
      // Checked on every release against the value from the last grab; a miss keeps waitForPlayer
      // so the player can try again.
      if (Mathf.Abs(currentValue - targetValue) < targetRange)
      {
        SetPhase(MinigamePhase.waitForRemoval);
      }
    }
    dragActive = _drag;
  }


  private void SetPhase(MinigamePhase _phase)
  {
    phase = _phase;
    switch (_phase)
    {
      case MinigamePhase.waitForPlacement:
      {
        break;
      }

      case MinigamePhase.waitForPlayer:
      {
        ShowHelp(true);
        break;
      }

      case MinigamePhase.waitForPicture:
      {
        ShowHelp(false);
        break;
      }

      case MinigamePhase.waitForRemoval:
      {
        UIRewards.Add(FlyingObjectType.xp, rewardXP);

        if(particlesSuccess!=null)
        {
          particlesSuccess.Play();
        }
        break;
      }

      case MinigamePhase.done:
      {
        Room.selected.animal.LeaveMinigameState(false);
        Debug.Log("Minigame done!");
        break;
      }
    }
  }


  public override void OnAnimalEvent(AnimalAnimEventType _event)
  {
    // Plays the ball clip Init chose, healthy or from a pneumonia dataset, for any animal event.
    animationBall.Play(ballAniName);
  }
}
