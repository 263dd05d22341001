/*
 * Runs the minigame overlay: a hint line, a hint progress bar and a set of screens, of which
 * SetScreen shows one at a time. Init gathers the screens under screensParent, indexes them by id
 * and hides them all. SetScreen, OnBack and Hide then act on the screen named by currentScreen.
 * Static members go through the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigameUI : UIGroup
{
	private static MinigameUI instance;
	/// <summary>
	/// Used as an index into screens, so MinigameScreenID.none must also map to a slot below COUNT.
	/// </summary>
	public static MinigameScreenID currentScreen { get; protected set; } = MinigameScreenID.none;

	[SerializeField] protected Text textHint;
	[SerializeField] protected GameObject objHint;
    [SerializeField] protected GameObject objHintProgress;
    [SerializeField] protected Slider sliderHintProgress;
    [SerializeField] protected Text textHintProgress;
	[SerializeField] protected GameObject screensParent;

	public static System.Collections.ObjectModel.ReadOnlyCollection<IMinigameScreen> screens;


	//////////////////////////////////////////////////////////////////////////
	// mandatory calls
	void Awake()
	{
		instance = this;
	}

	
	public override void Init()
	{
		currentScreen = MinigameScreenID.none;	// in case we left a room with improperly unset screen, let's zero here

		// step 1 - store and find all referenced screens
		IMinigameScreen[] foundScreens = screensParent.GetComponentsInChildren<IMinigameScreen>(true);
		// Indexed by (int)MinigameScreenID, so every id value must be below COUNT. Slots left null
		// have no screen.
		IMinigameScreen[] screensById = new IMinigameScreen[(int)MinigameScreenID.COUNT];
		// The true argument above also finds screens on inactive objects. A later screen with an
		// id already taken is logged and skipped, so the first one found keeps the slot.
		if (foundScreens != null)
		{
			for (int i = 0; i < foundScreens.Length; ++i)
			{
				if (screensById[(int)foundScreens[i].id] == null)
					screensById[(int)foundScreens[i].id] = foundScreens[i];
				else
					Debug.LogError("MinigameUI.Awake - screen already set: " + foundScreens[i].id);
			}
		}
		// The read-only wrapper lets callers index screens but not assign into them.
		screens = new System.Collections.ObjectModel.ReadOnlyCollection<IMinigameScreen>(screensById);
		// step 2 - hide all screens
		for (int i = 0; i < (int)MinigameScreenID.COUNT; ++i)
		{
			if (screens[i] != null)
				screens[i].gameObject.SetActive(false);
		}

		base.Init();
	}


	public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
	{
		base.Show(_show, _newState, _lastState, _instant);
	}


	/// <summary>
	/// The examination toggle is forwarded only while a minigame runs, and every id still reaches
	/// the base handler.
	/// </summary>
	public override void OnButton(string _id)
	{
		if (_id.Equals("toggle_examination_areas"))
		{
			// be save since this button may be used from carpenter', too (but vise versa by it's active flag)
			if (MinigameManager.activeGame != null)
				MinigameManager.activeGame.OnButton(MinigameButtonID.toggle_examination_areas);
		}

		base.OnButton(_id);
	}


	//////////////////////////////////////////////////////////////////////////
	// global methods
	public static void SetHintText(string _locaID)
    {
        // A null or empty id hides the hint. Otherwise the localized text is shown.
        instance.objHint.SetActive(!string.IsNullOrEmpty(_locaID));
        if (!string.IsNullOrEmpty(_locaID))
            instance.textHint.text = LocaManager.GetString(_locaID);
	}

	/// <summary>
	/// _progress goes straight into the slider, so its range is whatever the slider is set to.
	/// </summary>
	public static void ShowHintProgress(float _progress, string _label)
    {
        instance.objHintProgress.SetActive(true);
        instance.textHintProgress.text = _label;
        instance.sliderHintProgress.value = _progress;
	}

    public static void HideHint()
    {
        instance.objHint.SetActive(false);
	}

    public static void HideHintProgress()
    {
        instance.objHintProgress.SetActive(false);
	}

	/// <summary>
	/// Hides the current screen and shows the requested one, while none only hides. The id is
	/// stored even if its screen is missing.
	/// </summary>
	public static void SetScreen(MinigameScreenID _id)
	{
		if (screens[(int)currentScreen] != null)
			screens[(int)currentScreen].gameObject.SetActive(false);
		if (screens[(int)_id] != null)
			screens[(int)_id].gameObject.SetActive(true);
		else if (_id != MinigameScreenID.none)
			Debug.LogError("MinigameUI.SetScreen - screen not set: " + _id);
		currentScreen = _id;
	}

	/// <summary>
	/// Lets the visible screen handle back, and returns false when there is none.
	/// </summary>
	public static bool OnBack()
	{
		if (screens[(int)currentScreen] != null)
			return (screens[(int)currentScreen].OnBack());
		return (false);
	}

	/// <summary>
	/// Leaves currentScreen as it is, so a later SetScreen or OnBack still refers to the hidden
	/// screen.
	/// </summary>
	public static void Hide()
    {
		if (screens[(int)currentScreen] != null)
			screens[(int)currentScreen].gameObject.SetActive(false);
	}

}
