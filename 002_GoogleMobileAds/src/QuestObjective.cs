using System;
using UnityEngine;

[Serializable]
public class QuestObjective
{
    public ActionType action;
    public int count;
    public QuestCountMode mode;
    public AnimalType animal = AnimalType.none;
    public TherapyType therapy = TherapyType.none;
    public HelperType helper = HelperType.undef;
    public RoomType room = RoomType.none;
    public LootBoxType lootBoxType = LootBoxType.undef;
    public DiseaseID[] diseases = null;

    // The amount the counter will be increased if this quest is repeated
    public int repetitionAddition = 0;

    // -1 for infinite repetitions
    [Tooltip("-1 = unlimited")]
    public int repetitions = -1;

    public float repetitionFactor = 1.0f;
}

[Serializable]
public class QuestSaveData
{
    public QuestSaveData()
    {
        id = "";
    }

    public QuestSaveData(string _id)
    {
        id = _id;
    }

    // The id in the balancing table
    public string id;

    // The current value of this quest
    public int counterCurrent;

    // The value of this quest including repetitions
    public int counterOverall;

    // The amount of times this quest has been solved
    public int numCompleted;

    public bool active;
}
