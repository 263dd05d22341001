/*
 * Spawns loot boxes on a random timer at condition-gated spawn points, picking the box definition
 * by weighted random choice, and hands out the stored reward when a box is opened. Spawned loot is
 * recorded in savedata, serialized to XML through the IGlobal save hooks, and recreated from it on
 * load. The boxes list and savedata.currentLoot are kept in the same order so one index addresses
 * both a scene box and its reward.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

[System.Serializable]
public class LootSpawnPoint{
	public string				editorHint;
	public Condition[]			conditions;
	public LootBoxType[]		lootTypes;
	public Transform			position;
}

[System.Serializable]
public class SeasonDependentMaximum{
	public string				editorID;
	public Season				season;
	public int 					maximum;
}

[System.Serializable]
public class LootData{
	/// <summary>
	/// Indices into spawnPoints and lootBoxInfos; CreateLoot maps out-of-range values to 0.
	/// </summary>
	public int 					spawnPointIndex;
	public int 					lootBoxIndex;
	public FlyingObjectType		contentType;
	public ItemVariation		item;
	public int					count;

	public LootData(){}
	public LootData(int _spawnPointIndex, int _lootBoxIndex, FlyingObjectType _contentType, ItemVariation _item, int _count){
		spawnPointIndex	= _spawnPointIndex;
		lootBoxIndex	= _lootBoxIndex;
		contentType 	= _contentType;
		item			= _item;
		count			= _count;
	}
}

[System.Serializable]
public class LootSpawnerSavedata{
	public float 			counter;
	public List<LootData> 	currentLoot 	= new List<LootData>();		//lists of ints getting serialized as a single string creates weird errors. use a list of  objects here..
}

public class LootSpawner : IGlobal 
{
	[SerializeField]
	protected LootSpawnPoint[]		spawnPoints;
	[SerializeField]
	protected LootBoxInfo[]			lootBoxInfos;
	[SerializeField]
	protected LootBoxPrefabInfo[] 	prefabs;
	[SerializeField]
	protected float 				spawnTimeMin;
	[SerializeField]
	protected float 				spawnTimeMax;
	[SerializeField]
	protected AudioClip 			soundSpawn;
	[SerializeField]
	protected AudioClip 			soundOpen;
	[SerializeField]
	protected SeasonDependentMaximum[]	maxSimultaneousBoxes;

	protected static LootSpawner	instance;

	protected LootSpawnerSavedata	savedata 	= new LootSpawnerSavedata();
	/// <summary>
	/// Entry i is the scene object for savedata.currentLoot[i].
	/// </summary>
	List<LootBox> 					boxes 		= new List<LootBox>();

	public void Awake(){
		instance = this;

		// First spawn waits a random time between spawnTimeMin and spawnTimeMax.
		savedata.counter = Random.Range (spawnTimeMin, spawnTimeMax);
	}

	public override void Init (){
	}

	/// <summary>
	/// Destroys existing boxes first so a reload never duplicates them; empty data or any
	/// deserialization failure starts from fresh savedata.
	/// </summary>
	public override void SetSaveData(string _data, int _version){
		for (int i = 0; i < boxes.Count; i++) {
			Destroy (boxes[i].gameObject);
		}

		boxes				= new List<LootBox>();

		if (string.IsNullOrEmpty (_data)) {
			InitSaveGame ();
			return;
		}

		try {
			XmlSerializer serializer 	= new XmlSerializer (typeof(LootSpawnerSavedata));

			using (StringReader reader = new StringReader (_data)) {
				using (var xmlReader = XmlReader.Create (reader)) {
					savedata            = (LootSpawnerSavedata)serializer.Deserialize (xmlReader);
                }
			}

			if (savedata.currentLoot.Count > 0) {
				for (int i = 0; i < savedata.currentLoot.Count; i++) {
					// The true flag keeps CreateLoot from appending entries that are already in
					// the loaded list, so both lists stay aligned.
					boxes.Add (CreateLoot (savedata.currentLoot[i].spawnPointIndex, savedata.currentLoot[i].lootBoxIndex, savedata.currentLoot[i].contentType, savedata.currentLoot[i].item, savedata.currentLoot[i].count, true));
				}
			} 
		} catch (System.Exception _ex) {
			Debug.LogWarning("AnimalFactory.SetSaveData(): exception: " + _ex);

			InitSaveGame ();
		}
	}
	public override void InitSaveGame(){
		savedata				= new LootSpawnerSavedata();

		base.InitSaveGame();
	}
	/// <summary>
	/// On failure returns an empty string, which SetSaveData treats as a fresh start.
	/// </summary>
	public override string GetSaveData(){
		try{
			XmlSerializer serializer = new XmlSerializer (typeof(LootSpawnerSavedata));

			using (StringWriter writer = new StringWriter()) {
				serializer.Serialize (writer, savedata);
				return writer.ToString ();
			}
		} catch(System.Exception ex) {
			Debug.LogError ("LootSpawner.GetSaveData(): exception: " + ex);
		}

		return string.Empty;
	}

	/// <summary>
	/// A spawn point counts as occupied while any recorded loot uses it.
	/// </summary>
	bool IsLootAt(int _index){
		for (int i = 0; i < savedata.currentLoot.Count; i++) {
			if (_index == savedata.currentLoot[i].spawnPointIndex) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The countdown pauses while Timer.timeStopped is set; it is re-rolled after every attempt,
	/// whether or not a box spawned.
	/// </summary>
	public void Update(){
		if (Timer.timeStopped == false) {
			savedata.counter -= Time.deltaTime;
		}

		if (savedata.counter <= 0) {
			Spawn (false);

			savedata.counter = Random.Range (spawnTimeMin, spawnTimeMax);
		}
	}

	/// <summary>
	/// Returns false when the season limit is reached, when no box type has both an allowed prefab
	/// and a free allowed spawn point, or when no such point is left for the chosen type.
	/// </summary>
	public bool Spawn(bool _overrideMaximum){
		//only a limited amount of loot boxes at once
		if (_overrideMaximum == false &&  savedata.currentLoot.Count >= GetMaxSimultaniousBoxes ()) {
			return false;
		}

		// Marks the box types that have at least one prefab whose conditions currently pass.
		bool[] avTypes = new bool[(int)LootBoxType.COUNT];

		for(int i=0; i<prefabs.Length; i++){
			if (ConditionChecker.Check (prefabs [i].conditions, "lootBoxPrefab" + i.ToString())) {
				avTypes [(int)prefabs [i].type] = true;
			}
		}

		// get allowed positions
		bool[] 		allowedAtAnyPosition	= new bool[(int)LootBoxType.COUNT];
		List<int>	allowedIndices			= new List<int>();
		for (int i = 0; i < spawnPoints.Length; i++) {
			// Skips points already holding loot or whose conditions fail.
			if (IsLootAt (i) || ConditionChecker.Check (spawnPoints [i].conditions, "spawnPoint " + i.ToString ()) == false) {
				continue;
			}
			allowedIndices.Add (i);

			for (int j = 0; j < spawnPoints [i].lootTypes.Length; j++) {
				if (avTypes[(int)spawnPoints[i].lootTypes[j]] == true) {
					allowedAtAnyPosition [(int)spawnPoints [i].lootTypes [j]] = true;
				}
			}
		}

		// get possible loot boxes (at least one allowed position)
		List<int> possible			= new List<int>();
		float maxRand 				= 0;
		// Builds back-to-back ranges from randFactor. Example: two possible infos with factors 1
		// and 3 get [0,1) and [1,4), maxRand is 4, and a roll of 2.5 selects the second.
		for (int i = 0; i < lootBoxInfos.Length; i++) {
			if (allowedAtAnyPosition[(int)lootBoxInfos[i].type] == true) {
				lootBoxInfos [i].randMin = maxRand;
				lootBoxInfos [i].randMax = lootBoxInfos[i].randMin + lootBoxInfos [i].randFactor;
				maxRand = lootBoxInfos [i].randMax;

				possible.Add (i);
			}
		}

		if (possible.Count <= 0) {	//no position allowed
			return false;
		}

		// determine loot box and remove still allowed indices
		int indexBox				= 0;
		float rand 					= Random.Range(0.0f, maxRand);
		for (int i = 0; i < possible.Count; i++) {
			if (rand >= lootBoxInfos[possible[i]].randMin && rand < lootBoxInfos[possible[i]].randMax) {
				indexBox = possible [i];
			}
		}
		// Walks backwards so RemoveAt does not shift entries not yet checked.
		for (int i = allowedIndices.Count - 1; i >= 0; i--) {
            if (System.Array.Exists<LootBoxType> (spawnPoints [allowedIndices [i]].lootTypes, element => { return element == lootBoxInfos[indexBox].type; }) == false) {
                allowedIndices.RemoveAt (i);
			}
		}

		if (allowedIndices.Count <= 0) {
			Debug.Log ("LootSpawner.Spawn: no allowed position left!");
			return false;
		}

		// pick a random allowed position
		int indexPoint 					= allowedIndices [Random.Range (0, allowedIndices.Count)];

		if (Options.playSounds) {
			GetComponent<AudioSource> ().PlayOneShot (soundSpawn);
		}

		// Unity's integer Random.Range excludes its maximum, so the count lies between numMin and
		// numMax - 1.
		boxes.Add(CreateLoot(indexPoint, indexBox, lootBoxInfos[indexBox].contentType, lootBoxInfos[indexBox].item, Random.Range(lootBoxInfos[indexBox].numMin, lootBoxInfos[indexBox].numMax), false));

		return true;
	}

	/// <summary>
	/// Out-of-range indices, as from a save made with a longer configuration, fall back to 0.
	/// </summary>
	protected LootBox CreateLoot(int _indexPoint, int _indexLootBoxInfo, FlyingObjectType _type, ItemVariation _item, int _rewardCount, bool _fromSavegame){
		if (_indexPoint >= spawnPoints.Length) {
			_indexPoint = 0;
		}
		if (_indexLootBoxInfo >= lootBoxInfos.Length) {
			_indexLootBoxInfo = 0;
		}

		LootBox box 					= CreateLootBox(lootBoxInfos[_indexLootBoxInfo].type, spawnPoints [_indexPoint].position);
		// Only new spawns are recorded; loaded loot is already in savedata.currentLoot.
		if(_fromSavegame == false){
			savedata.currentLoot.Add (new LootData(_indexPoint, _indexLootBoxInfo, _type, _item, _rewardCount));
		}

		Debug.Log ("Loot of type " + lootBoxInfos [_indexLootBoxInfo].type + " spawned at " + spawnPoints [_indexPoint].position.gameObject.name);

		return box;
	}

	public static bool OnLootClicked(LootBox _box){
		if (Options.playSounds) {
			instance.GetComponent<AudioSource> ().PlayOneShot (instance.soundOpen);
		}
		
		return true;
	}
	/// <summary>
	/// Relies on boxes and currentLoot sharing indices: the reward is read at the box's index, then
	/// the same index is removed from both lists. Returns false for a box the spawner does not
	/// track.
	/// </summary>
	public static bool OnLootOpened(LootBox _box){
		for (int i = 0; i < instance.boxes.Count; i++) {
			if (_box == instance.boxes [i]) {
				if (instance.savedata.currentLoot [i].contentType == FlyingObjectType.item) {
					UIRewards.AddItem (instance.savedata.currentLoot [i].item, instance.savedata.currentLoot [i].count, Camera.main.WorldToScreenPoint (_box.transform.position));
				} else {
					UIRewards.Add (instance.savedata.currentLoot [i].contentType, instance.savedata.currentLoot [i].count, Camera.main.WorldToScreenPoint (_box.transform.position));
				}
				instance.savedata.currentLoot.RemoveAt (i);
				instance.boxes.RemoveAt (i);

				QuestSystem.OnAction (ActionType.collect_loot, _box.lootBoxType);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Chooses uniformly among matching prefab entries whose conditions pass, then uniformly among
	/// that entry's prefabs, parented to the spawn point.
	/// </summary>
	LootBox CreateLootBox(LootBoxType _type, Transform _parent){
		List<LootBoxPrefabInfo> pool = new List<LootBoxPrefabInfo>();
		for(int i=0; i<prefabs.Length; i++){
			if(prefabs[i].type == _type && ConditionChecker.Check(prefabs[i].conditions, string.Empty)){
				pool.Add (prefabs[i]);
			}
		}
		if(pool.Count < 1){
			Debug.LogError("LootSpawner.CreateLootBox: no allowed prefab found for " + _type.ToString());
			return null;
		}

		LootBoxPrefabInfo info = pool [Random.Range (0, pool.Count)];
		return Game.InstantiatePrefab<LootBox> (info.prefabs [Random.Range (0, info.prefabs.Length)], _parent, true);
	}
	/// <summary>
	/// Uses the first entry for the active season; without one it logs an error and uses the first
	/// entry.
	/// </summary>
	int GetMaxSimultaniousBoxes(){
		Season activeSeason = SeasonManager.GetActiveSeason ();
		for(int i=0; i<maxSimultaneousBoxes.Length; i++){
			if(activeSeason == maxSimultaneousBoxes[i].season){
				return maxSimultaneousBoxes [i].maximum;
			}
		}

		Debug.LogError ("LootSpawner.GetMaxSimultaniousBoxes: no maximum defined for season " + activeSeason.ToString ());

		return maxSimultaneousBoxes [0].maximum;
	}
}
