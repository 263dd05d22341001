/*
 * Drives one quest row in the UI. SetQuest fills in the description, icon, reward labels and
 * progress from a QuestInfo and sets the Animator's show flag. UpdateProgress refreshes the count
 * text, the progress bar and the collect button. OnCollect asks QuestSystem to pay out the rewards
 * and hides the slot if that succeeds. OnAnimEvent then passes the end of the hide animation to
 * QuestSystem.OnSlotHidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestSlot : MonoBehaviour, IAnimEventsListener
{
	public Text 			txtDescription 	= null;
	public Image 			icon			= null;

	/// <summary>
	/// Hidden templates, one for each reward type; GetLabel clones them.
	/// </summary>
	[SerializeField] RewardLabel[] labels 	= null;

	public Slider			progressSlider	= null;
	public Text   			txtProgress		= null;
	public GameObject 		objTimer		= null;
	public Text   			txtTimer		= null;

	public GameObject		objCollect		= null;
	public RectTransform	rewardSpawnPoint= null;

	public string 			quest			{   get;	protected set; }
	public bool 			collected		{   get;	protected set; }
	public Season			season			{   get; protected set; }
	

	/// <summary>
	/// Keeps QuestSystem.OnSlotHidden from being called more than once for this slot.
	/// </summary>
	bool 	hidden = false;
	ActionType action;
	// The clones of the quest shown, removed when the slot gets its quest again.
	List<RewardLabel> rewardLabels = new List<RewardLabel>();

	public void SetQuest(QuestInfo _info, bool _new)
	{
		GetComponent<Animator>().SetBool("new", _new);
		SetQuest(_info);
	}

	public void SetQuest(QuestInfo _info)
	{
		// %COUNT% gets the target for the quest's current completion count, so repeated quests
		// show their larger target.
		txtDescription.text = LocaManager.GetString(_info.locaID).Replace("%COUNT%", _info.GetTargetValue().ToString());
		icon.sprite 		= _info.icon;

		quest 				= _info.id;
		action				= _info.action;
		season 				= _info.season;

		for(int i=0; i<labels.Length; i++)
		{
			labels[i].gameObject.SetActive(false);
		}

		for(int i=0; i<rewardLabels.Count; i++)
		{
			Destroy(rewardLabels[i].gameObject);
		}
		rewardLabels.Clear();

		// Each reward gets a fresh clone from GetLabel, while the templates stay hidden; the
		// clones of an earlier call are removed above.
		for(int i=0; i<_info.numRewardInfos; i++)
		{
			RewardLabel label = GetLabel(_info.GetRewardType(i));

			// A reward type with no matching template is logged and skipped, so that reward is not
			// shown.
			if(label == null)
			{
				Debug.LogError("QuestSlot.SetQuest: label missing for " + _info.GetRewardType(i).ToString());
				continue;
			}
			rewardLabels.Add(label);

			switch(_info.GetRewardType(i))
			{
				case RewardType.xp:
				case RewardType.coins:
				// Reward amounts are looked up for the number of completions so far, so rewards
				// scale with repeats.
				case RewardType.diamonds:					label.SetData(null,									 _info.GetRewardIntValue(i, _info.numCompleted).ToString());  break;
				case RewardType.storeItem:					label.SetData(Game.GetItemIcon(_info.GetRewardStringValue(i)),
														   									   				 _info.GetRewardIntValue(i, _info.numCompleted).ToString());  break;
				case RewardType.unlock:						label.SetData(_info.GetRewardSpriteValue(i),
														 											 _info.GetRewardIntValue(i, _info.numCompleted).ToString());  break;

				// An unknown type hides its clone, but the clone stays in rewardLabels and is
				// destroyed on the next call.
				default:									Debug.LogError("QuestSlot.SetQuest: missing logic for " + _info.GetRewardType(i).ToString());
															label.gameObject.SetActive(false); 					break;
			}
		}

		UpdateProgress(_info.currentCount, _info.GetTargetValue());

		// The slot animates in only when the quest has a non-empty id.
		if(!string.IsNullOrEmpty(quest))
			GetComponent<Animator>().SetBool("show",true);
	}

	public void UpdateProgress(int _countCurrent, int _countTarget)
	{
		// For have_coins quests the progress is the current coin balance, not the quest counter.
		int progress = (action == ActionType.have_coins ? Store.IngameStore.coins : _countCurrent);

		if(txtProgress != null)
		{
			txtProgress.text = progress.ToString() +"/"+ _countTarget.ToString();
		}
		
		if(progressSlider != null)
		{
			// For example, 7 of 10 shows the bar at 0.7, while 10 of 10 hides the bar and shows
			// the collect button.
			progressSlider.gameObject.SetActive(progress < _countTarget);
			progressSlider.value = (float)progress/(float)_countTarget;
		}

		if(objCollect != null)
		{
			objCollect.SetActive(progress >= _countTarget);
		}
	}

	public void OnCollect()
	{
		// The slot is marked collected and hidden only if QuestSystem accepts the collection.
		if(QuestSystem.CollectRewards(quest, rewardSpawnPoint.position))
		{
			collected = true;
			GetComponent<Animator>().SetBool("show",false);
		}
	}
	
	public void OnAnimEvent(UIAnimEventType _type)
	{
		if(!hidden && (_type == UIAnimEventType.leftHide || _type == UIAnimEventType.hidden))
		{
			hidden = true;
			QuestSystem.OnSlotHidden(this);
		}
	}

	 public RewardLabel GetLabel(RewardType _type)
	 {
		 for(int i=0; i<labels.Length; i++)
		 {
			 if(labels[i].IsType(_type))
				 return Game.InstantiatePrefab<RewardLabel>(labels[i].gameObject, labels[i].transform.parent, true);
		 }
		 
			return null;
	 }

	public void SetTimer(string _timer)
	{
		// A null or empty timer text hides the timer.
		if(!string.IsNullOrEmpty(_timer))
		{
			txtTimer.text = _timer;
			objTimer.SetActive(true);
		}
		else objTimer.SetActive(false);
	}
	
}
