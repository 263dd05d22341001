/*
 * A collection screen of unlockable entries grouped into categories, with XML save and load and a
 * count of unseen entries. SetSaveData merges the deserialized lists into the current save data
 * and marks matching categories and entries unlocked, and GetSaveData rebuilds the lists from
 * those flags and serializes them. UnlockID goes through the static instance set in Start to
 * unlock a locked entry, and when that completes its category it fires OnUnlock with the
 * category's unlockOnComplete value. The ScrollablePage calls GetData for each row of the selected
 * category, and viewing an entry clears its unseen flag and refreshes the tabs and the event
 * button count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------
[Serializable]
public class LexiconSaveData
{
	public List<string> unlockedEntries = new List<string>();
	public List<string> unlockedCategories = new List<string>();
	public List<string> unseenEntries = new List<string>();

	/// <summary>
	/// Appends rather than replaces, so an id can appear twice after a merge; SetSaveData removes
	/// each id only once as it is matched.
	/// </summary>
	public void Add(LexiconSaveData _savedata)
	{
		unlockedEntries.AddRange(_savedata.unlockedEntries);
		unlockedCategories.AddRange(_savedata.unlockedCategories);
		unseenEntries.AddRange(_savedata.unseenEntries);
	}
}

//-----------------------------------------------------------------------------
[Serializable]
public class LexiconEntryInfo
{
    [SerializeField]
    public string id;
	public string locaID;
	public Sprite icon;

	/// <summary>
	/// unlocked and unseen are runtime state filled from save data and are not edited in the
	/// inspector.
	/// </summary>
	[HideInInspector]
	public bool unlocked;
	[HideInInspector]
	public bool unseen;
}

//-----------------------------------------------------------------------------
[Serializable]
public class LexiconCategory
{
	public string id;
	public string locaID;
	/// <summary>
	/// The value passed to OnUnlock once every entry of this category is unlocked; an empty value
	/// fires nothing.
	/// </summary>
	public string unlockOnComplete;
	public LexiconEntryInfo[] entries;

	[HideInInspector]
	public bool unlocked = false;
}

//-----------------------------------------------------------------------------
public class Lexicon : Switchable
{
	//-----------------------------------------------------------------------------
	public static System.Action<string> OnUnlock = delegate (string a) { };


	//-----------------------------------------------------------------------------
	[SerializeField]
	protected LexiconCategory[] categories;
    [SerializeField]
    protected ScrollablePage scrollablePage;
	[SerializeField]
	protected Tabs tabs;

	/// <summary>
	/// Set in Start; the static FindID and UnlockID depend on it, so they cannot work before Start
	/// has run.
	/// </summary>
	protected static Lexicon instance;
    protected int selectedCategory = 0;
    protected LexiconSaveData savedata = new LexiconSaveData();

	//-----------------------------------------------------------------------------
    private void Start()
    {
        instance = this;
        // The page pulls row contents through this callback instead of being given the data.
        scrollablePage.RequireData = GetData;
    }

    //-----------------------------------------------------------------------------
    private void Update()
    {
        base.Update();
    }

    //-----------------------------------------------------------------------------
    private void OnEnable()
    {
        tabs.onTab += SelectCategory;
        scrollablePage.OnScroll += OnScroll;
    }

    //-----------------------------------------------------------------------------
    private void OnDisable()
    {
        tabs.onTab -= SelectCategory;
        scrollablePage.OnScroll -= OnScroll;
    }

    //-----------------------------------------------------------------------------
    public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant = false)
    {
		// The row count and tabs are refreshed only when the screen is newly opened.
		if (_show && !uiActive)
		{
			SelectCategory(selectedCategory);
		}

		base.Show(_show, _newState, _lastState, _instant);
    }

    //-----------------------------------------------------------------------------
    public override void OnAnimEvent(UIAnimEventType _type)
    {
        base.OnAnimEvent(_type);
    }

    //-----------------------------------------------------------------------------
    public override void SetSaveData(string _data, int _version)
    {
		// Empty data keeps the current save data, which is only created if it is missing.
		if (string.IsNullOrEmpty(_data))
		{
			if (savedata == null)
				InitSaveGame();
			return;
		}

		try
        {
            XmlSerializer xs = new XmlSerializer(typeof(LexiconSaveData));
            StringReader stringReader = new StringReader(_data);

            using (XmlReader xmlReader = XmlReader.Create(stringReader))
            {
				LexiconSaveData sdata = (LexiconSaveData)xs.Deserialize(xmlReader);
				// Merging keeps ids that were already loaded, so repeated calls add up their
				// unlocks.
				if (savedata != null)
				{
					savedata.Add(sdata);
				}
				else
				{
					savedata = sdata;
				}
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("(Lexicon.SetSaveData(): exception: " + ex);
			if (savedata == null)
				InitSaveGame();
		}

		// Apply save data
		int index;
		for (int i = 0; i < categories.Length; ++i)
		{
			// Each matched id is removed once, so ids that match no category or entry stay in the
			// lists.
			index = savedata.unlockedCategories.IndexOf(categories[i].id);
			if (index >= 0)
			{
				categories[i].unlocked = true;
				savedata.unlockedCategories.RemoveAt(index);
			}
			for (int j = 0; j < categories[i].entries.Length; ++j)
			{
				index = savedata.unlockedEntries.IndexOf(categories[i].entries[j].id);
				if (index >= 0)
				{
					categories[i].entries[j].unlocked = true;
					// An entry can only be unseen if it is unlocked; unseen ids for locked entries
					// are ignored.
					categories[i].entries[j].unseen = savedata.unseenEntries.Contains(categories[i].entries[j].id);
					savedata.unlockedEntries.RemoveAt(index);
				}
			}
		}
        UpdateUnseen();
	}

    //-----------------------------------------------------------------------------
    public override void InitSaveGame()
    {
		savedata = new LexiconSaveData();

		base.InitSaveGame();
    }

    //-----------------------------------------------------------------------------
    public override string GetSaveData()
    {
        // update savedata
        savedata = new LexiconSaveData();
        // The lists are rebuilt from the flags each time, which drops any ids left over from
        // loaded data.
        for (int i=0; i < categories.Length; ++i)
        {
            if (categories[i].unlocked)
            {
                savedata.unlockedCategories.Add(categories[i].id);
            }
            for (int j = 0; j < categories[i].entries.Length; ++j)
            {
                if (categories[i].entries[j].unlocked)
                {
                    savedata.unlockedEntries.Add(categories[i].entries[j].id);
                }
                if (categories[i].entries[j].unseen)
                {
                    savedata.unseenEntries.Add(categories[i].entries[j].id);
                }
            }
        }

        try
        {
            XmlSerializer xs = new XmlSerializer(typeof(LexiconSaveData));
            using (StringWriter textWriter = new StringWriter())
            {
                xs.Serialize(textWriter, savedata);
                return textWriter.ToString();
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Lexicon.GetSaveData(): exception: " + ex);
        }

        // An empty string means serialization failed; SetSaveData treats empty input as having no
        // data.
        return string.Empty;
    }

	//-----------------------------------------------------------------------------
	public void SelectCategory(int _index)
    {
        // An index past the end falls back to the first category; for example, 5 with three
        // categories selects 0.
        selectedCategory = _index >= categories.Length ? 0 : _index;
        scrollablePage.SetNumEntries(categories[selectedCategory].entries.Length);
        UpdateTabs();
    }

    //-----------------------------------------------------------------------------
    protected static bool FindID(string _id, out LexiconCategory _cat, out LexiconEntryInfo _entry, bool _onlyLocked)
    {
		_cat = null;
        _entry = null;
		if (string.IsNullOrEmpty(_id))
			return false;

        for (int i = 0; i < instance.categories.Length; ++i)
        {
            for (int j = 0; j < instance.categories[i].entries.Length; ++j)
            {
                // With _onlyLocked, entries that are already unlocked are skipped, so unlocking
                // the same id a second time finds nothing.
                if (_onlyLocked && instance.categories[i].entries[j].unlocked)
                    continue;

                if (_id.Equals(instance.categories[i].entries[j].id))
                {
                    _cat = instance.categories[i];
                    _entry = instance.categories[i].entries[j];
                    return true;
                }
            }
        }
        return false;
    }

    //-----------------------------------------------------------------------------
    public static void UnlockID(string _id, bool _fromSavegame = false)
    {
        LexiconCategory cat;
        LexiconEntryInfo entry;

        // Ids that are empty, unknown or already unlocked stop here with no side effects.
        if (FindID(_id, out cat, out entry, true) == false)
            return;

        entry.unlocked = true;
        entry.unseen = true;

		instance.UpdateUnseen();

		// check for complete category
		for (int i=0; i < cat.entries.Length; ++i)
        {
		    // Any locked entry means the category is not yet complete.
		    if (cat.entries[i].unlocked == false)
			    return;
        }

		// When loading from a save, or when the category was already rewarded, completion fires
		// nothing.
		if (_fromSavegame || cat.unlocked)
			return;

		// complete category!
		if (string.IsNullOrEmpty(cat.unlockOnComplete) == false)
		{
			OnUnlock(cat.unlockOnComplete);
			// cat.unlocked is set only when there is a reward to fire, and GetSaveData stores it
			// as a completed category.
			cat.unlocked = true;
        }
    }

    //-----------------------------------------------------------------------------
    public void GetData(GameObject _obj, int _index, bool _visibleToUser, DateTime _time)
    {
        LexiconEntry entry = _obj.GetComponent<LexiconEntry>();
        if (entry == null)
        {
            Debug.LogError("Lexicon.GetData(): " + _obj.name + " missing LexiconEntry component!");
            return;
        }

        // Indices outside the selected category get empty data, and SetData hides any row whose
        // icon is null.
        if (_index >= 0 && _index < categories[selectedCategory].entries.Length)
        {
            entry.SetData(categories[selectedCategory].entries[_index].icon, categories[selectedCategory].entries[_index].locaID, categories[selectedCategory].entries[_index].unlocked, categories[selectedCategory].entries[_index].unseen);
            // Only rows the user can actually see clear the unseen flag, and the tabs are then
            // refreshed so the badge counts drop.
            if (_visibleToUser && categories[selectedCategory].entries[_index].unseen)
            {
                categories[selectedCategory].entries[_index].unseen = false;
                UpdateTabs();
            }
        }
        else
        {
            entry.SetData(null, string.Empty, false, false);
        }
    }

    //-----------------------------------------------------------------------------
    public void UpdateTabs()
    {
        tabs.Clear();
        int unseen;
        for (int i=0; i < categories.Length; ++i)
        {
            unseen = 0;
            for (int j=0; j < categories[i].entries.Length; ++j)
            {
                if (categories[i].entries[j].unseen)
                    ++unseen;
            }

            // Each tab shows its category's unseen count and marks the selected category; for
            // example, two unseen entries give a count of 2.
            tabs.Add(i, categories[i].locaID, unseen, i == selectedCategory);
        }
		UpdateUnseen();
    }

	//-----------------------------------------------------------------------------
	public void UpdateUnseen()
	{
		// update new entries notificiation
		int n = 0;
		for (int i = 0; i < categories.Length; ++i)
		{
			for (int j = 0; j < categories[i].entries.Length; ++j)
			{
				if (categories[i].entries[j].unseen)
					++n;
			}
		}
		// The total of unseen entries across all categories drives the lexicon event button.
		IngameUI.ShowEventButton(EventButtonType.lexicon, n);
	}

	//-----------------------------------------------------------------------------
	public void OnScroll()
	{
		Game.PlaySound(SoundType.page);
	}
}
