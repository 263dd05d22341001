/*
 * Runs the UI state machine: each UIStateID maps to a UIStateData listing the UIGroups visible in
 * that state. SetState hides the current groups that the next state lacks. For an animated
 * standard change, the switch waits until OnGroupHidden calls CheckStatesSwitch and no leaving
 * group is still active; otherwise ApplyNextState shows the next groups and commits at once. While
 * currentState differs from nextState a transition is pending, which blocks Escape handling and
 * additive changes. Popups are routed to the PopupManager, and states marked reducePerformance
 * lower the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class UIStateData
{
	public string editorID;
	public UIStateID id;
	public UIGroup[] visibleGroups;
	public bool isGamestate;

    //wenn im eingeblendeten zustand die performance reduziert werden soll
    //sinnvoll bei zustanden wo eine simulation läuft, die sich nicht
    //verändern muss (z.B. klick auf animal im store)
    public bool reducePerformance;

	/// <summary>
	/// Compares references, so a group listed in both states counts as shared and is not hidden in
	/// a switch between them.
	/// </summary>
	public bool Contains(UIGroup _group)
	{
		for(int i=0; i<visibleGroups.Length; i++)
		{
			if(visibleGroups[i] == _group)return true;
		}
		return false;
	}

}

public class UISystem : MonoBehaviour
{
	public EventSystem eventSystem;
	public Canvas canvas;
	[SerializeField] protected UIStateData[] __states;

	/// <summary>
	/// Indexed by (int)UIStateID; a slot is null when no state data has that id.
	/// </summary>
	public static System.Collections.ObjectModel.ReadOnlyCollection<UIStateData> states;
	public UIStateID[] switchOrder;
	public PopupManager popupGroup;
	public UIGroup overlayGroup;

	public GameObject dragItem;
	public Image dragItemImage;

    /// <summary>
    /// The last committed state whose data has isGamestate set.
    /// </summary>
    public static UIStateID currentGamestate{get; protected set;}
	public static UIStateID prevState{get; protected set;}//state before change
	public static UIStateID currentState{get; protected set;}
	public static UIStateID nextState{get; protected set;}
	public static UIStateStyle currentStateChangeStyle{get; protected set;}
	
	public static UIGroup[] groups {get; protected set;}
    public static PopupManager popup {
        get {
            return instance.popupGroup;
        }
    }
	
	private static UISystem instance;
	public static RectTransform rectCanvas;

    private float checkTimer;
    /// <summary>
    /// Seconds until the frame rate is re-evaluated, idle while not above zero; each show or hide
    /// sets 2 s at the standard rate, after which reducePerformance states drop to 20 fps.
    /// </summary>
    private float timerPerformanceChange;
    private int frameRateStd;

	private bool debug;

	void Awake()
	{
		instance = this;

        currentGamestate = UIStateID.undef;
		currentState = UIStateID.undef;
		nextState = UIStateID.undef;
		prevState = UIStateID.undef;

        timerPerformanceChange = -1f;
        frameRateStd = Application.targetFrameRate;

		// States are indexed by their id value, so every UIStateID must be below COUNT; duplicates
		// keep the first entry.
		UIStateData[] toSortStates = new UIStateData[(int)UIStateID.COUNT];

		for(int i=0; i<__states.Length; i++)
		{
			if(toSortStates[(int)__states[i].id] == null)
			{
				toSortStates[(int)__states[i].id] = __states[i];
			}
			else
			{
				Debug.LogError("UISystem.Awake - UIStateID already set: " + __states[i].id.ToString());
			}
		}
		states = new System.Collections.ObjectModel.ReadOnlyCollection<UIStateData>(toSortStates);

		groups = GetComponentsInChildren<UIGroup>(true);

		for(int i=0; i<groups.Length; i++)
		{
			groups[i].gameObject.SetActive(true);
		}
	}
	
	void Start()
	{
		if (canvas != null && eventSystem != null)
		{
			// The drag threshold scales with the canvas: a scale factor of 2.5 gives 10 * 3 = 30
			// pixels.
			eventSystem.pixelDragThreshold = 10*Mathf.CeilToInt(canvas.scaleFactor);
			rectCanvas = canvas.GetComponent<RectTransform>();
		}

		// Additive style passes the guard because both states are still undef, hides nothing and
		// shows start directly.
		SetState(UIStateID.start, UIStateStyle.additive);
		
	}



//Inputs

	void Update ()
	{

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored during a state or overlay transition; otherwise the handlers below
			// are asked in order, the first that consumes the press ends the chain, and the app
			// quits only from the start state.
			if(IsTransitionActive())
			{
				return;
			}
			
			if(CrossPromo.CrossPromo.OnBackButton())return;
				
			if(currentState != nextState)
			{
				return;
			}
			else
			{
					
				if(popup.OnBack())
				{
					return;
				}
				else if(Store.IngameStoreUI.Close())
				{
					return;
				}
				else if(currentState == UIStateID.decoMode && DecoMode.OnBack())
				{
					return ;
				}
				else if(MinigameUI.OnBack())
				{
					return;	
				}
				else if(MinigameManager.OnBack())
				{
					return;	
				}
				else if(Clipboard.OnBack())
				{
					return;	
				}
				else if(Switchable.OnBack())
				{
					return;	
				}
				else if(IngameUI.instance.OnBack())
				{
					return;
				}
				else if(currentState == UIStateID.start)
				{
					Application.Quit();
					return;	
				}
			}
	
		}
		
		
		checkTimer -= Time.deltaTime;
		if(checkTimer < 0f)
		{
			checkTimer = 0.5f;
		}

        if (timerPerformanceChange > 0f){
            
            timerPerformanceChange -= Time.deltaTime;
            if (timerPerformanceChange <= 0f)
            {
                // Runs once, 2 s after the last show or hide, because only SetState and
                // ApplyNextState re-arm the timer.
                Application.targetFrameRate = states[(int)currentState].reducePerformance ? 20 : frameRateStd;
            }
        }

	}

	public static void SetState(UIStateID _state, UIStateStyle _style = UIStateStyle.standard) 
	{
		// An additive change is dropped while a transition is pending; other styles replace
		// nextState even mid-transition.
		if(_style == UIStateStyle.additive && nextState != currentState)
		{
			return;
		}

		// The store is handed to IngameUI and no state changes.
		if(_state == UIStateID.store)
		{
			IngameUI.OnShowStore();
			return;
		}

		nextState = _state;
		currentStateChangeStyle = _style;

		// Missing data only warns; every group of the current state is then hidden.
		if(states[(int)nextState] == null)
		{
			Debug.LogWarning("UISystem: SetState - " + _state.ToString() + " data not found!");
		}
	
		bool animationExpected = false;
        bool instant = (_style == UIStateStyle.instant);
		// Additive changes keep all current groups; other styles hide each current group that the
		// next state lacks.
		if((_style != UIStateStyle.additive && states[(int)currentState] != null) || instant)
        {
			for (int i=0; i<states[(int)currentState].visibleGroups.Length; i++)
			{
				if(states[(int)nextState] == null || !states[(int)nextState].Contains(states[(int)currentState].visibleGroups[i]))
				{
					states[(int)currentState].visibleGroups[i].Show(false, nextState, currentState, instant);
					animationExpected = true;
                    instance.timerPerformanceChange = 2f;
                    Application.targetFrameRate = instance.frameRateStd;
				}
            }
        }

        // Only a standard change with current state data and at least one hidden group waits for
        // OnGroupHidden; switching between two states with the same groups applies at once.
        if (!animationExpected || _style != UIStateStyle.standard || states[(int)currentState] == null || instant)
        {
			instance.ApplyNextState(instant);
        }

	}

	
	public static void Reset()
	{
		UIGroup[]groups = instance.GetComponentsInChildren<UIGroup>(true);
		for(int i=0; i < groups.Length; i++)
		{
			// The overlay group keeps its state across a reset.
			if(groups[i] == instance.overlayGroup)continue;
			groups[i].Reset();
			groups[i].ResetAnimator();
		}
	}


	
	void ApplyNextState(bool _instant)
	{
		
		if(states[(int)nextState] != null)
		{
			if(debug)
			{
				Debug.Log("UISystem.ApplyNextState " + nextState.ToString());
			}
			for (int i=0; i<states[(int)nextState].visibleGroups.Length; i++)
			{
				states[(int)nextState].visibleGroups[i].Show(true, nextState, currentState, _instant);
			}
            timerPerformanceChange = 2f;
            Application.targetFrameRate = frameRateStd;
		}
		else
		{
			Debug.LogError("UISystem.ApplyNextState: next state is null");
			return;
		}

		// Re-applying the current state shows its groups again but leaves prevState unchanged.
		if(currentState != nextState)
		{
			prevState = currentState;
			currentState = nextState;
			if(states[(int)currentState] != null && states[(int)currentState].isGamestate)
			{
				currentGamestate = currentState;
			}
		}
		
	}

	public static void RevertState(bool _setCamFree)
	{
		// prevState holds one step, so two reverts in a row switch back and forth between the same
		// two states.
		SetState(prevState, UIStateStyle.standard);
		if(_setCamFree)
		{
			CamControl.SetFreeMode(false);
		}
	}
	
	public static void OnGroupHidden(UIGroup _group, bool _initialization)
	{
        // Only hides during a pending switch count; initialization hides and the overlay group are
        // ignored.
        if (currentState != nextState && !_initialization && _group != instance.overlayGroup)
        {
            if(instance.debug)
            {
                Debug.Log("UISystem.OnGroupHidden: " + _group.id.ToString());
            }
            instance.CheckStatesSwitch();
        }
	}

	protected bool CheckStatesSwitch()
	{
		if(currentState == nextState)return true;
		if(states[(int)nextState] != null && states[(int)currentState] != null)
		{
			for(int i=0; i<states[(int)currentState].visibleGroups.Length; i++)
			{
				// The switch waits until every group leaving the state is no longer uiActive;
				// groups shared by both states are not waited for.
				if(!states[(int)nextState].Contains(states[(int)currentState].visibleGroups[i]) &&
				  states[(int)currentState].visibleGroups[i].uiActive)
				{
					//animation läuft noch
					return false;
				}
			}
			if(debug)
			{
				Debug.Log("UISystem.CheckStates: apply state " + nextState.ToString());
			}
			for (int i=0; i<states[(int)nextState].visibleGroups.Length; i++)
			{
				states[(int)nextState].visibleGroups[i].Show(true, nextState, currentState, false);
			}
		}
		// When either state has no data, the switch is committed without showing any group.
		prevState = currentState;
		currentState = nextState;
		if(states[(int)currentState] != null && states[(int)currentState].isGamestate)
		{
			currentGamestate = currentState;
		}
		
		return true;
	}

	

	public static void ShowPopup(PopupType _type, string _text, OnPopupButtonDelegate _callback = null)
	{
		// No sprites are passed, so the popup's icons keep what they showed before; an empty text
		// likewise leaves its field unchanged.
		ShowPopup(_type, _text, new Sprite[]{}, _callback);
	}

	public static void ShowPopup(PopupType _type, string _text, Sprite _sprite, OnPopupButtonDelegate _callback = null)
	{
		ShowPopup(_type, new string[]{_text}, new Sprite[]{_sprite}, _callback);
	}

	public static void ShowPopup(PopupType _type, string[] _texts, Sprite _sprite, OnPopupButtonDelegate _callback)
	{
		ShowPopup(_type, _texts, new Sprite[]{_sprite}, _callback);
	}

	public static void ShowPopup(PopupType _type, string _text, Sprite[] _sprites, OnPopupButtonDelegate _callback)
	{
		ShowPopup(_type, new string[]{_text}, _sprites, _callback);
	}

	public static void ShowPopup(PopupType _type, string[] _texts, Sprite[] _sprites, OnPopupButtonDelegate _callback)
	{
		popup.Show(_type, _texts, _sprites, _callback);
	}
	
	
	public static void OverlaySwitch(OverlayType _type, System.Action<bool> _callbackOnOverlaySwitched)
	{
		OverlaySwitcher.Switch(_type, _callbackOnOverlaySwitched);
	}

	public static void SetDragItemData(Sprite _image)
	{
		instance.dragItemImage.sprite = _image;
	}

	public static void ShowDragItem(bool _show, Vector3 _position)
	{
		if(instance == null)
		{
			return;
		}
		instance.dragItem.SetActive(_show);
		instance.dragItem.transform.position = _position ;
	}
	
	public static void GoBackToStart()
	{
		OverlaySwitcher.Switch(OverlayType.standard, instance.OnOverlayToStartmenu);
			
	}
	
	//callback set by overlayswitcher

	public void OnOverlayToStartmenu(bool _done)
	{
		// With _done false the game stops, every group but the overlay is reset and the current
		// state is cleared to undef, while nextState keeps its value.
		if(_done)
		{
			SetState(UIStateID.start, UIStateStyle.standard);
		}
		else
		{
			Game.StopPlaying();
			UISystem.Reset();
			
			CamControl.SetMode(CamMode.menu, CameraTargetType.none, 0f);
			
			currentState = UIStateID.undef;
			currentGamestate = UIStateID.undef;
		}
		
		
	}
	
	public static bool IsTransitionActive()
	{
		return (currentState != nextState) || OverlaySwitcher.transitionActive; 
	}

	
	public void OnNavigationButton(UIStateID _caller, int _direction)
	{
		if(switchOrder == null || switchOrder.Length < 1)
		{
			return;
		}
		
		int index = -1;
		for(int i=0; i<switchOrder.Length; i++){
			if(switchOrder[i] == _caller){
				index = i;
				break;
			}
		}
		
		if(index == -1){
			return;
		}
		
		// With four entries, index 0 and direction -1 give -1 % 4 = -1, which the inner loop wraps
		// to 3; clipboard entries are skipped, and a search that comes back to the caller changes
		// nothing.
		int newIndex = (index + _direction) % switchOrder.Length;
		
		while(newIndex != index)
        {
			while(newIndex < 0)
			{
				newIndex += switchOrder.Length;
			}
			
			UIStateID newState = switchOrder[newIndex];
			if(newState != UIStateID.clipboard)
			{
				break;
			}
			newIndex = (newIndex + _direction) % switchOrder.Length;
		}
		
		if(newIndex != index)
		{
			SetState(switchOrder[newIndex]);
		}
	}
	
	public static Vector2 GetUIPosition(Vector3 _pos)
	{
		Vector3 pos2d = Camera.main.WorldToScreenPoint(_pos);
		
		// Maps a world position to canvas coordinates centred on the canvas: on an 800x600 canvas
		// at scale 1, screen point (400, 300) becomes (0, 0).
		return new Vector2(pos2d.x / rectCanvas.localScale.x - (rectCanvas.sizeDelta.x * 0.5f),
		                   pos2d.y / rectCanvas.localScale.y - (rectCanvas.sizeDelta.y *0.5f));
	}
	
}
