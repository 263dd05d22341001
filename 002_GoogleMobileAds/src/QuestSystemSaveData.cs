/*
 * Serializable save state for the quest system: save data for each quest, the ids of active
 * quests, named integer values, the current quest state and the time of the last daily video.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class QuestValue
{
	public string   id;
	public int		value;

	public QuestValue()							{	id = string.Empty; 	 value = 0;		}
	public QuestValue(string _id, int _value)	{	id = _id;  			 value = _value;	}
}

[Serializable]
public class QuestSystemSaveData
{
	public int 						version            = 0;
	public List<QuestSaveData>		quests  		   = new List<QuestSaveData>();
	public List<string>				active  		   = new List<string>();
	public List<QuestValue>			questValues		   = new List<QuestValue>();
	/// <summary>
	/// Starts at -1 until a state is saved.
	/// </summary>
	public int						currentQuestState  = -1;
	public DateTime					lastDailyVideo	   = DateTime.MinValue;
}
