/*
 * Runs a cycle of daily rewards. A coroutine started in Awake polls every 15 seconds and shows the
 * daily bonus event button once the local date differs from the last collection. Show refreshes
 * the entry widgets through FillData, and each entry's reward is granted through OnCollect, which
 * advances the shared save record. That record holds the collection count and time, and it
 * round-trips through XML via SetSaveData and GetSaveData. It stays null until SetSaveData or
 * InitSaveGame has run, so FillData and OnCollect need it set first.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : Switchable
{

    [SerializeField]
    protected DailyRewardEntry[] entries;


    /// <summary>
    /// Both actions start as empty lambdas, so they can be invoked with no subscribers and need no
    /// null check.
    /// </summary>
    public static Action<string, string, string, float> OnPurchase = (a, b, x, y) => { };
    public static Action<string> OnUnlock = (a) => { };

    protected DailyRewardSaveData savedata;

    protected static DailyReward instance;
    /// <summary>
    /// activEntry is the index in the current cycle that the next collection falls on, and
    /// activReward is the index of the entry collectable now; activReward keeps its old value when
    /// no entry is active.
    /// </summary>
    protected int activEntry;
    protected int activReward;

    void Awake()
    {
        instance = this;
        // The check loop runs for the component's lifetime and copes with savedata still being
        // null until the save is loaded.
        StartCoroutine(Check());

    }

    public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
    {
        if (_show)
        {
            // Entries are refreshed before the base Show runs, so the panel opens with their
            // current state.
            FillData();
        }
        base.Show(_show, _newState, _lastState, _instant);
    }


    public override void OnAnimEvent(UIAnimEventType _type)
    {
        switch (_type)
        {
            case UIAnimEventType.visible:
                break;

            case UIAnimEventType.leftHide:
            case UIAnimEventType.hidden:
                break;
        }
        base.OnAnimEvent(_type);
    }

    #region savegame stuff
    public override void SetSaveData(string _data, int _version)
    {
        if (string.IsNullOrEmpty(_data))
        {
            InitSaveGame();
            return;
        }

        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DailyRewardSaveData));

            using (StringReader sr = new StringReader(_data))
            {
                using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(sr))
                {
                    savedata = (DailyRewardSaveData)serializer.Deserialize(xmlReader);
                }
            }
        }
        catch (System.Exception e)
        {
            // Unreadable data is logged and replaced by a fresh record, which drops the stored
            // collection count.
            Debug.LogWarning("DailyReward.SetSaveData(): exception: " + e);
            InitSaveGame();
        }
    }

    public override void InitSaveGame()
    {
        savedata = new DailyRewardSaveData();
        // Stamping the current time means a fresh record opens its first reward only on the next
        // calendar day.
        savedata.lastCollected = DateTime.Now;
        base.InitSaveGame();
    }

    public override string GetSaveData()
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DailyRewardSaveData));

            using (StringWriter sw = new StringWriter())
            {
                serializer.Serialize(sw, savedata);
                return sw.ToString();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("DailyReward.GetSaveData(): exception: " + e);
        }

        // A failed serialization yields an empty string, which SetSaveData later treats as no data
        // and resets.
        return string.Empty;
    }
    #endregion


    public void FillData()
    {
        // With 7 entries and 9 collections, activEntry is 9 % 7 = 2 and offset is 7. The widgets
        // then show days 7 to 13, days 7 and 8 are collected, and day 9 at index 2 is the next
        // one.
        activEntry = savedata.numCollected % entries.Length;
        int offset = (savedata.numCollected / entries.Length) * entries.Length;

        for (int i = 0; i < entries.Length; i++)
        {
            int day = offset + i;
            bool collected = day < savedata.numCollected;
            // Only the next uncollected day can be active, and only on another calendar day than
            // the last collection; checking that now is later than lastCollected stops a
            // clock set back from unlocking a reward.
            bool active = (day == savedata.numCollected) && DateTime.Now.Date != savedata.lastCollected.Date && DateTime.Now > savedata.lastCollected;
            if (active)
            {
                activReward = i;
            }
            entries[i].Init(day, collected, active);

        }

        // The panel is open, so the event button is removed; the Check loop can show it again
        // while the reward stays uncollected.
        IngameUI.HideEventButton(EventButtonType.dailyBonus);

    }


    public void OnCollect(DailyRewardEntry _entry)
    {
        // Only one kind of reward is granted, checked in the order coins, then diamonds, then
        // items, so an entry with coins never grants its diamonds or items.
        if (_entry.content.coins > 0)
        {
            UIRewards.Add(FlyingObjectType.coin, _entry.content.coins, _entry.GetCenter());
        }
        else if (_entry.content.diamonds > 0)
        {
            UIRewards.Add(FlyingObjectType.diamond, _entry.content.diamonds, _entry.GetCenter());
        }
        else
        {
            var items = _entry.content.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                UIRewards.AddItem(items[i], _entry.content.GetItemCountPerEntry(), _entry.GetCenter());
            }
        }

        Game.PlayClickSound();
        QuestSystem.OnAction(ActionType.collect_daily_bonus);
		// Only this entry is switched to collected; the others keep their look until the next
		// FillData. The count and time stamp set below make the following calendar day the next
		// active one.
		_entry.SetCollected(true, false);
		savedata.numCollected +=1;
		savedata.lastCollected = DateTime.Now;
    }



    IEnumerator Check()
    {
        while (true)
        {
            // Skipped while the game timer is stopped, while the panel is active, or before save
            // data exists.
            if (!Timer.timeStopped && !uiActive && savedata != null)
            {
                if (DateTime.Now.Date != savedata.lastCollected.Date && DateTime.Now > savedata.lastCollected)
                {
                    IngameUI.ShowEventButton(EventButtonType.dailyBonus, 1, true, true);
                }
            }
            // Polling every 15 seconds means the button can appear up to that long after midnight.
            yield return new WaitForSeconds(15f);
        }
    }
}
