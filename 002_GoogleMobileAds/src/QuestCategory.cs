/*
 * Holds one category of quest definitions, finds a quest by id, orders categories by priority and
 * picks which of its quests to offer next. GetState and GetNextQuest both use a numeric quest
 * state. A quest with a negative state is a fallback that can be picked at random. A quest with a
 * state of zero or more is offered in state order and only until it has been completed once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class QuestCategory
{
	public string		id;
	public int			priority;
	public int			minQuests;
	public int			maxQuests = 3;
	public QuestInfo[]	quests;

	public bool			memberOfMainPool;
	public bool			countForGlobalMaximum;

	[NonSerialized] public bool	mainPool;

	public QuestCategory(List<QuestInfo> _quests, int _numMax)
	{
		mainPool 	= true;
		minQuests 	= 0;
		maxQuests 	= _numMax;
		priority 	= 0;
		quests		= _quests.ToArray();
	}

	public QuestInfo GetInfo(string _id)
	{
		for(int i=0; i<quests.Length; i++)
		{
			if(quests[i].id.Equals(_id))
				return quests[i];
		}
		
		return null;
	}

	/// <summary>
	/// Sorts the higher priority first: priorities 5 and 2 give -1, so a list sorted with this puts
	/// 5 before 2.
	/// </summary>
	public static int Compare(QuestCategory _a, QuestCategory _b)
	{
		if(_a.priority == _b.priority)
			return 0;

		return _a.priority < _b.priority ? 1 : -1;
	}
	
	 public int GetState()
	 {
		 int lowest = -1;
		 
		 for(int i=0; i<quests.Length; i++)
		 {
			 if(quests[i].questState < 0) continue;
			 
			 if(quests[i].numCompleted == 0)
			 {
				 // A negative lowest means nothing has matched yet; uncompleted quests with states
				 // 3, 1 and 2 give 1.
				 if(quests[i].questState <= lowest || lowest < 0)
				 {
					 lowest = quests[i].questState;
				 }
			 }
			 
		 }
						
		// With no uncompleted quest of state zero or more, the result is 0.
		return lowest < 0 ? 0 : lowest;
	 }
	
	public QuestInfo GetNextQuest(int _state)
	{
		List<QuestInfo> voids = new List<QuestInfo>();
		
		for(int i=0; i<quests.Length; i++)
		{
			if(quests[i].active || quests[i].questState > _state || !ConditionChecker.Check(quests[i].conditions, quests[i].id)
			   || quests[i].MaxRepetitionsReached()
			   ) continue;		

			// Negative-state quests are only collected here; one is chosen at random only if the
			// loop finds no staged quest to return.
			if(quests[i].questState < 0)
			{
				voids.Add(quests[i]);
				continue;
			}

			if(quests[i].numCompleted == 0 && quests[i].questState <= _state && quests[i].questState >= 0)
			{
				return quests[i];
			}
		}						
		
		if(voids.Count > 0)
			 return voids[UnityEngine.Random.Range(0, voids.Count)];

		return null;
	}
	
	 public int CountActive()
	 {
		 int counter = 0;
		 
		 for(int i=0; i<quests.Length; i++)
		 {
			 if(quests[i].active)
				 counter++;
		 }		
		 
		 return counter;
	 }
}
