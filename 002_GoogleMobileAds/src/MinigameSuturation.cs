/*
 * Runs a suturing minigame on top of the item-drop flow: dropping the tool on the animal moves the
 * camera to the docking target, and when the transition finishes the player stitches by dragging
 * back and forth between a left and a right collider. Each switch between colliders raises the
 * stitch count, which drives the animator and a progress hint, and releasing before the third
 * stitch resets it to 0. Animator events swap the wound material per stitch, and after the third a
 * done event awards XP and finishes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;

public class MinigameSuturation : MinigameSimpleItemDrop
{
  [SerializeField] protected AnimalObjectType    dockingPositionType;
  [SerializeField] protected AnimalObjectPosition   dockingPosition;
  [SerializeField] protected string               locaHint2;
  [SerializeField] protected Animator             animator;
  [SerializeField] protected Transform            dockingPoint;
  [SerializeField] protected Collider             colLeft;
  [SerializeField] protected Collider             colRight;
  [SerializeField] protected Transform            center;
  [SerializeField] protected Transform            direction;
  /// <summary>
  /// Indexed 0 to 3: entry 0 is the unstitched wound set on reset, and entries 1 to 3 are applied
  /// by the stitch1 to stitch3 animator events.
  /// </summary>
  [SerializeField] protected Symptom[]            stitchMaterials;
  [SerializeField] protected float                pitchPerStitch = 0.2f;
  private Collider lastCollider;
  private int      numStitches;

  protected void Awake()
  {
    SceneInput.onPointerDown += OnPointerDown;
    SceneInput.onPointerUp   += OnDragEnd;
    SceneInput.onDragBegin   += OnDrag;
    SceneInput.onDrag        += OnDrag;

    Debug.Log("Start Minigame Suturation");
    base.Awake();
  }


  protected void OnDestroy()
  {
    SceneInput.onPointerDown -= OnPointerDown;
    SceneInput.onPointerUp   -= OnDragEnd;
    SceneInput.onDragBegin   -= OnDrag;
    SceneInput.onDrag        -= OnDrag;
    // Unsubscribing here covers destruction before the camera transition completes, since
    // OnCamAtTarget removes itself only when it runs.
    CamControl.onTransitionFinished -= OnCamAtTarget;
    base.OnDestroy();
  }


  public override void Init(TherapyID _therapy, bool _teleported)
  {
    CameraTarget target = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, dockingPosition);
    Game.SetAsParentAndReset(dockingPoint, target.transform);

    // Fewer than four entries only logs an error, and Init continues.
    if (stitchMaterials.Length < 4)
    {
      Debug.LogError("MinigameSuturation.Init - not 4 stitch materials!");
    }

    dockingPoint.gameObject.SetActive(false);

    idleCounter = helpDelay;
    SetDrag(false);
    colLeft.gameObject.SetActive(false);
    colRight.gameObject.SetActive(false);

    SetPhase(MinigamePhase.waitForItem);
    SetStitch(0, false);

    if (dockingPoint != null && dockingPoint.gameObject != null)
    {
      delayedDestructable = dockingPoint.gameObject;
    }

    base.Init(_therapy, _teleported);
  }


  public override void OnItemDrop(Item _item, Vector3 _mousePos, DropTargetType _uiTarget)
  {
    if (_uiTarget != DropTargetType.inventory)
    {
      // When the item has a target position, a drop that misses the animal, or hits an object
      // without AnimalObject, fails instead of starting.
      if (__itemTargets != null && __itemTargets.Length > 0 && __itemTargets[0] != AnimalObjectPosition.undef)
      {
        GameObject obj = SceneInput.Raycast(_mousePos, Game.layerMaskAnimal);
        if (obj == null)
        {
          OnFailed();
          return;
        }
        if (obj.GetComponent<AnimalObject>() == null)
        {
          OnFailed();
          return;
        }
      }

      SetDrag(false);

      Room.selected.animal.animalObjects.EnableAllColliders(false);
      CameraTarget target = Room.selected.animal.animalObjects.GetObjectComponent<CameraTarget>(dockingPositionType, dockingPosition);
      // Until the transition ends the phase is waitForCam, in which presses are ignored;
      // OnCamAtTarget then switches to waitForPlayer.
      CamControl.SetMode(CamMode.move, target, 0.5f);
      CamControl.onTransitionFinished += OnCamAtTarget;

      Inventory.Cleanup();

      dockingPoint.gameObject.SetActive(true);
      SetPhase(MinigamePhase.waitForCam);
      usedItem       = _item.variation;
      startItemSound = true;
    }
  }


  public void OnPointerDown(PointerEventData _data, IClickable _obj)
  {
    // A press during an active drag is ignored so it cannot replace lastCollider mid-stroke.
    if (dragActive)
    {
      return;
    }

    List<RaycastResult> results = new List<RaycastResult>();
    EventSystem.current.RaycastAll(_data, results);
    if (results == null || results.Count < 1 || (results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject))
    {
      GameObject obj = SceneInput.Raycast(_data.position, MinigameManager.layerMask);

      if (phase == MinigamePhase.waitForPlayer)
      {
        if (obj != null)
        {
          // The pressed collider becomes the starting side, so moving from it to the other
          // collider counts as the first stitch.
          if (lastCollider       == null || obj != lastCollider.gameObject)
          {
            lastCollider = obj.GetComponent<Collider>();
          }
        }
        SetDrag(true);
        ShowHelp(false);
      }
    }
  }

  public void OnDrag(PointerEventData _data, IClickable _obj)
  {
    if (dragActive)
    {
      GameObject obj = SceneInput.Raycast(_data.position, MinigameManager.layerMask, ref hitInfo);
      if (obj != null)
      {
        // Entering a collider other than the last counts one stitch, and _left tells whether the
        // one just left was colLeft; pressing left and dragging right gives stitch 1 with
        // leftFirst true, back left gives 2, right again gives 3.
        if (lastCollider       == null || obj != lastCollider.gameObject)
        {
          if (lastCollider != null)
          {
            SetStitch(numStitches+1, lastCollider == colLeft);
          }
          lastCollider = obj.GetComponent<Collider>();
        }
      }
    }
  }


  public void OnDragEnd(PointerEventData _data, IClickable _obj)
  {
    SetStitch(0, false);
    SetDrag(false);
  }


  protected void SetStitch(int _num, bool _left)
  {
    // Once three stitches are reached the count is locked, so the reset to 0 on release no longer
    // undoes a finished suture.
    if (numStitches >= 3)
    {
      return;
    }

    numStitches = _num;

    if (numStitches == 0)
    {
      Room.selected.animal.SetSymptomMaterial(stitchMaterials[0]);
    }
    else if (numStitches == 1)
    {
      animator.SetBool("leftFirst", _left);
    }
    else if (numStitches == 3)
    {
      SetPhase(MinigamePhase.waitForRemoval);
    }

    // Two stitches, for example, show 0.67 and the label 2/3.
    MinigameUI.ShowHintProgress(numStitches/3f, numStitches+"/3");

    animator.SetInteger("stitch", numStitches);
  }


  protected void SetDrag(bool _drag)
  {
    if (_drag)
    {
      idleCounter = 0.0f;
    }
    dragActive = _drag;
  }


  public void OnCamAtTarget()
  {
    CamControl.onTransitionFinished -= OnCamAtTarget;

    SetPhase(MinigamePhase.waitForPlayer);
  }


  private void SetPhase(MinigamePhase _phase)
  {
    phase = _phase;
    switch (_phase)
    {
      case MinigamePhase.waitForItem:
      {
        break;
      }

      case MinigamePhase.waitForPlayer:
      {
        ShowHelp(true);
        MinigameUI.ShowHintProgress(0, "0/3");
        break;
      }

      case MinigamePhase.waitForRemoval:
      {
        MinigameUI.HideHint();
        break;
      }
    }

    // The stitch colliders are active only while waiting for the player, so they switch off when
    // the third stitch moves the phase to waitForRemoval.
    colLeft.gameObject.SetActive(phase == MinigamePhase.waitForPlayer);
    colRight.gameObject.SetActive(phase == MinigamePhase.waitForPlayer);
  }


  public override void OnEvent(MinigameAnimatorEventType _event)
  {
    switch (_event)
    {
      case MinigameAnimatorEventType.done:
      {
        if (phase == MinigamePhase.waitForRemoval)
        {
          Vector2 pos = Camera.main.WorldToScreenPoint(center.position);
          UIRewards.Add(FlyingObjectType.xp, rewardXP, pos);
          OnFinish();
          // Setting done after OnFinish keeps a repeated done event from awarding XP again.
          phase = MinigamePhase.done;
        }
        break;
      }

      case MinigameAnimatorEventType.stitch1:
      {
        // Each event checks the count, so an event for a stitch not yet reached, or after a reset
        // to 0, leaves the material unchanged.
        if (numStitches >= 1)
        {
          Room.selected.animal.SetSymptomMaterial(stitchMaterials[1]);
          PlayStitchSound(0);
        }
        break;
      }

      case MinigameAnimatorEventType.stitch2:
      {
        if (numStitches >= 2)
        {
          Room.selected.animal.SetSymptomMaterial(stitchMaterials[2]);
          PlayStitchSound(1);
        }
        break;
      }

      case MinigameAnimatorEventType.stitch3:
      {
        if (numStitches >= 3)
        {
          Room.selected.animal.SetSymptomMaterial(stitchMaterials[3]);
        }
        break;
      }
    }
  }

  protected void PlayStitchSound(int _stitch)
  {
    if (!Options.playSounds)
      return;

    AudioSource audio = GetComponent<AudioSource>();
    if (audio != null)
    {
      audio.loop  = false;
      // With the default pitchPerStitch of 0.2, the first stitch sound plays at pitch 1.0 and the
      // second at 1.2; the third stitch plays no sound.
      audio.pitch = 1.0f +_stitch*pitchPerStitch;
      audio.Play();
    }
  }
}
