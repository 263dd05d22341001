/*
 * Keeps the quest library and moves quests through start, progress, collection and reward. Awake
 * initialises every quest and merges the categories flagged as main pool into one shared category;
 * that category, together with the remaining categories, is sorted into the fill order.
 * StartNextQuests adds quest ids to the saved active list and queues them in pending. Update turns
 * pending entries into UI slots one at a time. OnAction forwards game events to every quest, and
 * CollectRewards pays out and refills. Progress is saved as XML, and a daily video quest is
 * handled through the ad wrapper's reward callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

/// <summary>
/// Central class for all quests and rewards, holds a library of all used quests.
/// Quests are chosen based on the number and type of open room slots together with requirements.
/// </summary>
public class QuestSystem : Switchable
{
	/// <summary>
	/// These start as empty lambdas, so they can be invoked without a null check when nothing has
	/// subscribed.
	/// </summary>
	public static System.Action<int> OnNumCompletedChanged = (_num) => { };
	public static System.Action<string> onQuestDone = (_id) => {};
	public static System.Action<string> onQuestCollected = (_id) => { };
	
	/// <summary>
	/// A queue of quests waiting for a UI slot. Update consumes it from the front, one entry per
	/// delay.
	/// </summary>
	public static List<QuestInfo> pending = new List<QuestInfo>();
	
	[SerializeField] protected int maxQuests = 3;				// Number of active quests without a video
	[SerializeField] protected float newQuestDelay = 0.2f;		// Delay in seconds between two consecutive quest slot additions.
	[SerializeField] protected string editorQuest = null;		// Example quest to display in the editor inspector
	[SerializeField] protected GameObject entryPrefab;			// Prefab of a local quest gui slot
	[SerializeField] protected GameObject entryPrefabVideo;		// Prefab of a local video quest gui slot
	[SerializeField] protected QuestCategory[] questCategories;	// The library of all quests, sorted in categories
	[SerializeField] protected QuestInfo dailyVideoQuest;

	/// <summary>
	/// Set in Awake. Every static method reads through it, so they all need Awake to have run.
	/// </summary>
	protected static QuestSystem instance;
    public static QuestCategory mainPool;
	protected QuestSystemSaveData savedata = new QuestSystemSaveData();	
	protected List<QuestSlot> slots = new List<QuestSlot>();
	protected QuestSlot videoSlot = null;
	/// <summary>
	/// Starts at 0, so the very first pending quest gets its slot on the first eligible frame.
	/// </summary>
	protected float pendingCounter = 0.0f;
	/// <summary>
	/// The number of active quests that are done or still unseen, recomputed by UpdateCompleted.
	/// </summary>
	public static int numCompleted { get; protected set; }
	/// <summary>
	/// True only between a successful video and the payout. While it is true, CollectRewards pays
	/// the video quest instead of showing the ad again.
	/// </summary>
	private bool videoComplete = false;
	private Vector2 videoRewardPosition;
	private List<QuestCategory> questCategoriesSorted = new List<QuestCategory>();
	/// <summary>
	/// The next local midnight after the video slot was created. OnSeasonUpdate counts down to it.
	/// </summary>
	private System.DateTime videoQuestEnd;

	private void Awake ()
    {
		instance = this;
		entryPrefab.SetActive(false);
		entryPrefabVideo.SetActive(false);

		List<string> uniqueness = new List<string>();
		// This local list holds the merged main pool quests. It is wrapped into the static field
		// of the same name after the loop.
		List<QuestInfo> mainPool = new List<QuestInfo>();

		for (int icat=0; icat<questCategories.Length; icat++)
		{
            if (!questCategories[icat].memberOfMainPool)
            {
                questCategoriesSorted.Add(questCategories[icat]);
            }
			for (int iquest=0; iquest<questCategories[icat].quests.Length; iquest++)
			{
				QuestInfo info = questCategories[icat].quests[iquest];
				info.Init(questCategories[icat]);

				if (questCategories[icat].memberOfMainPool)
				{
					mainPool.Add(info);
					// Main pool quests are expected to have a negative state, so they are not tied
					// to the state progression in UpdateQuestID.
					if (info.questState >= 0)
					{
						Debug.LogError("QuestSystem.Awake: mainpool quest with state: " + info.id);
					}
				}

				// These editor-only checks only log errors and never stop loading.
				if (Game.editorMode)
				{
					// Test uniqueness
					if (!uniqueness.Contains(info.id))
					{
						uniqueness.Add(info.id);
					}
					else
					{
						Debug.LogError("QuestSystem.Awake - quest id already used: " + info.id);
					}

					if (info.numRewardInfos < 1)
					{
						Debug.LogError("QuestSystem.Awake - quest without reward: " + info.id);
					}
					else
					{
						for (int irw=0; irw<info.numRewardInfos; irw++)
						{
							// Test if input data is valid
							if (info.GetRewardType(irw) == RewardType.undef)
							{
								Debug.LogError("QuestSystem.Awake - quest without reward type set: " + info.id);
							}
							if (string.IsNullOrEmpty(info.GetRewardStringValue(irw)) && info.GetRewardIntValue(irw) == 0)
							{
								Debug.LogError("QuestSystem.Awake - quest without reward value: " + info.id);
							}
							if (info.GetRewardType(irw) == RewardType.unlock && info.GetRewardSpriteValue(irw) == null)
							{
								Debug.LogError("QuestSystem.Awake - unlock without icon value: " + info.id);
							}
						}
					}
				}
			}
		}
		// The video quest belongs to no category and is found only by the fallback in GetInfo.
		dailyVideoQuest.Init(null);
        QuestSystem.mainPool = new QuestCategory(mainPool, maxQuests);
        // With this flag, main pool quests are limited by maxQuests in StartNextQuests and counted
        // by CountActiveMainPoolQuests.
        QuestSystem.mainPool.countForGlobalMaximum = true;
		questCategoriesSorted.Add(QuestSystem.mainPool);
		// The sort order is the order in which StartNextQuests fills categories, so earlier
		// categories get first claim on the global limit.
		questCategoriesSorted.Sort(QuestCategory.Compare);
	}

	private void OnEnable()
	{
		Store.IngameStore.OnCoinsAdded += OnCoinsAdded;
	}

	private void OnDisable()
	{
		Store.IngameStore.OnCoinsAdded -= OnCoinsAdded;
	}

	public override void Show (bool _show, UIStateID _newState, UIStateID _lastState, bool _instant = true)
	{
		// Slots for saved active quests are created directly, without animation; only newly
		// started quests go through pending. Hiding destroys every slot but keeps savedata.active,
		// so those quests get slots again on the next show.
		if (_show && !uiActive)
		{
			// Load save data entries
			for (int ia=0; ia<savedata.active.Count; ia++)
			{
				QuestInfo info = GetInfo(savedata.active[ia]);
				info.unseen = false;
				AddSlot(info, false);
			}

			// Add the video slot
			AddVideoSlot(false);
			
			SeasonManager.OnSeasonUpdate += OnSeasonUpdate;

			StartNextQuests(true);
			UpdateCompleted();

			SeasonManager.UpdateSeasons();
		}
		else if (!_show)
		{
			// Unregister ourselves from the season manager event
			SeasonManager.OnSeasonUpdate -= OnSeasonUpdate;

			for (int i=0; i<slots.Count; i++)
			{
				Destroy(slots[i].gameObject);
			}
			slots = new List<QuestSlot>();
			videoSlot = null;
			// Queued quests are dropped here, because they are already in savedata.active and will
			// be rebuilt from it on the next show.
			pending = new List<QuestInfo>();
		}
		base.Show(_show, _newState, _lastState, _instant);
	}

	private void Update()
	{
		if (Timer.timeStopped || savedata == null)
		{
			return;
		}
		
		if (pending.Count > 0)
		{
			// Test if any slot is currently being collected
			bool collectActive = false;
			// New slots are held back while any slot is in the middle of being collected.
			for(int i=0; i<slots.Count; i++)
			{
				if(slots[i].collected == true)
				{
					collectActive = true;
				}
			}
			if(collectActive == false)
			{
				// Add the quests with a delay to imitate a quest-in-animation
				pendingCounter -= Time.deltaTime;
				// The counter only runs while something is pending, and it is left at
				// newQuestDelay after each add. Example: with a delay of 0.2, the first quest of a
				// later batch appears 0.2 s after it is queued, and the next appears 0.2 s after
				// that.
				if (pendingCounter<=0.0f)
				{
					pendingCounter = newQuestDelay;
					AddSlot(pending[0], true);
					pending.RemoveAt(0);
				}
			}
		}
		base.Update();
	}

	public override void OnAnimEvent (UIAnimEventType _type)
	{
		base.OnAnimEvent (_type);
	}

	public override void SetSaveData(string _data, int _version)
	{
		// Empty data, or data that fails to parse, starts a fresh save. An empty string is also
		// what GetSaveData returns when serialising fails.
		if (string.IsNullOrEmpty(_data))
		{
			InitSaveGame();
		}
		else
		{
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(QuestSystemSaveData));
				using (TextReader reader = new StringReader(_data))
				{
					using (XmlReader xreader = XmlReader.Create(reader))
					{
						savedata = (QuestSystemSaveData)ser.Deserialize(xreader);
					}
				}
			}
			catch (System.Exception _e)
			{
				Debug.LogWarning("QuestSystem.SetSaveData(): exception: " + _e);
				InitSaveGame(); // safe fallback: reset save data
			}
		}

		// Older save data has no quest values yet
		if (savedata.questValues == null)
		{
			// The first category's value is seeded from the old single quest state, so at least
			// one category must exist.
			savedata.questValues = new List<QuestValue>();
			savedata.questValues.Add(new QuestValue(questCategories[0].id, savedata.currentQuestState));
		}

        for (int q=0; q<savedata.quests.Count; q++)
		{
            // Each saved quest record is pushed into the matching QuestInfo before any quests are
            // restarted.
            SetSaveData(savedata.quests[q]);
		}

		// Continue with active quests
		if (savedata.active.Count > 0 || savedata.currentQuestState >= 0)
		{
			// The false argument queues no slots, so any quest started here is marked unseen and
			// counts in numCompleted until it is shown.
			StartNextQuests(false);
		}

		UpdateCompleted();
	}

	public override void InitSaveGame()
	{
        savedata = new QuestSystemSaveData();
		base.InitSaveGame();
	}

    /// <summary>
    /// Every quest whose id matches receives the data, and ids that are not in the library are
    /// ignored.
    /// </summary>
    protected void SetSaveData(QuestSaveData _data)
    {
        for (int c = 0; c < questCategories.Length; c++)
        {
            for (int q = 0; q < questCategories[c].quests.Length; q++)
            {
                if (questCategories[c].quests[q].id.Equals(_data.id))
                {
                    questCategories[c].quests[q].SetSaveData(_data);
                }
            }
        }
    }

    public override string GetSaveData()
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(QuestSystemSaveData));
            using (StringWriter writer = new StringWriter())
            {
                // The quests list is rebuilt from each quest's current save data on every save, so
                // it always reflects the live library.
                savedata.version = 1;
                savedata.quests = new List<QuestSaveData>();
                for(int c=0; c<questCategories.Length; c++)
				{
					for(int q=0; q<questCategories[c].quests.Length; q++)
					{
                        savedata.quests.Add(questCategories[c].quests[q].savedata);
                    }
                }
                serializer.Serialize(writer, savedata);
                return writer.ToString();
            }
        }
        catch (Exception _e)
        {
            Debug.LogError("QuestSystem.GetSaveData(): exception: " + _e);
        }
        return string.Empty;
    }

    /// <summary>
    /// Searches the categories in order, then the video quest. An unknown id logs an error and
    /// returns null.
    /// </summary>
    private static QuestInfo GetInfo(string _id)
	{
		QuestInfo quest = null;
		for (int c=0; c<instance.questCategories.Length; c++)
		{
			quest = instance.questCategories[c].GetInfo(_id);
			if (quest != null)
			{
				return quest;
			}
		}
		if (instance.dailyVideoQuest.id.Equals(_id))
		{
			return instance.dailyVideoQuest;
		}
		Debug.LogError("QuestSystem.GetInfo(): id not found: " + _id);
		return null;
	}

	public static int GetCompletionCount(string _id)
	{
		QuestInfo quest = GetInfo(_id);
		// Returns -1 for an unknown id.
		return (quest != null) ? quest.savedata.numCompleted : -1;
	}

	public static void UpdateQuestID()
	{
		// Reports the finished state, then advances by one. The state then drops back to the
		// lowest state of any never-completed quest at or below the new value. Example: state 3
		// becomes 4, and an uncompleted quest at state 2 pulls it back to 2. Negative states are
		// skipped.
		OnAction(ActionType.finished_quest_state, instance.savedata.currentQuestState); // BEFORE we change it
		// Update before next state.
		instance.savedata.currentQuestState++;
		// Search for the lowest state, we just did not look for it all the time
		for (int c=0; c<instance.questCategories.Length; c++)
		{
			for (int q=0; q<instance.questCategories[c].quests.Length; q++)
			{
				if (instance.questCategories[c].quests[q].questState < 0)
				{
					continue;
				}
				// Quests that are never completed at any state have lowest priority,
				// they count to make progress.
				if (  instance.questCategories[c].quests[q].numCompleted == 0
					&&instance.questCategories[c].quests[q].questState <= instance.savedata.currentQuestState)
				{
					instance.savedata.currentQuestState = instance.questCategories[c].quests[q].questState;
				}
			}
		}
	}

	/// <summary>
	/// Works in three phases. First it drops active quests that are unknown or broken, walking
	/// backwards so RemoveAt skips no entry. Then it syncs each category's stored value to the
	/// category's state. Finally it fills the categories in sorted order.
	/// </summary>
	public static void StartNextQuests(bool _addSlot)
	{
		// The following loop is a bit awkward, but we want to tell the information about state BEFORE it's being changed
		for (int i=instance.savedata.active.Count-1; i>=0; i--)
		{
			// This has to happen first so that we can leave a mainpool quest with higher prio of state first
			// mainpool quests have priority over category quests, there can be only one active mainpool at any time
			QuestInfo info = GetInfo(instance.savedata.active[i]);
			// An id no longer in the library (e.g. after an update) is dropped from the active list.
			if (info == null)
			{
				instance.savedata.active.RemoveAt(i);
			}
			else if (info.breakOnConditionFail && !ConditionChecker.Check(info.conditions, instance.savedata.active[i]))
			{
				info.Break();
				instance.savedata.active.RemoveAt(i);
			}
		}

		// Check if there are new states to go for
		for (int c=0; c<instance.questCategories.Length; c++)
		{
			// Each category's value is stored under its id, with 0 as the default when none is
			// saved.
			int state = QuestSystem.GetQuestValue(instance.questCategories[c].id, 0);
			if (state != instance.questCategories[c].GetState())
			{
				instance.SetQuestValue(instance.questCategories[c].id, instance.questCategories[c].GetState());
				Debug.Log("Quest cat " + instance.questCategories[c].id + " state from " + state + " to " + instance.questCategories[c].GetState());
			}
		}

		// Start the next quests, one after another, per category they have a priority attribute
		int countM = instance.CountActiveMainPoolQuests();
		for (int c=0; c<instance.questCategoriesSorted.Count; c++)
		{
			int countC = instance.questCategoriesSorted[c].CountActive();
			// A category keeps taking quests while it is below its own maximum and one of these
			// holds: the global main pool count is under maxQuests, the category is exempt from
			// the global limit, or it is below its minQuests. Example: with maxQuests 3 and 3
			// active, a category with minQuests 1 and none active still gets one quest.
			while (   (countM < instance.maxQuests || !instance.questCategoriesSorted[c].countForGlobalMaximum || countC < instance.questCategoriesSorted[c].minQuests)
				   && countC < instance.questCategoriesSorted[c].maxQuests)
			{
				QuestInfo info = instance.questCategoriesSorted[c].GetNextQuest(QuestSystem.GetQuestValue(instance.questCategoriesSorted[c].id, 0));
				if (info != null && info.GetCategory() == mainPool && instance.CountActiveFromCategory(info.GetCategory()) >= 2)
				{
					// Only 2 mainpool quests from one category
				}
				else
				{
					if (info != null)
					{
						StartQuest(info, _addSlot, true);
					}
					else
					{
						// When the category has no next quest, filling moves on to the next
						// category.
						break;
					}

					// Both counts are recomputed after each start, because StartQuest changes
					// savedata.active.
					countC = instance.questCategoriesSorted[c].CountActive();
					countM = instance.CountActiveMainPoolQuests();
				}
			}
		}
	}

	private int CountActiveFromCategory(QuestCategory _cat)
	{
		int count = 0;
		foreach(string s in savedata.active)
		{
			if(GetInfo(s).GetCategory() == _cat)
			{
				count++;
			}
		}
		return count;
	}

	public static bool StartQuest(string _id, bool _addSlot, bool _isNew)
	{
		return StartQuest(GetInfo(_id), _addSlot, _isNew);
	}

	/// <summary>
	/// The id is appended to the active list and the method always returns true. With _addSlot, the
	/// quest is queued for a slot; without it, the quest is flagged unseen. The popup appears only
	/// for new quests that have a start message id.
	/// </summary>
	public static bool StartQuest(QuestInfo _info, bool _addSlot, bool _isNew)
	{
		_info.StartQuest();
		instance.savedata.active.Add(_info.id);
		if (_addSlot)
		{
			pending.Add(_info);
		}
		if (_isNew && !string.IsNullOrEmpty(_info.startMessageLocaID))
		{
			UISystem.ShowPopup(PopupType.quest, LocaManager.GetString(_info.startMessageLocaID), _info.icon);
		}
		if (!_addSlot)
		{
			_info.unseen = true;
		}
		UpdateCompleted();
		return true;
	}

	public static void AddSlot(QuestInfo _info, bool _new)
	{
		// The slot is cloned under the same parent as the template prefab.
		QuestSlot slot = Game.InstantiatePrefab<QuestSlot>(instance.entryPrefab, instance.entryPrefab.transform.parent);
		slot.SetQuest(_info, _new);
		instance.slots.Add (slot);
	}

    #region actions

    /// <summary>
    /// These overloads fill every unspecified detail with undef and the value with 1.
    /// </summary>
    public static bool OnAction(ActionType _action)
    {
        return OnAction(_action, AnimalType.undef, DiseaseID.undef, TherapyType.undef, RoomType.undef, HelperType.undef, LootBoxType.undef, 1);
    }

    public static bool OnAction(ActionType _action, AnimalType _animal, DiseaseID _disease, TherapyType _therapy)
    {
        return OnAction(_action, _animal, _disease, _therapy, RoomType.undef, HelperType.undef, LootBoxType.undef, 1);
    }

    public static bool OnAction(ActionType _action, AnimalData _animal)
    {
        return OnAction(_action, (_animal!=null)?_animal.type:AnimalType.undef, DiseaseID.undef, TherapyType.undef, RoomType.undef, HelperType.undef, LootBoxType.undef, 1);
    }

    public static bool OnAction(ActionType _action, RoomType _room)
    {
        return OnAction(_action, AnimalType.undef, DiseaseID.undef, TherapyType.undef, _room, HelperType.undef, LootBoxType.undef, 1);
    }

    public static bool OnAction(ActionType _action, AnimalData _animal, RoomType _room)
    {
        return OnAction(_action, (_animal != null) ? _animal.type : AnimalType.undef, DiseaseID.undef, TherapyType.undef, _room, HelperType.undef, LootBoxType.undef, 1);
    }

    public static bool OnAction(ActionType _action, HelperType _helper)
    {
        return OnAction(_action, AnimalType.undef, DiseaseID.undef, TherapyType.undef, RoomType.undef, _helper, LootBoxType.undef, 1);
    }

    public static bool OnAction(ActionType _action, int _value)
    {
        return OnAction(_action, AnimalType.undef, DiseaseID.undef, TherapyType.undef, RoomType.undef, HelperType.undef, LootBoxType.undef, _value);
    }

    public static bool OnAction(ActionType _action, LootBoxType _lootType)
    {
        return OnAction(_action, AnimalType.undef, DiseaseID.undef, TherapyType.undef, RoomType.undef, HelperType.undef, _lootType, 1);
    }

    public static bool OnAction(ActionType _action, AnimalType _animal, DiseaseID _disease, TherapyType _therapy, RoomType _room, HelperType _helper, LootBoxType _lootType, int _value)
	{
		// Report to analytics
		string id = _action.ToString();
		// Every action is sent to analytics under the action's name, with all the details as
		// strings, before any quest sees it.
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("animal", _animal.ToString());
		parameters.Add("disease", _disease.ToString());
		parameters.Add("therapy", _therapy.ToString());
		parameters.Add("room", _room.ToString());
		parameters.Add("helper", _helper.ToString());
		parameters.Add("loot", _lootType.ToString());
		parameters.Add("value", _value.ToString());
        AnalyticsEvent.Custom(id, parameters);

        for (int c = 0; c < instance.questCategories.Length; c++)
		{
			for (int q=0; q<instance.questCategories[c].quests.Length; q++)
			{
				if (instance.questCategories[c].quests[q].OnAction(_action, _animal, _disease, _therapy, _room, _helper, _lootType, _value))
				{
					QuestSlot slot = instance.FindSlot(instance.questCategories[c].quests[q].id);
					if (slot != null)
					{
						slot.UpdateProgress(instance.questCategories[c].quests[q].currentCount, instance.questCategories[c].quests[q].GetTargetValue());
						// This break only ends the current category's loop. Other categories are
						// still processed, and quests without a slot never cause a break.
						break; // do not update more than one quest per action (means different qu)
					}
				}
			}
		}
		UpdateCompleted();
		// Always returns false.
		return false;
	}

    #endregion

    #region collect
    public static bool CollectRewards(string _questID, Vector2 _position)
	{
		// The video quest!
		QuestInfo q = GetInfo(_questID);
		// First click on the video quest: subscribe to the reward callback, show the ad and pay
		// nothing. OnVideoDone sets videoComplete and calls back in to pay.
		if (q == instance.dailyVideoQuest && !instance.videoComplete)
		{
			instance.videoRewardPosition = _position;
			IronSourceWrapper.onVideoRewardCallback += instance.OnVideoDone;
			IronSourceWrapper.ShowVideo();
			AnalyticsEvent.Custom("OnDailyVideoButton", null);
			Game.PlayClickSound();
			return false;
		}

		// An inactive or unknown quest returns false, except the video quest, which is paid even
		// when it is not active.
		if(q == null || !q.active)
        {
			if (q != instance.dailyVideoQuest)
			{
				if (q == null)
				{
					Debug.LogError("QuestSystem.CollectReward - quest not found: " + _questID);
				}
				return false;
			}
		}

		for (int irw=0; irw<q.numRewardInfos; irw++)
        {
            // Each reward is handed over with the quest's completion count.
            Game.CollectReward(q.GetReward(irw), q.numCompleted, _position);            
        }

		if (q == instance.dailyVideoQuest)
		{
			// Stamping the time blocks AddVideoSlot until the next calendar day.
			instance.savedata.lastDailyVideo = System.DateTime.Now;
			instance.videoComplete = false;
		}
		q.OnCollected();
        instance.savedata.active.Remove(q.id);

		// Only quests with a non-negative state advance the state progression.
		if (q.questState >= 0)
		{
			UpdateQuestID();
		}
        onQuestCollected(_questID);
		UpdateCompleted();
        // Collecting frees room under the limits, so replacement quests are queued for slots
        // straight away.
        StartNextQuests(true);
		return true;
    }

	public static void OnSlotHidden(QuestSlot _slot)
	{
		// Removes the slot from the list and destroys its object; the quest's active state is left
		// unchanged.
		if (_slot != null)
		{
			QuestInfo info = GetInfo(_slot.quest);
			instance.slots.Remove(_slot);
			Destroy(_slot.gameObject);
		}
	}

	private static bool ActiveQuestsContainAction(ActionType _action)
	{
		// Returns true when any quest with this action currently has a slot.
		for (int c=0; c<instance.questCategories.Length; c++)
		{
			for (int q=0; q<instance.questCategories[c].quests.Length; q++)
			{
				if(instance.questCategories[c].quests[q].action != _action)
				{
					continue;
				}
				for (int s = 0; s < instance.slots.Count; s++)
				{
					if (instance.questCategories[c].quests[q].id.Equals(instance.slots[s].quest))
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The video quest is not in any category, so it is never counted. The event fires on every
	/// call, even when the count is unchanged.
	/// </summary>
	public static void UpdateCompleted()
	{
		numCompleted = 0;
		for (int c=0; c<instance.questCategories.Length; c++)
		{
			for (int q=0; q<instance.questCategories[c].quests.Length; q++)
			{
				if (instance.questCategories[c].quests[q].active)
				{
					if (instance.questCategories[c].quests[q].IsDone() || instance.questCategories[c].quests[q].unseen)
					{
						numCompleted++;
					}
				}
			}
		}

		OnNumCompletedChanged(numCompleted);
	}
	#endregion

	protected QuestSlot FindSlot(string _id)
	{
		if (slots == null) { return null; }

		for (int i = 0; i < slots.Count; i++)
		{
			if (_id.Equals(slots[i].quest))
			{
				return slots[i];
			}
		}
		return null;
	}

	public static void OnAnimalSpawned()
	{
		UpdateQuestID();
		// Slots are only queued when the quest UI is shown; otherwise new quests are flagged
		// unseen.
		StartNextQuests(instance.uiActive);
	}

	public void OnCoinsAdded(int _value)
	{
		// Two actions are sent: the amount gained and the new coin total.
		OnAction(ActionType.collect_coins, _value);
		OnAction(ActionType.have_coins, Store.IngameStore.coins);
	}

	/// <summary>
	/// Updates the value for the key if it exists, otherwise appends it.
	/// </summary>
	protected void SetQuestValue(string _key, int _value)
	{
		for (int i=0; i<savedata.questValues.Count; i++)
		{
			if (savedata.questValues[i].id.Equals(_key))
			{
				savedata.questValues[i].value = _value;
				return;
			}
		}
		savedata.questValues.Add(new QuestValue(_key, _value));
	}

	public static int GetQuestValue(string _key, int _default)
	{
		for (int i=0; i<instance.savedata.questValues.Count; i++)
		{
			if (instance.savedata.questValues[i].id.Equals(_key))
			{
				return instance.savedata.questValues[i].value;
			}
		}
		return _default;
	}

	public void AddVideoSlot(bool _new)
	{
		// No slot is added if one already exists, if no video is available, or if a video was
		// already collected on the same calendar day.
		if (videoSlot != null || !IronSourceWrapper.IsVideoAvailable())
		{
			return;
		}

		if (savedata.lastDailyVideo.DayOfYear == System.DateTime.Now.DayOfYear && savedata.lastDailyVideo.Year == System.DateTime.Now.Year)
		{
			return;
		}

		if (dailyVideoQuest.savedata == null)
		{
			dailyVideoQuest.SetSaveData(new QuestSaveData(dailyVideoQuest.id));
		}

		videoSlot = Game.InstantiatePrefab<QuestSlot>(instance.entryPrefabVideo, instance.entryPrefabVideo.transform.parent);
		videoSlot.SetQuest(dailyVideoQuest, _new);
		// Example: a slot added at 15:30 ends at 00:00 the next day, so its timer shows 8.5 hours.
		videoQuestEnd = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day) + TimeSpan.FromDays(1);
		instance.slots.Add (videoSlot);
	}

	public void OnVideoDone(bool _success)
	{
		// The callback is unsubscribed on every result, so a later video does not pay this quest
		// again. A failed video leaves the slot in place for another try.
		IronSourceWrapper.onVideoRewardCallback -= OnVideoDone;
		AnalyticsEvent.Custom("OnReportVideoDone", new Dictionary<string, object>{ {"success", _success.ToString()} });
		if(_success == true)
		{
			// Set before CollectRewards so the call pays the reward instead of starting the ad
			// again. Paid through the slot, so the slot is collected and hides: one video a day.
			videoComplete = true;
			if(videoSlot != null)
				videoSlot.OnCollect();
			else
				CollectRewards(dailyVideoQuest.id, videoRewardPosition);
		}
	}

	/// <summary>
	/// The video slot counts down to midnight, and the deadline rolls forward a day once it has
	/// passed. Every other slot shows the time left only while its season is the current one.
	/// </summary>
	public void OnSeasonUpdate(Season _season, TimeSpan _timeElapsed, TimeSpan _timeLeft, string _timeLeftString)
	{
		for (int i=0; i<slots.Count; i++)
		{
			if (slots[i] == videoSlot)
			{
				// Special case for video quests: Restart on a new day, not just on end of season 'daily' (that one is not set, anyway)
				if (videoQuestEnd < System.DateTime.Now)
				{
					videoQuestEnd = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day) + TimeSpan.FromDays(1);
				}
				slots[i].SetTimer(SeasonManager.TimeSpanToString(videoQuestEnd - System.DateTime.Now));
				continue;
			}

			slots[i].SetTimer((slots[i].season != Season.none && slots[i].season == _season) ? _timeLeftString : string.Empty);
		}
	}

	/// <summary>
	/// Counts active quests in categories that count toward the global limit, skipping unknown ids
	/// and the video quest.
	/// </summary>
	private int CountActiveMainPoolQuests()
	{
		int count = 0;
		for (int i=0; i<savedata.active.Count; i++)
		{
			QuestInfo q = GetInfo(savedata.active[i]);
			if (q == null || q == dailyVideoQuest)
			{
				continue;
			}
			if (q.GetCategory().countForGlobalMaximum)
			{
				count++;
			}
		}
		return count;
	}
}
