/*
 * Acts as the scene's central controller. Awake wires store, daily-reward and lexicon events to
 * handlers here, restores the quality setting and starts Facebook. Start registers the IGlobal
 * components into a static table indexed by GlobalID. Load fills every registered global from an
 * XML-serialized string array kept in PlayerPrefs or an editor file, then sets playing, which Save
 * requires before it writes anything back. Purchases, unlocks and item queries go to registered
 * IStoreConnectible objects, trying the one that last matched before the rest, and StopPlaying
 * saves and then empties all globals.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine.Analytics;

public class Game : MonoBehaviour
{
	/// <summary>
	/// Slots are indexed by (int)GlobalID; an id cast at or above COUNT throws IndexOutOfRange in
	/// InitGlobals, Save and Load alike.
	/// </summary>
	protected static IGlobal[] globals = new IGlobal[(int)GlobalID.COUNT];
	/// <summary>
	/// Filled only through AddStoreConnectible and searched in insertion order by GetItemData,
	/// OnPurchase, OnUnlock and GetItemIcon.
	/// </summary>
	protected static List<IStoreConnectible> storeConnectibles = new List<IStoreConnectible>();

	public const string pathEditorSavegame			= "./Savegames";
	public const string pathEditorSavegameVersion	= "/version.txt";
	public const string pathEditorSavegameData		= "/data.txt";

	public const string savekeyData			= "save_data";
	public const string savekeyVersion		= "save_version";
	/// <summary>
	/// Written with every save; Load treats any stored version below 2, including the -1 used when
	/// none is stored, as no save and resets the globals.
	/// </summary>
	public const int savedataVersion		= 2;

	/// <summary>
	/// A layer mask with only layer 9 set, value 512.
	/// </summary>
	public const int layerMaskAnimal = 1 << 9;

	[SerializeField] protected GameObject globalObject = null;
	[SerializeField] protected GameObject ingameStoreObject = null;
	[SerializeField] protected CrossPromo.CrossPromo crossPromoObject = null;
	[SerializeField] protected CrossPromoWrapper crossPromoWrapper = null;

	[SerializeField] protected SoundInfo[] sounds = null;
	[SerializeField] protected Camera camPreview = null;

	/// <summary>
	/// Set in Awake; the static methods dereference it, so they need Awake to have run first. Save
	/// checks it for null, but Load does not.
	/// </summary>
	private static Game instance = null;

	[SerializeField] protected UnityEngine.UI.Text qualityIndicator = null;
	[SerializeField] protected string editorUnlock = null;
	[SerializeField] protected bool preventEditorMode = false;
	[SerializeField] protected bool saveToFile = false;
	/// <summary>
	/// Tried first by the store lookups and skipped in their loops, so repeated requests for the
	/// same connectible's items avoid a full search.
	/// </summary>
	protected static IStoreConnectible lastStoreConnectible = null;
	/// <summary>
	/// Stays at DateTime.MinValue until the first save, so the first currency update that asks to
	/// save always forces a write.
	/// </summary>
	protected static DateTime lastSaveTime;

	public static QualityLevel quality { get; protected set; }
	public static Vector3 screenHalf { get; protected set; }
	public static bool editorMode { get; protected set; }

	/// <summary>
	/// False until Load finishes; Save, OnPurchase and OnApplicationQuit do nothing while it is
	/// false.
	/// </summary>
	protected bool playing;

	private void Awake()
	{
		// Outside the editor this is always false, so the quality indicator below is destroyed on
		// devices.
		Game.editorMode = Application.isEditor && preventEditorMode == false;

		playing = false;

		instance = this;
		screenHalf = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

		Options.Init();

		Store.IngameStore.OnPurchase += OnPurchase;
		Store.IngameStore.OnStoreClose += OnStoreClose;
		Store.IngameStore.OnCurrenciesUpdated += OnCurrenciesUpdated;
		Store.IngameStore.LocaCallback = LocaManager.GetString;
		Store.IngameStore.itemDataCallback = GetItemData;
		Store.IngameStore.checkAvailabilityCallback = CheckID;
		Store.IngameStoreUI.OnPlaySound += OnStoreSound;

		DailyReward.OnPurchase += OnPurchase;
		DailyReward.OnUnlock += OnUnlock;
		Lexicon.OnUnlock += OnUnlock;

		// quality is static, so the stored preference is read only while it is still undef. Any
		// stored string other than high or medium maps to low, and with no key the default is
		// medium.
		if(quality == QualityLevel.undef){
			if(PlayerPrefs.HasKey("quality") == true){
				string q = UnityEngine.PlayerPrefs.GetString("quality");
				if(q.Equals("high") == true){
					SetQuality(QualityLevel.high);
				}
				else if(q.Equals("medium") == true){
					SetQuality(QualityLevel.medium);
				}
				else{
					SetQuality(QualityLevel.low);
				}
			}
			else{
				SetQuality(QualityLevel.medium);
			}
		}

		if(!editorMode && qualityIndicator != null){
			Destroy(qualityIndicator.gameObject);
		}

		// If the SDK is already initialized, the app is activated at once; otherwise
		// FacebookInitCallback activates it after init completes.
		if(!Facebook.Unity.FB.IsInitialized){
			Facebook.Unity.FB.Init(FacebookInitCallback);
		}
		else{
			Facebook.Unity.FB.ActivateApp();
		}
	}

	// Use this for initialization
	void Start ()
	{
		ingameStoreObject.SetActive(true);
		crossPromoWrapper.Init(crossPromoObject);
		CrossPromo.CrossPromo.onButtonClick += PlayClickSound;
		// Components under globalObject register before the UI groups, so a UI group reusing one
		// of their ids is rejected with an error.
		InitGlobals(globalObject.GetComponentsInChildren<IGlobal>());
		InitGlobals(UISystem.groups);
	}

	// Update is called once per frame
	void Update ()
	{
	}

	#region PUBLIC BASICS
	/// <summary>
	/// With false it loads the save and enters the in-game state; with true, raised from IngameUI's
	/// post-appear animation event, it shows the news or, if none were shown, runs the rate-app
	/// check.
	/// </summary>
	public static void StartPlaying(bool _uiLoaded)
	{
		if(_uiLoaded == false)
		{
			Load();
			UISystem.SetState(UIStateID.ingame, UIStateStyle.standard);
			CamControl.SetMode(CamMode.FreeView, CameraTargetType.none);
			Timer.timeStopped = false;
			Store.IngameStore.CountNewItems();
			AnalyticsEvent.Custom("StartPlaying");
		}
		else
		{
			News news = instance.GetComponent<News>();
			if(news == null){
				Debug.LogError("Game.StartPlaying: News-component not found!");
			}
			else if(news.Show() == false)
			{
				RateMyApp r = instance.GetComponent<RateMyApp>();
				if(r == null){
					Debug.Log("Game.StartPlaying: RateMyApp-component not found!");
				}
				else
				{
					r.Check();
				}
				// Reset only when no news were shown, whether or not a RateMyApp component exists.
				Report.lastAnimal = -1;
			}
		}
	}
	/// <summary>
	/// Pending rewards are collected before saving so they are included, and Save must run before
	/// ResetScene empties the globals. playing is cleared only afterwards because Save returns
	/// early when it is false.
	/// </summary>
	public static void StopPlaying()
	{
		UIRewards.CollectAll();
		Save(true);
		ResetScene();
		Timer.timeStopped = true;
		instance.playing = false;
		AnalyticsEvent.Custom("StopPlaying");
	}
	private static void ResetScene()
	{
		if(Room.selected != null)
		{
			Room.selected.OnLeave();
		}
		for(int i=0; i<globals.Length; ++i)
		{
			if(globals[i] != null)
			{
				// Clearing passes version 0, unlike ResetGlobals, which passes the stored version.
				globals[i].SetSaveData(string.Empty, 0);
			}
		}
	}
	#endregion

	public void OnProductRestored(string _productId)
	{
		Debug.Log("inapp was restored: "+_productId+" (no tracking is done for this)");
	}

	#region OTHERS
	/// <summary>
	/// In deco mode only deco targets pass, and rooms are refused while a room is selected. Every
	/// other case passes; the switch changes nothing.
	/// </summary>
	public static bool IsClickTargetAllowed(ClickTargetType _type)
	{
		if(UISystem.currentState == UIStateID.decoMode && _type != ClickTargetType.deco){
			return false;
		}
		if(_type == ClickTargetType.room && Room.selected != null){
			return false;
		}
		switch(_type)
		{
			case ClickTargetType.room:
			case ClickTargetType.animal:
			case ClickTargetType.gift:
			default: break;
		}
		return true;
	}
	#endregion

	private void OnApplicationQuit()
	{
		if(playing){
			StopPlaying();
		}
	}
	private void OnApplicationPause(bool isPaused)
	{
		// Forwards pause and resume to the IronSource SDK; no save is made here.
		IronSource.Agent.onApplicationPause(isPaused);
	}

	#region RESOURCES AND PUBLIC VARS
	public static Camera previewCamera
	{
		get { return instance.camPreview; }
	}
	#endregion

	#region CLICK SOUND
	public static void PlayClickSound()
	{
		PlaySound(SoundType.button);
	}
	/// <summary>
	/// Plays every clip whose type matches, so several entries of one type sound together. It needs
	/// an AudioSource on the Game object.
	/// </summary>
	public static void PlaySound(SoundType _type)
	{
		if(Options.playSounds == false){
			return;
		}
		for(int i=0; i<instance.sounds.Length; ++i)
		{
			if(instance.sounds[i].type == _type)
			{
				instance.GetComponent<AudioSource>().PlayOneShot(instance.sounds[i].clip);
			}
		}
	}
	#endregion

	/// <summary>
	/// The first component per id wins and is initialised. A later duplicate is logged and never
	/// has Init called.
	/// </summary>
	private void InitGlobals(IGlobal[] _array)
	{
		for(int i=0; i<_array.Length; ++i)
		{
			GlobalID id = _array[i].id;
			if(globals[(int)id] == null)
			{
				_array[i].Init();
				// Components with id undef are still initialised but get no slot, so they are never
				// saved or loaded.
				if(_array[i].id != GlobalID.undef)
				{
					globals[(int)id] = _array[i];
				}
			}
			else
			{
				Debug.LogError("Game.InitGlobals(): "+id+" already set!");
			}
		}
	}


	#region SAVE / LOAD
	/// <summary>
	/// With _forceWrite, PlayerPrefs.Save flushes to disk at once; otherwise writing is left to
	/// Unity. The array always has COUNT entries, with empty strings for unused slots.
	/// </summary>
	public static void Save(bool _forceWrite = true)
	{
		if(instance == null || instance.playing == false){
			return;
		}
		string[] saveGames = new string[(int)GlobalID.COUNT];
		for(int i=0; i<globals.Length; i++)
		{
			saveGames[i] = globals[i] != null ? globals[i].GetSaveData() : string.Empty;
		}

		if(Application.isEditor){
			// The editor folder is created even when saveToFile is off and PlayerPrefs are used.
			if(Directory.Exists(pathEditorSavegame) == false) Directory.CreateDirectory(pathEditorSavegame);
		}

		try
		{
			XmlSerializer ser = new XmlSerializer(typeof(string[]));
			using(var writer = new StringWriter())
			{
				ser.Serialize(writer, saveGames);
				if(Application.isEditor && instance.saveToFile)
				{
					File.WriteAllText(pathEditorSavegame + pathEditorSavegameData, writer.ToString());
				}
				else
				{
					PlayerPrefs.SetString(savekeyData, writer.ToString());
				}
			}
		}
		catch(Exception e)
		{
			// A failed serialization is only logged; the version and the timestamp below are still
			// written.
			Debug.LogError("Game.Save(): exception: "+e);
		}

		if(Application.isEditor && instance.saveToFile)
		{
			File.WriteAllText(pathEditorSavegame + pathEditorSavegameVersion, savedataVersion.ToString());
		}
		else
		{
			PlayerPrefs.SetInt(savekeyVersion, savedataVersion);
		}

		if(_forceWrite)
		{
			PlayerPrefs.Save();
		}

		lastSaveTime = System.DateTime.Now;
	}
	public static void Load()
	{
		bool loadSave = true;
		int saveVersion = -1;
		string saveString = string.Empty;

		if(Application.isEditor && instance.saveToFile)
		{
			if(File.Exists(pathEditorSavegame + pathEditorSavegameVersion)){
				// An unparsable version file sets loadSave to false and saveVersion to 0. A
				// missing file leaves -1, which the check below also rejects.
				loadSave = int.TryParse(File.ReadAllText(pathEditorSavegame + pathEditorSavegameVersion), out saveVersion);
			}
			if(File.Exists(pathEditorSavegame + pathEditorSavegameData)){
				saveString = File.ReadAllText(pathEditorSavegame + pathEditorSavegameData);
			}
		}
		else
		{
			saveVersion = PlayerPrefs.GetInt(savekeyVersion, -1);
			saveString = PlayerPrefs.GetString(savekeyData, string.Empty);
		}
		// Example: a stored version of 1, or -1 with no key, skips the data and resets every
		// global.
		if(saveVersion < 2 || string.IsNullOrEmpty(saveString)){
			loadSave = false;
		}
		
		if(loadSave == false)
		{
			ResetGlobals(saveVersion);

			instance.playing = true;
			// playing is set first, so any OnPurchase raised during RePurchaseItems is handled
			// rather than ignored.
			Store.IngameStore.RePurchaseItems();

			return;
		}

		try
		{
			XmlSerializer ser = new XmlSerializer(typeof(string[]));
			using(var reader = new StringReader(saveString))
			using(var xreader = XmlReader.Create(reader))
			{
				string[] savegames = ((string[])ser.Deserialize(xreader));
				for(int i=0; i<globals.Length; ++i)
				{
					// Slots are matched by index. A save with fewer entries than COUNT gives the
					// extra globals empty data, and entries beyond globals.Length are ignored.
					if(savegames != null && i < savegames.Length && savegames[i] != null && globals[i] != null){
						globals[i].SetSaveData(savegames[i], saveVersion);
					}
					else if(globals[i] != null){
						globals[i].SetSaveData(string.Empty, saveVersion);
					}
				}
			}
		}
		catch(Exception e)
		{
			// A broken save starts a new game, as an empty one does: every global is reset, also
			// those that already hold loaded data.
			Debug.LogWarning("Game.Load(): exception: "+e);
			ResetGlobals(saveVersion);
		}
		instance.playing = true;
		Store.IngameStore.RePurchaseItems();
	}

	private static void ResetGlobals(int _saveVersion)
	{
		for(int i=0; i<globals.Length; ++i)
		{
			if(globals[i] != null){
				globals[i].SetSaveData(string.Empty, _saveVersion);
			}
		}
	}
	#endregion

	public static AnimalData currentAnimal
	{
		get { return Room.selected == null ? null : Room.selected.animal; }
	}
	/// <summary>
	/// Persists the level as a string, then selects the first QualitySettings level whose name
	/// compares equal to it. If no name matches, the active level is left unchanged.
	/// </summary>
	public static void SetQuality(QualityLevel _quality)
	{
		if(quality == _quality){
			return;
		}
		string qn = string.Empty;
		quality = _quality;
		if(quality == QualityLevel.high){
			qn = "high";
		}
		else if(quality == QualityLevel.medium){
			qn = "medium";
		}
		else{
			qn = "low";
		}
		UnityEngine.PlayerPrefs.SetString("quality", qn);

		string[] names = UnityEngine.QualitySettings.names;
		for(int i=0; i<names.Length; ++i)
		{
			if(qn.CompareTo(names[i]) == 0)
			{
				UnityEngine.QualitySettings.SetQualityLevel(i);
				break;
			}
		}
		if(editorMode && instance != null && instance.qualityIndicator != null){
			instance.qualityIndicator.text = "quality. "+qn;
		}
	}

	/// <summary>
	/// With a parent, the local position, rotation and scale are reset to identity. Without one,
	/// the instance keeps the prefab's world placement.
	/// </summary>
	public static GameObject InstantiatePrefab(GameObject _prefab, Transform _parent, bool _active)
	{
		GameObject spawn = Instantiate(_prefab);
		if(_parent != null)
		{
			spawn.transform.SetParent(_parent, false);
			spawn.transform.localPosition = Vector3.zero;
			spawn.transform.localRotation = Quaternion.identity;
			spawn.transform.localScale = Vector3.one;
		}
		spawn.SetActive(_active);
		return spawn;
	}
	/// <summary>
	/// Same as the non-generic version but returns the component of type T from the spawned root
	/// object.
	/// </summary>
	public static T InstantiatePrefab<T>(GameObject _prefab, Transform _parent, bool _active = true)
	{
		GameObject spawn = Instantiate(_prefab);
		if(_parent != null)
		{
			spawn.transform.SetParent(_parent, false);
			spawn.transform.localPosition = Vector3.zero;
			spawn.transform.localRotation = Quaternion.identity;
			spawn.transform.localScale = Vector3.one;
		}
		spawn.SetActive(_active);
		return spawn.GetComponent<T>();
	}
	public static void SetAsParentAndReset(Transform _child, Transform _parent)
	{
		_child.SetParent(_parent, false);
		_child.localPosition = Vector3.zero;
		_child.localRotation = Quaternion.identity;
		_child.localScale = Vector3.one;
	}

	/// <summary>
	/// _timeLeft is always set from SeasonManager. _current and _max come from the first
	/// connectible that knows the id, and that connectible becomes the cached one. With no match,
	/// both are -1 and the result is false.
	/// </summary>
	public bool GetItemData(string _id, out int _current, out int _max, out TimeSpan _timeLeft)
	{
		_timeLeft = SeasonManager.GetTimeLeft(_id, Date.GetDate());

		if(lastStoreConnectible != null && lastStoreConnectible.GetItemData(_id, out _current, out _max)){
			return true;
		}
		for(int i=0; i<storeConnectibles.Count; ++i)
		{
			if(storeConnectibles[i] != lastStoreConnectible && storeConnectibles[i].GetItemData(_id, out _current, out _max))
			{
				lastStoreConnectible = storeConnectibles[i];
				return true;
			}
		}
		_current = -1;
		_max = -1;
		return false;
	}
	/// <summary>
	/// SeasonManager reporting TimeSpan.MinValue marks the id as expired; any other value counts as
	/// available.
	/// </summary>
	public Store.Availability CheckID(string _id)
	{
		return SeasonManager.GetTimeLeft(_id, Date.GetDate()) == TimeSpan.MinValue ?
				Store.Availability.expired : Store.Availability.available;
	}
	public void OnPurchase(string _id, string _sku, string _currency, float _price)
	{
		// Paid purchases are logged to Facebook even when not playing.
		if(_price > 0){
			FacebookWrapper.LogPurchase(_sku, _currency, _price);
		}

		if(!instance.playing){ //don't do anything when not playing
			return;
		}
		if(Options.playSounds && _price > 0){
			PlaySound(SoundType.buy);
		}
		// The third argument is true for a price of zero or less. Save is reached only when no
		// connectible accepts the id.
		if(lastStoreConnectible != null && lastStoreConnectible.OnPurchase(_id, 1, _price <= 0)){
			return;
		}
		for(int i=0; i<storeConnectibles.Count; ++i)
		{
			if(storeConnectibles[i] != lastStoreConnectible && storeConnectibles[i].OnPurchase(_id, 1, _price <= 0))
			{
				lastStoreConnectible = storeConnectibles[i];
				return;
			}
		}
		Save(true);
	}
	/// <summary>
	/// Returns the first non-null icon in registration order, without using the cached connectible.
	/// </summary>
	public static Sprite GetItemIcon(string _id)
	{
		Sprite icon = null;
		for(int i=0; i<storeConnectibles.Count; ++i)
		{
			icon = storeConnectibles[i].GetPurchaseIcon(_id);
			if(icon != null){
				return icon;
			}
		}
		return null;
	}

	/// <summary>
	/// error and none both mean the connectible did not handle the id. The game is saved in every
	/// case, including when none of them handled it.
	/// </summary>
	public static void OnUnlock(string _id)
	{
		UnlockType type;
		if(lastStoreConnectible != null){
			type = lastStoreConnectible.OnUnlock(_id);
			if(type != UnlockType.error && type != UnlockType.none){
				Save(true);
				return; 
			}
		}
		for(int i=0; i<storeConnectibles.Count; ++i)
		{
			if(storeConnectibles[i] != lastStoreConnectible){
				type = storeConnectibles[i].OnUnlock(_id);
				if(type != UnlockType.error && type != UnlockType.none){	
					lastStoreConnectible = storeConnectibles[i];
					break;
				}
			}
		}
		Save(true);
	}
	public void OnStoreClose()
	{
		for(int i=0; i<storeConnectibles.Count; ++i)
		{
			storeConnectibles[i].OnStoreClose();
		}
		IngameUI.OnStoreClose();
	}
	/// <summary>
	/// Gathers the distinct store ids of all connectibles and returns true in every case.
	/// </summary>
	protected bool CheckStoreConnectibleIDs()
	{
		List<string> allIds = new List<string>();
		for(int i=0; i<storeConnectibles.Count; ++i)
		{
			List<string> ids = storeConnectibles[i].GetStoreIDs();
			for(int n=0; n<ids.Count; ++n)
			{
				if(allIds.Contains(ids[n])){
					continue;
				}
				allIds.Add(ids[n]);
			}
		}
		return true;
	}
	/// <summary>
	/// Forces a disk write only if more than a second has passed since the last save. Example: two
	/// updates 0.4 s apart, and the second saves without calling PlayerPrefs.Save.
	/// </summary>
	protected void OnCurrenciesUpdated(int _coins, int _diamonds, bool _save)
	{
		if(_save){
			Save(((System.DateTime.Now - lastSaveTime).TotalSeconds > 1f));
		}
	}
	public static void AddStoreConnectible(IStoreConnectible _connectible)
	{
		storeConnectibles.Add(_connectible);
	}
	#region FACEBOOK
	private void FacebookInitCallback()
	{
		if(Facebook.Unity.FB.IsInitialized){
			Debug.Log("Game: Facebook api initalized!");
			Facebook.Unity.FB.ActivateApp();
		}
		else {
			Debug.LogError("Game: Facebook api did non initalize!");
		}
	}
	#endregion

	public void OnStoreSound(Store.IngameStoreSound _sound)
	{
		// button1 plays the click sound, button2 plays the page sound, and any other value is only
		// logged.
		switch(_sound)
		{
			case Store.IngameStoreSound.button1:	PlayClickSound();					break;
			case Store.IngameStoreSound.button2:	PlaySound(SoundType.page);			break;
			default: Debug.LogWarning("Game.OnStoreSound: undefined sound "+_sound); break;
		}
	}

	/// <summary>
	/// The amount comes from GetIntValue(_repetition). Store items without their own sprite fall
	/// back to GetItemIcon, and undef rewards are ignored.
	/// </summary>
	public static void CollectReward(RewardInfo _reward, int _repetition, Vector2 _position)
	{
		switch(_reward.type)
		{
			case RewardType.xp:			UIRewards.Add(FlyingObjectType.xp,		_reward.GetIntValue(_repetition),	_position); break;
			case RewardType.coins:		UIRewards.Add(FlyingObjectType.coin,	_reward.GetIntValue(_repetition),	_position); break;
			case RewardType.diamonds:	UIRewards.Add(FlyingObjectType.diamond, _reward.GetIntValue(_repetition),	_position); break;
			case RewardType.unlock:
				UIRewards.Add(FlyingObjectType.unlock,	_reward.stringValue, _reward.spriteValue,_reward.GetIntValue(_repetition), _position); break;
			case RewardType.storeItem:
				UIRewards.Add(FlyingObjectType.item,	_reward.stringValue,
							_reward.spriteValue != null ? _reward.spriteValue : GetItemIcon(_reward.stringValue),
							_reward.GetIntValue(_repetition), _position); break;
			case RewardType.undef:
			default: break;
		}
	}
}
