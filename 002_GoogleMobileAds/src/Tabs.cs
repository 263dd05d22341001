/*
 * Builds a row of tabs by cloning a hidden template beside it, and forwards the id of a clicked
 * tab to onTab. Clear destroys every created tab, but not the template, which is never added to
 * the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Tabs : MonoBehaviour
{
	[SerializeField] protected GameObject prefab;
	protected List<Tab> tabs = new List<Tab>();

	void Start()
	{
		prefab.SetActive(false);
	}

	public System.Action<int> onTab = delegate { };

	public void OnClick(Tab _tab)
	{
		// tell listener which tab was pressed
		onTab(_tab.id);

		// play click sound
		Game.PlayClickSound();
	}

	public void Clear()
	{
        // delete old tabs
		for (int i=0; i< tabs.Count; ++i)
		{
			Destroy(tabs[i].gameObject);
		}

		tabs = new List<Tab>();
	}
		
	public void Add(int _id, string _locaID, int _countNew, bool _selected)
	{
		Tab tab = Game.InstantiatePrefab<Tab>(prefab, prefab.transform.parent, true);
		tab.Init(LocaManager.GetString(_locaID), _id, _countNew, _selected);
		tabs.Add(tab);
	}
}
