/*
 * Calls a store-facing class must answer: item counts and limits, purchases or restores, icons,
 * unlocks, store close and its list of store IDs.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IStoreConnectible
{
	bool GetItemData(string _id, out int _current, out int _max);
	bool OnPurchase(string _id, int _count, bool _restore);
	Sprite GetPurchaseIcon(string _id);
	UnlockType OnUnlock(string _id);
	void OnStoreClose();
	List<string> GetStoreIDs();
}
