/*
 * Drives the in-game HUD as a UI group. Init pushes the current store-item count, completed
 * quests, currencies and XP into the display and subscribes to their change events. Each frame it
 * keeps the display at its anchor while active and swaps the deco and deco-room buttons when the
 * selected room changes. Button ids and the back action route to the store, deco, helper and quest
 * states, and the post-appear animation event calls Game.StartPlaying(true).
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class IngameUI : UIGroup
{
	public EventButtons eventButtons;

	public Notifier notifierStore;
	public Notifier notifierQuests;
	public Notifier notifierDeco;
	public RectTransform rectTargetXp = null;
	public RectTransform rectTargetCoins = null;
	public RectTransform rectTargetDiamonds = null;
	public Button btnStore;
	public Button btnHelper;
	public Button btnQuest;
	public Button btnDeco;
	public Button btnDecoRoom;

	public RectTransform anchorDisplay = null;
	public RectTransform display = null;
	public Image imgXp = null;
	public Image imgXpfill = null;
	public float xpFillAmountMin = 0.1f;
	public float xpFillAmountMax = 0.9f;
	public Text txtLevel = null;

	public Image imgCoin = null;
	public AnimatedValue valueCoins = null;
	
	public Image imgDiamonds = null;
	public AnimatedValue valueDiamonds = null;

	/// <summary>
	/// These return world positions of the target rects and need instance set by Awake.
	/// </summary>
	public static Vector2 targetXp{
		get{ return instance.rectTargetXp.position; }
	}
	public static Vector2 targetCoins{
		get{ return instance.rectTargetCoins.position; }
	}
	public static Vector2 targetDiamonds{
		get{ return instance.rectTargetDiamonds.position; }
	}

	/// <summary>
	/// Records whether the camera was in free view when the store was opened.
	/// </summary>
	protected bool camFreeBeforeStore = false;

	public static  IngameUI instance { get; protected set; }

	private void Awake()
	{
		// The display stays hidden until Show. The deco-room button stays hidden until Update sees
		// a decoratable selected room.
		instance = this;
		display.gameObject.SetActive(false);
		display.localPosition = anchorDisplay.localPosition;
		btnDecoRoom.gameObject.SetActive(false);
	}

	/// <summary>
	/// Caches the last seen Room.selected so the buttons are toggled only on a change. It starts
	/// null, so while no room is selected the buttons keep their initial state.
	/// </summary>
	private Room decoRoom;
	protected void Update()
	{
		if(uiActive)
		{
			display.localPosition = anchorDisplay.localPosition;
		}

		if(decoRoom != Room.selected)
		{
			decoRoom = Room.selected;
			btnDecoRoom.gameObject.SetActive(decoRoom != null && decoRoom.decoratable);
			btnDeco.gameObject.SetActive(decoRoom == null);
		}

		base.Update();
	}
	/// <summary>
	/// Each value is pushed once before subscribing, so the HUD is correct before the first change
	/// event arrives.
	/// </summary>
	public override void Init()
	{
		notifierStore.SetValue(Store.IngameStore.numItemsAvailable);
		Store.IngameStore.OnNewItemsChanged +=  notifierStore.SetValue;

		notifierQuests.SetValue(QuestSystem.numCompleted);
		QuestSystem.OnNumCompletedChanged += notifierQuests.SetValue;

		OnCurrenciesUpdated(Store.IngameStore.coins, Store.IngameStore.diamonds, false);
		Store.IngameStore.OnCurrenciesUpdated += OnCurrenciesUpdated;

		OnXpUpdated(PlayerData.playerLevel, PlayerData.playerXP, PlayerData.playerProgress);
		PlayerData.onXPUpdated += OnXpUpdated;

		OnTutorialProgress(string.Empty);

		base.Init();

		display.localPosition = anchorDisplay.localPosition;
	}
	public override void Reset()
	{
		OnTutorialProgress(string.Empty);
		OnCurrenciesUpdated(Store.IngameStore.coins, Store.IngameStore.diamonds, false);

		base.Reset();
	}
	public override void OnButton(string _id)
	{
		// The base handler runs even for an empty id; unknown ids are ignored.
		base.OnButton(_id);

		if(string.IsNullOrEmpty(_id)){
			Debug.Log("IngameUI - OnButton: empty id");
			return;
		}

		if(_id.Equals("home")){
			OnBack();
		}
		else if(_id.Equals("deco")){
			DecoMode.Select(Room.selected, UIStateStyle.standard);
		}
		else if(_id.Equals("store")){
			OnShowStore();
		}
		else if(_id.Equals("helper")){
			UISystem.SetState(UIStateID.helper, UIStateStyle.additive);
		}
		else if(_id.Equals("quests")){
			UISystem.SetState(UIStateID.quests, UIStateStyle.additive);
		}
	}
	public static void OnStoreClose()
	{
	}
	public static void OnShowStore()
	{
		instance.camFreeBeforeStore = CamControl.mode == CamMode.FreeView;
		if(UISystem.currentState == UIStateID.decoMode){
			Store.IngameStoreUI.ShowCategory("decorations", -1, false);
		}
		else{
			Store.IngameStoreUI.ShowOverview();
		}
	}

	/// <summary>
	/// Does nothing while inactive or during a transition. A running minigame, then deco mode, get
	/// the first chance to consume the back action. Otherwise it closes the store and leaves the
	/// room, or returns to start when no room is selected. Returns true when handled.
	/// </summary>
	public bool OnBack()
	{
		if(uiActive == false || UISystem.IsTransitionActive()){
			return false;
		}
		
		if(MinigameManager.OnBack()){
			return true;
		}
		if(DecoMode.OnBack()){
			return true;
		}
		if(Room.selected != null){
			Store.IngameStoreUI.Close();
			Room.selected.OnBack();
		}
		else{
			UISystem.GoBackToStart();
		}
		return true;
	}
	public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
	{
		if(_show)
		{
			OnCurrenciesUpdated(Store.IngameStore.coins, Store.IngameStore.diamonds, false);
			// The minimized layout is used only for the deco-mode and minigame states.
			animator.SetBool("min", _newState == UIStateID.decoMode || _newState == UIStateID.minigame);
			OnTutorialProgress(string.Empty);
			display.gameObject.SetActive(true);
			display.localPosition = anchorDisplay.localPosition;
		}
		base.Show(_show, _newState, _lastState, _instant);
	}

	public override void OnAnimEvent(UIAnimEventType _type)
	{
		switch(_type)
		{
			case UIAnimEventType.postAppear:
				Game.StartPlaying(true);
				break;
		}

		base.OnAnimEvent(_type);
	}

	#region TUTORIAL
	/// <summary>
	/// The text is ignored; the store button is shown only while the full version is not owned.
	/// </summary>
	public static void OnTutorialProgress(string _text)
	{
		instance.btnStore.gameObject.SetActive(!Store.IngameStore.fullVersion);
	}
	#endregion

	#region CURRENCIES
	public void OnCurrenciesUpdated(int _coins, int _diamonds, bool _save)
	{
		valueCoins.SetValue(_coins);
		valueDiamonds.SetValue(_diamonds);
	}
	public void OnXpUpdated(int _level, int _xp, float _progress)
	{
		txtLevel.text = (_level+1).ToString();
		// Progress maps linearly into the fill range. With the defaults 0.1 and 0.9, progress 0
		// gives 0.1, 0.5 gives 0.5 and 1 gives 0.9. The level is shown 1-based.
		imgXpfill.fillAmount = _progress * (xpFillAmountMax - xpFillAmountMin) + xpFillAmountMin;
	}
	#endregion


	public static void OnEventButton(EventButtonType _type)
	{
		// Event buttons are ignored while switching into deco mode, and no click sound is played.
		if(UISystem.nextState == UIStateID.decoMode){
			return;
		}
		Game.PlaySound(SoundType.button);
		switch(_type)
		{
			case EventButtonType.newAnimal:
				Inventory.Cleanup();
				Facility.TeleportTo(RoomType.reception);
				break;
			case EventButtonType.dailyBonus:
				UISystem.SetState(UIStateID.dailyReward, UIStateStyle.standard);
				break;
			case EventButtonType.helper:
				UISystem.SetState(UIStateID.helper, UIStateStyle.standard);
				break;
			case EventButtonType.newPostcard:
				UISystem.SetState(UIStateID.postcards, UIStateStyle.standard);
				break;
			case EventButtonType.lexicon:
				UISystem.SetState(UIStateID.lexicon, UIStateStyle.standard);
				break;
		}
	}
	public static void ShowEventButton(EventButtonType _type, int _count = 1, bool _overrideCount = true, bool _playSoundIfAlreadyVisible = true)
	{
		instance.eventButtons.AddButton(_type, _count, _overrideCount, _playSoundIfAlreadyVisible);
	}
	public static void HideEventButton(EventButtonType _type)
	{
		instance.eventButtons.RemoveButton(_type);
	}
	public static void HideDecoButton(bool _hide)
	{
		instance.btnDeco.gameObject.SetActive(!_hide);
	}
}
