/*
 * Holds one quest's serialized definition together with its runtime progress in a QuestSaveData.
 * Init must run first: it wraps the condition list, creates fresh save data and takes the season
 * from the conditions. SetSaveData may then swap in loaded data that has the same id. OnAction
 * checks a game event against the objective's filters and adds the event's value to the counters.
 * IsDone compares a counter with a target that grows with each completion, and OnCollected clears
 * the progress and counts the completion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

[Serializable]
public class QuestInfo
{
	[SerializeField] protected string			__id				= null;
	[SerializeField] protected int				__questState		= -1;
	[SerializeField] protected Sprite 			__icon	 			= null;
	[SerializeField] protected string 			__locaID	 		= null;
	[SerializeField] protected string 			__startMessageLocaID= null;
	[SerializeField] protected QuestObjective 	__objective  		= null;
	[SerializeField] protected RewardInfo[]		rewards  			= null;
	[SerializeField] protected List<Condition>	__conditions 		= null;
	 /// <summary>
	 /// Built from __conditions in Init and null before that.
	 /// </summary>
	 public ReadOnlyCollection<Condition> 		conditions     		= null;
	 [SerializeField] protected bool			__breakOnConditionFail;
	
	 [NonSerialized]  public bool 			unseen 	  = false;
	 [NonSerialized]  protected QuestCategory category = null;


	public string			id					{   get{ return __id; } }
	public int				questState			{   get{ return __questState; } }
	public Sprite 			icon				{   get{ return __icon; } }
	public string 			locaID				{   get{ return __locaID; } }
	public string 			startMessageLocaID	{   get{ return __startMessageLocaID; } }
	public QuestObjective 	objective			{   get{ return __objective; } }
	public int         		numRewardInfos		{   get{ return rewards != null ? rewards.Length : 0; } }
	public bool 			breakOnConditionFail{   get{ return __breakOnConditionFail; } }

	public QuestSaveData	savedata 			{   get;	protected set; }

	public bool 			active 				{   get{ return savedata.active; } }
	public int 				totalCount 			{   get{ return savedata.counterOverall; } }
	/// <summary>
	/// In countOverall mode progress is the lifetime counter, which also grows while the quest is
	/// inactive.
	/// </summary>
	public int 				currentCount 		{   get{ return (__objective.mode == QuestCountMode.countOverall ? savedata.counterOverall : savedata.counterCurrent); } }
	public int	 			numCompleted 		{   get{ return savedata.numCompleted; } }
	public ActionType		action				{   get{ return __objective.action; } }
	public Season			season				{   get; protected set; }

	public void	Init(QuestCategory _cat)
	{
		conditions  = new ReadOnlyCollection<Condition>(__conditions);
		savedata    = new QuestSaveData(id);
		category	= _cat;

		// The first season condition that has its flag set gives the season, and any later ones
		// are ignored.
		for(int i=0; i<conditions.Count; i++)
		{
			if(conditions[i].has && conditions[i].type == ConditionType.season)
			{
				season = conditions[i].valueSeason;
				break;
			}
		}	
	}

	public bool MaxRepetitionsReached()
	{
		// A negative repetitions value means no limit. With repetitions 2 this turns true at the
		// third completion, so the quest can be completed repetitions + 1 times.
		return(__objective.repetitions >=0 && savedata.numCompleted > __objective.repetitions);
	}

	public void  SetSaveData(QuestSaveData _data)
	{
		// Data saved under a different id is ignored, and the current save data stays.
		if(_data.id.Equals(id))
			savedata = _data;
	}


	public void   StartQuest()	
	{
		savedata.counterCurrent = 0;
		savedata.active		    = true;
	}

	public void   Break()		
	{
		savedata.counterCurrent = 0;
		savedata.active		    = false;
	}

	public bool IsDone()
	{
		// An inactive quest is never done, even if its counter has already reached the target.
		if(!savedata.active) return false;
		
		switch(__objective.mode)
		{
			case QuestCountMode.countOverall:	return savedata.counterOverall >= GetTargetValue();
			default:							return savedata.counterCurrent >= GetTargetValue();
		}
		
	}

	public bool OnAction(ActionType _action, AnimalType _animal, DiseaseID _disease, TherapyType _therapy, RoomType _room, HelperType _helper, LootBoxType _lootType, int _value)
	{
		if(__objective.action != _action)
			return false;

		// Each objective filter left at its "any" value matches every input: animal none, all or
		// default, therapy none, room none and helper undef. For loot boxes the "any" value is
		// basic.
		if(__objective.animal != 		 default(AnimalType) &&
		   __objective.animal != 		 AnimalType.none &&
		   __objective.animal != 		 AnimalType.all &&
		   __objective.animal != 	   	 _animal)
			return false;

		if(__objective.therapy != TherapyType.none  &&
		   __objective.therapy != _therapy)
			return false;

		if(WrongDisease(_disease))
			return false;

		if(__objective.room != 		   RoomType.none &&
		   __objective.room != 		   _room)
			return false;

		if(__objective.helper != 	   HelperType.undef &&
		   __objective.helper != 	   _helper)
			return false;
		
		if(__objective.lootBoxType != LootBoxType.basic &&
		   __objective.lootBoxType != _lootType)
			return false;


		// In currentValue mode the value is an absolute reading, so it overwrites both counters
		// and is not added.
		if(__objective.mode == QuestCountMode.currentValue)
		{
			savedata.counterOverall	= _value;
			savedata.counterCurrent	= _value;
		}
		else
		{
			// The overall counter always grows; the current counter grows only while the quest is
			// active.
			savedata.counterOverall += _value;
			
			if(savedata.active)
				savedata.counterCurrent += _value;
		}

		
		
		return true;
	}

	public void OnActionEditorTest()
	{
		if(savedata.active)
			savedata.counterCurrent++;
	}

	public void OnCollected()
	{
		savedata.counterCurrent = 0;
		savedata.active 		= false;
		savedata.numCompleted++;

		QuestSystem.UpdateCompleted();
	}

	public bool WrongDisease(DiseaseID _disease)
	{
		// A null or empty disease list accepts any disease; otherwise the disease must be one in
		// the list.
		if(__objective.diseases == null || __objective.diseases.Length <= 0)
			return false;

		for(int i=0; i<__objective.diseases.Length; i++)
		{
			if(_disease == __objective.diseases[i])
				return false;
		}

		return true;
	}

	public int GetTargetValue()
	{
		// The target is count × factor^completions + addition × completions, rounded. For example,
		// count 10, factor 1.2, addition 5 and 2 completions give 14.4 + 10 = 24.4, which rounds
		// to 24. Without save data the target is 1.
		return(savedata != null ? Mathf.RoundToInt( __objective.count * Mathf.Pow(__objective.repetitionFactor,savedata.numCompleted) + __objective.repetitionAddition * savedata.numCompleted) : 1);
	}


	public RewardInfo GetReward(int _index)
	{
		// An index at or past the end, or no rewards at all, gives null.
		return (rewards != null && _index < rewards.Length) ? rewards[_index] : null;
	}

	public RewardType GetRewardType(int _index)
	{
		return (rewards != null && _index < rewards.Length) ? rewards[_index].type : RewardType.undef;
	}

	public int GetRewardIntValue(int _index, int _repetition = 0)
	{
		return (rewards != null && _index < rewards.Length) ? rewards[_index].GetIntValue(_repetition) : 0;
	}

	/// <summary>
	/// Returns the value of the first reward of that type, or 0 if no reward has it.
	/// </summary>
	public int GetRewardIntValue(RewardType _type, int _repetition)
	{
		for(int i=0; i<rewards.Length; i++)
		{
			if(rewards[i].type == _type)
				return rewards[i].GetIntValue(_repetition);
		}

		return 0;
	}

	public string GetRewardStringValue(int _index)
	{
		return (rewards != null && _index < rewards.Length) ? rewards[_index].stringValue : string.Empty;
	}

	public Sprite GetRewardSpriteValue(int _index)
	{
		return (rewards != null && _index < rewards.Length) ? rewards[_index].spriteValue : null;
	}

	public QuestCategory GetCategory() {	return category;  }
}
