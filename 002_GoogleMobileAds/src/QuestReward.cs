/// <summary>
/// Serializable quest reward amounts; repetitionFactor defaults to 1, while repetitionAddition and
/// the counts default to 0.
/// </summary>
[System.Serializable]
public class QuestReward
{
    public int xp;
    public int coins;
    public int diamonds;
    public float repetitionAddition;
    public float repetitionFactor = 1;
}
