/*
 * Loot box definitions plus the clickable box itself, which hands clicks and open/remove events to
 * LootSpawner and plays an open animation.
 */
using UnityEngine;

[System.Serializable]
public class LootBoxPrefabInfo{
	public string				editorID;
	public LootBoxType			type;
	public Condition[]			conditions;
	public GameObject[]			prefabs;
}

[System.Serializable]
public class LootBoxInfo{
	public string				editorID;
	public LootBoxType			type					= LootBoxType.bag;
	public FlyingObjectType		contentType;
	public float				randFactor				= 1;
	/// <summary>
	/// Filled by LootSpawner.Spawn each time it builds the weighted random ranges.
	/// </summary>
	[System.NonSerialized]
	public float				randMin;
	[System.NonSerialized]
	public float				randMax;

	public ItemVariation		item					= ItemVariation.none;
	public int 					numMin;
	public int 					numMax;
}

public class LootBox : Clickable 
{
	public LootBoxType				lootBoxType;

	/// <summary>
	/// Sets the open animator flag only when the spawner accepts the click; reports the click as
	/// handled either way.
	/// </summary>
	public override bool OnClick (){
		if (LootSpawner.OnLootClicked (this)) {
			GetComponent<Animator> ().SetBool ("open", true);
		}

		return true;
	}

	/// <summary>
	/// Grants the reward through LootSpawner; OnRemoved then destroys the box object.
	/// </summary>
	public void OnOpened(){
		LootSpawner.OnLootOpened (this);
	}

	public void OnRemoved(){
		Destroy (gameObject);
	}
}
