/*
 * Describes one daily reward: coin and diamond amounts plus a random pick of items from a pool;
 * DailyRewardSaveData records the last collection time and a count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class DailyRewardContent
{
	[SerializeField] protected int __coins;
	[SerializeField] protected int __diamonds;
	[SerializeField] protected int numItems;
	[SerializeField] protected int numItemsPerVariation;
	[SerializeField] protected ItemVariation[] __itemPool;
	//------------------------------------------------------------------------------------
	public int coins{get{return __coins;}}
	public int diamonds{get{return __diamonds;}}
	//------------------------------------------------------------------------------------
	public int GetAmount()
	{
		// At least 1: 0 coins and 0 diamonds give 1, 50 coins and 3 diamonds give 50.
		return Mathf.Max(new int[]{coins, diamonds, 1});
	}
	//------------------------------------------------------------------------------------
	public List<ItemVariation> GetItems()
	{
		List<ItemVariation> list = new List<ItemVariation>();
		list.AddRange(__itemPool);

		// Random entries are removed until numItems remain, survivors keeping pool order; a pool
		// no larger than numItems comes back whole, and numItems of 0 or less empties the list.
		while(list.Count > numItems)
		{
			list.RemoveAt(Random.Range(0, list.Count));
		}
		return list;
	}
	//------------------------------------------------------------------------------------
	public int GetItemCountPerEntry()
	{
		return numItemsPerVariation;
	}
}

[System.Serializable]
public class DailyRewardSaveData
{
	public System.DateTime lastCollected;
	public int numCollected;
}
