/*
 * Drives the action button bar for the selected animal. Init gathers the child ActionButton
 * components into an array indexed by their type and hides them. Show and Update then decide from
 * the selected room and its animal which buttons are visible, clickable and highlighted. Awake
 * stores the single instance so that the static UpdateButtons, ShowButton, HighlightButton and
 * SetTherapy can reach it, which means they need Awake to have run first. A press goes to
 * OnAction, which starts a minigame or changes the UI state, then plays a sound and records
 * selectedAction. Helper status events switch the helper markers on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionButtons : UIGroup
{
  [SerializeField]
  protected Image bgMainButtons;
  [SerializeField]
  protected AnimationClip aniButtonStd;
  [SerializeField]
  protected HelperMarker[] helperMarker;
  [SerializeField]
  protected RectTransform posStatusIcons;
  [SerializeField]
  protected AnimationClip aniButtonHightlight;

  /// <summary>
  /// Set in Awake; every static member dereferences it, so calling one before Awake throws a
  /// NullReferenceException.
  /// </summary>
  protected static ActionButtons instance = null;
  /// <summary>
  /// Seconds gathered by Update while a box with an animal is selected. It is reset only after
  /// passing one second, not when the selection changes, so the first refresh after a switch can
  /// come early.
  /// </summary>
  private float counter = 0f;

  public static Vector2 statusIconsOrigin { get { return instance.posStatusIcons.position; } }
  public static ActionButtonType selectedAction { get; protected set; }

  protected bool activated = false;

  /// <summary>
  /// Indexed by (int)ActionButtonType, and COUNT sizes both arrays so each type has a slot. Slots
  /// stay null for types with no child button, and every accessor checks for that.
  /// </summary>
  ActionButton[] buttons = new ActionButton[(int)ActionButtonType.COUNT];
  /// <summary>
  /// The last highlight state per type, so HighlightButton restarts an animation only when the
  /// state actually changes.
  /// </summary>
  bool[] buttonHighlighted = new bool[(int)ActionButtonType.COUNT];

  void Awake()
  {
    instance = this;
    // The event is static, so OnDestroy must remove this handler or the event would keep calling a
    // destroyed object.
    Helpers.OnStatusChange += OnHelperStatusChanged;
  }
  void OnDestroy()
  {
    Helpers.OnStatusChange -= OnHelperStatusChanged;
  }
  // Use this for initialization
  public override void Init()
  {
    // Passing true includes inactive children. If two children share a type, the later one
    // overwrites the slot. All buttons start hidden until UpdateButtons shows them.
    ActionButton[] btns = GetComponentsInChildren<ActionButton>(true);
    for (int i = 0; i < btns.Length; ++i)
    {
      buttons[(int)(btns[i].type)] = btns[i];
      buttons[(int)(btns[i].type)].gameObject.SetActive(false);
    }
    Reset();
    base.Init();
  }

  public override void Reset()
  {
    base.Reset();
  }


  public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
  {
    base.Show(_show, _newState, _lastState, _instant);

    if (_show)
    {
      UpdateButtons(true);
      // OnHelperStatusChanged does not read its arguments, so passing undef simply refreshes every
      // helper marker.
      OnHelperStatusChanged(HelperType.undef, true);
    }
  }

  public static void UpdateButtons(bool _updateHghtlights)
  {
    if(_updateHghtlights)
    {
      // A full pass hides every button first, so only the ones shown below stay visible. With
      // false, visibility from the last full pass is kept apart from the buttons shown again
      // below.
      for (int i = 0; i < instance.buttons.Length; ++i)
      {
        if (instance.buttons[i] != null)
        {
          instance.buttons[i].gameObject.SetActive(false);
        }
      }
    }

    // Buttons count as activated only for a box with an animal while the UI is active; Update calls
    // UpdateButtons(true) again while this is set, so the buttons are cleared once the UI or the
    // selection goes away.
    instance.activated = instance.uiActive && Room.selected != null && Room.selected.animal != null && 
      Room.selected.roomType == RoomType.box;

    // The background image is visible exactly while activated is true.
    instance.bgMainButtons.enabled = instance.activated;

    if (instance.uiActive && Room.selected != null && Room.selected.animal != null)
    {
      //box
      if (Room.selected.roomType == RoomType.box)
      {
        // Equipment buttons are always shown but clickable only while that equipment is not
        // filled.
        ShowButton(ActionButtonType.giveFood, true, !Room.selected.IsEquipmentFilled(RoomEquipmentType.food));
        ShowButton(ActionButtonType.giveWater, true, !Room.selected.IsEquipmentFilled(RoomEquipmentType.water));
        ShowButton(ActionButtonType.clean, true, !Room.selected.IsEquipmentFilled(RoomEquipmentType.clean));
        // Treat, flap and stroke are clickable only while the animal is inside its box.
        ShowButton(ActionButtonType.giveTreat, true, !Room.selected.animal.IsOutsideBox());
        ShowButton(ActionButtonType.flap, true, !Room.selected.animal.IsOutsideBox());
        ShowButton(ActionButtonType.stroke, true, !Room.selected.animal.IsOutsideBox());
      }

      //common
      ShowButton(ActionButtonType.therapy, Room.selected.animal.IsReady(), true);
      // The therapy visibility set just above is overridden next by SetTherapy. That call shows or
      // hides the button from the animal's next therapy, or from the standard wait therapy when
      // Facility reports the next one is not possible.
      ShowButton(ActionButtonType.clipboard, instance.CheckClipboard(), true);

      //on/off highlight (do not with static calls)
      //therapy
      bool therapyShown = SetTherapy(Facility.IsNextTherapyPossibile(Room.selected.animal) ?
        Diseases.therapies[(int)Room.selected.animal.nextTherapy] : Diseases.therapies[(int)TherapyID.wait_standard]);
      // Update's once-per-second call passes false. The therapy sprite and visibility are then
      // refreshed, but no highlight animation is touched.
      if(_updateHghtlights)
      { 
        HighlightButton(ActionButtonType.therapy, therapyShown);

        // Only one button is highlighted at a time, in priority order therapy, water, food, clean.
        // Once a button lights up, noneHighlighted becomes false and the later buttons are turned
        // off.
        // Example: with water filled and food empty, food lights up and clean does not.
        bool noneHighlighted = !therapyShown;
        //other buttons
        noneHighlighted = !HighlightButton(ActionButtonType.giveWater, !Room.selected.IsEquipmentFilled(RoomEquipmentType.water) && noneHighlighted) && noneHighlighted;
        noneHighlighted = !HighlightButton(ActionButtonType.giveFood, !Room.selected.IsEquipmentFilled(RoomEquipmentType.food) && noneHighlighted) && noneHighlighted;
        noneHighlighted = !HighlightButton(ActionButtonType.clean, !Room.selected.IsEquipmentFilled(RoomEquipmentType.clean) && noneHighlighted) && noneHighlighted;

        // A full pass always puts stroke and treat back to the standard animation.
        HighlightButton(ActionButtonType.stroke, false);
        HighlightButton(ActionButtonType.giveTreat, false);
      }
    }
    else if (instance.uiActive)
    {
      // Reached when the UI is active but no room is selected or the room holds no animal.
      Debug.LogWarning("ActionButtons.UpdateButtons - no animal in selected room!");
    }
  }

  /// <summary>
  /// The switch runs before the null checks below, so minigames and the clipboard state start even
  /// without a selected animal. The flap case works only on box rooms, which it casts to AnimalBox.
  /// </summary>
  public void OnAction(ActionButton _button)
  {
    //performing task
    switch (_button.type)
    {
      case ActionButtonType.giveFood:
        MinigameManager.StartMinigame(TherapyID.giveFood);
        break;
      case ActionButtonType.giveWater:
        MinigameManager.StartMinigame(TherapyID.giveWater);
        break;
      case ActionButtonType.giveTreat:
        MinigameManager.StartMinigame(TherapyID.giveTreat);
        break;
      case ActionButtonType.clean:
        MinigameManager.StartMinigame(TherapyID.cleanBox);
        break;
      case ActionButtonType.flap:
        if (Room.selected.roomType == RoomType.box)
        {
          ((AnimalBox)Room.selected).OnFlap();
        }
        break;
      case ActionButtonType.stroke:
        MinigameManager.StartMinigame(TherapyID.stroke);
        break;
      case ActionButtonType.clipboard:
        UISystem.SetState(UIStateID.clipboard, UIStateStyle.standard);
        break;
      case ActionButtonType.therapy:
        if (Room.selected == null)
        {
          Debug.LogError("ActionButtons.OnAction - no room selected!");
        }
        else if (Room.selected.animal == null)
        {
          Debug.LogError("ActionButtons.OnAction - no animal in selected room!");
        }
        else
        {
          Room.selected.animal.OnTherapyButton();
        }
        break;
      default:
        break;
    }

    // The sound and selectedAction are set only when a room with an animal is selected; the action
    // in the switch has run either way.
    if (Room.selected == null)
    {
      Debug.LogError("ActionButtons.OnAction - no room selected!");
      return;
    }
    else if (Room.selected.animal == null)
    {
      Debug.LogError("ActionButtons.OnAction - no animal in selected room!");
      return;
    }

    //play sound
    Game.PlaySound(_button.type == ActionButtonType.clipboard ? SoundType.page : SoundType.button);
    selectedAction = _button.type;
  }

  /// <summary>
  /// _show sets whether the GameObject is active and _enabled sets whether it is clickable. A type
  /// without a button is skipped silently.
  /// </summary>
  public static void ShowButton(ActionButtonType _btnType, bool _show, bool _enabled)
  {
    if (instance.buttons[(int)_btnType] != null)
    {
      instance.buttons[(int)_btnType].button.interactable = _enabled;
      instance.buttons[(int)_btnType].gameObject.SetActive(_show);
    }
  }
  /// <summary>
  /// Swaps the button's Animation clip between the highlight and standard clips, playing it only on
  /// a change of state. It returns _highlight unchanged so UpdateButtons can chain the result. The
  /// state is stored even when the button or its Animation is missing.
  /// </summary>
  public static bool HighlightButton(ActionButtonType _btnType, bool _highlight)
  {
    Animation a = null;
    if (instance.buttons[(int)_btnType] != null)
    {
      a = instance.buttons[(int)_btnType].GetComponent<Animation>();
    }

    if (a != null)
    {
      a.clip = _highlight ? instance.aniButtonHightlight : instance.aniButtonStd;
    }

    if (a != null && instance.buttonHighlighted[(int)_btnType] != _highlight)
    {
      a.Play();
    }

    instance.buttonHighlighted[(int)_btnType] = _highlight;
    return _highlight;
  }

  /// <summary>
  /// Returns false without touching the button when the therapy is null or there is no therapy
  /// button. The button is hidden for undef and none therapies, and for wait therapies in box rooms
  /// only. Example: a box whose animal must wait gives false, so UpdateButtons leaves therapy unlit
  /// and may light water instead.
  /// </summary>
  public static bool SetTherapy(Therapy _therapy)
  {
    if(_therapy == null)
    {
      return false;
    }

    if (instance.buttons[(int)ActionButtonType.therapy] != null)
    {
      //therapy can be also "wait", so better to check it explicitly before hide button
      bool show = (_therapy.type != TherapyType.undef) &&
        (_therapy.type != TherapyType.none) &&
        !(Room.selected.roomType == RoomType.box && _therapy.type == TherapyType.wait);

      // Whenever it exists, the therapy button is left clickable, whether shown or not.
      instance.buttons[(int)ActionButtonType.therapy].button.interactable = true;
      if (instance.buttons[(int)ActionButtonType.therapy].gameObject.activeSelf != show)
      {
        instance.buttons[(int)ActionButtonType.therapy].gameObject.SetActive(show);
      }

      // The sprites change only when the therapy has a normal sprite; otherwise the previous
      // therapy's images stay.
      if (show && _therapy.buttonNormal != null)
      {
        instance.buttons[(int)ActionButtonType.therapy].button.image.sprite = _therapy.buttonNormal;
        //spriteState should be set too to get both images correct, otherwise will work only the image with the latter set
        SpriteState state = new SpriteState();
        state.pressedSprite = _therapy.buttonHighlight;
        state.highlightedSprite = _therapy.buttonHighlight;
        instance.buttons[(int)ActionButtonType.therapy].button.spriteState = state;
      }
      return show;
    }
    return false;
  }
  public void Update()
  {
    // Base.Update is skipped while the UI is inactive or nothing is selected.
    if (!uiActive || Room.selected == null)
    {
      if (instance.activated)
      {
        UpdateButtons(true);
      }
      return;
    }

    if (Room.selected.roomType == RoomType.box && Room.selected.animal != null)
    {
      counter += Time.deltaTime;
      if (counter > 1f)   //once per second
      {
        counter = 0f;
        UpdateButtons(false);   //update equipment highlight and therapy button only
      }
    }
    else if (Room.selected.animal != null)
    {
      // Rooms other than boxes refresh only the therapy and clipboard buttons, and they do it
      // every frame instead of once per second.
      ShowButton(ActionButtonType.therapy, Room.selected.animal.IsReady(), true);
      ShowButton(ActionButtonType.clipboard, CheckClipboard(), true);
    }

    base.Update();
  }
  protected bool CheckClipboard()
  {      
    // The clipboard is offered for a ready animal whose next therapy is not an examination.
    // Room.selected and its animal must be non-null, which both callers check first.
    return Room.selected.animal.IsReady() && !(Diseases.GetType(Room.selected.animal.nextTherapy) == TherapyType.examination);
  }

  public static void ShowStatusIcon()
  {
  }

  /// <summary>
  /// Updates the helper markers when the status of a helper changes.
  /// </summary>
  /// <param name="_type">Type of the helper.</param>
  /// <param name="_hired">True if the helper was hired, false if fired.</param>
  public void OnHelperStatusChanged(HelperType _type, bool _hired)
  {
    // The markers keep their last state while the UI is inactive or no animal is selected.
    // Otherwise each marker shows whether its helper type works on the selected animal's id.
    if (!uiActive || Room.selected == null || Room.selected.animal == null)
    {
      return;
    }

    for (int i = 0; i < helperMarker.Length; ++i)
    {
      helperMarker[i].marker.SetActive(Helpers.IsHelperActiveOnAnimalAction(helperMarker[i].type, Room.selected.animal.id));
    }
  }
}//class
