/*
 * Runs a stroking minigame: a drag that starts on the animal enables stroking, and each drag event
 * that still hits the animal adds elapsed time and scaled pointer distance. Once both totals reach
 * their minimums the player gets XP, the quest system and the animal are notified, and releasing
 * the drag then finishes the minigame. Particles follow the hit point while stroking, and Update
 * fades a sound in and out with them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MinigameStroke : IMinigame
{
  [SerializeField] protected ParticleSystem particles;
  /// <summary>
  /// Pointer deltas are divided by screen size and scaled per axis; with the defaults, a drag
  /// across the full screen width counts as 360 units and a full-height drag as only 1.
  /// </summary>
  [SerializeField] protected Vector2 dragFactor = new Vector2(360f, 1f);
  /// <summary>
  /// With the default dragFactor, horizontal movement of about 1/180 of the screen width reaches
  /// this minimum.
  /// </summary>
  [SerializeField] protected float minRelDistanceToComplete = 2f;
  [SerializeField] protected float minSecondsToComplete     = 2f;
  [SerializeField] protected float particleStayTime = 0.5f;

  [SerializeField] protected float audioFadeSpeedIn  = 2.0f;
  [SerializeField] protected float audioFadeSpeedOut = 0.5f;

  private bool   done;
  private float  strokeTime;
  private float  strokeDistance;
  private float  inactiveTime;
  private AudioSource audioSource;

  public void Awake()
  {
    SceneInput.onDragBegin += OnDragBegin;
    SceneInput.onDrag      += OnDrag;
    SceneInput.onDragEnd   += OnDragEnd;

    audioSource = GetComponent<AudioSource>();
    if(audioSource != null)
    {
      audioSource.volume    = 0.0f;
    }

    Debug.Log("Start Minigame Examination");
    base.Awake();
  }


  public void Update()
  {
    // inactiveTime is reset only by a drag event that hits the animal, so particles stop once no
    // such hit has occurred for particleStayTime seconds.
    inactiveTime += Time.deltaTime;
    if(inactiveTime > particleStayTime)
    {
      UpdateParticles(false);
    }

    if (Options.playSounds)
    {
      if (particles.isEmitting && audioSource.volume < 1.0f)
      {
        if (!audioSource.isPlaying)
        {
          audioSource.Play();
        }

        // At a fade-in speed of 2 the volume rises from 0 to 1 in half a second; the fade-out
        // speed of 0.5 takes two seconds back to 0.
        audioSource.volume = Mathf.Clamp01(audioSource.volume + Time.deltaTime*audioFadeSpeedIn);
      }
      else if (!particles.isEmitting && audioSource.isPlaying)
      {
        audioSource.volume -= Time.deltaTime*audioFadeSpeedOut;

        if(audioSource.volume <= 0.0f)
        {
          audioSource.volume = 0.0f;
          audioSource.Stop();
        }
      }
    }

    base.Update();
  }


  public override void Init(TherapyID _therapy, bool _teleported)
  {
    CamControl.SetMode(CamMode.move, new MovePosition(Room.selected.GetStrokeCamTarget()));
    Room.selected.animal.animalObjects.EnableCollider(AnimalObjectPosition.stroke, true);
    done       = false;
    dragActive = false;
    Room.selected.animal.SetStroke(dragActive);
    base.Init(_therapy, _teleported);
  }


  public void OnDestroy()
  {
    SceneInput.onDragBegin -= OnDragBegin;
    SceneInput.onDrag      -= OnDrag;
    SceneInput.onDragEnd   -= OnDragEnd;
    // The camera returns to the room's default target only after a completed stroke.
    if(done)
    {
      CamControl.SetMode(CamMode.move, new MovePosition(Room.selected.GetCamTarget()), 0.5f);
    }

    base.OnDestroy();
  }


  public void OnDragBegin(PointerEventData _data, IClickable _obj)
  {
    List<RaycastResult> results = new List<RaycastResult>();
    EventSystem.current.RaycastAll(_data, results);
    if (results == null || results.Count < 1 || (results.Count == 1 && results[0].gameObject == SceneInput.instanceGameObject))
    {
      GameObject obj = SceneInput.Raycast(_data.position, Game.layerMaskAnimal);
      if (obj != null && obj.GetComponent<AnimalObject>() != null)
      {
        dragActive = true;
        Room.selected.animal.SetStroke(dragActive);
        strokeTime = 0f;
        strokeDistance = 0f;
      }
    }
  }


  public void OnDrag(PointerEventData _data, IClickable _obj)
  {
    if(dragActive)
    {
      Vector2 delta = new Vector2(_data.delta.x * dragFactor.x / Screen.width, _data.delta.y * dragFactor.y / Screen.height);
      GameObject obj = SceneInput.Raycast(_data.position, Game.layerMaskAnimal, ref hitInfo);
      if (obj != null && obj.GetComponent<AnimalObject>() != null)
      {
        // Time accumulates only on frames that deliver a drag event over the animal, so holding
        // still does not count toward minSecondsToComplete.
        strokeTime += Time.deltaTime;
        strokeDistance += delta.magnitude;
        inactiveTime = 0f;
        UpdateParticles(true);
      }

      // done makes the reward, quest action and OnStrokeDone happen once, even while stroking
      // continues.
      if (!done && strokeTime >= minSecondsToComplete && strokeDistance >= minRelDistanceToComplete)
      {
        UIRewards.Add(FlyingObjectType.xp, rewardXP, _data.position);
        QuestSystem.OnAction(ActionType.stroke, Room.selected.animal);
        Room.selected.animal.OnStrokeDone();
        done = true;
      }
    }
  }


  public void OnDragEnd(PointerEventData _data, GameObject _objTarget, IClickable _obj)
  {
    if(dragActive)
    {
      dragActive = false;
      Room.selected.animal.SetStroke(dragActive);
      particles.Stop();

      // Finishing waits for the release, so the player can keep stroking after the thresholds are
      // met.
      if(done)
      {
        Debug.Log("Minigame done!");
        MinigameManager.DelayedDestruction(delayedDestructable);
        MinigameManager.OnMinigameFinished(__therapy, true, false, true);
      }
    }
  }


  public void UpdateParticles(bool _active)
  {
    if(!_active)
    {
      if(particles.isEmitting)
      {
        particles.Stop();
      }
    }
    else
    {
      if(!particles.isEmitting)
      {
        particles.Play();
      }
      particles.transform.position = hitInfo.point;
    }
  }
}
