using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

[System.Serializable]
public class Condition
{
  public string nameInEditor;
  public ConditionType type;

  public string valueString;
  public int valueInt;
  public AnimalType valueAnimal;
  public Season valueSeason;

  /// <summary>
  /// Inverts the test: with has false, a condition is met when the checked state is absent.
  /// </summary>
  public bool has = true;

  public Condition()
  {
    type = ConditionType.undef;
  }
  public Condition(ConditionType _type)
  {
    type = _type;
  }

  public static Condition none { get { return new Condition(ConditionType.none); } }
}

public class ConditionChecker
{
  /// <summary>
  /// Checks a condition.
  /// </summary>
  /// <returns><c>true</c> if the condition is met.</returns>
  /// <param name="_id">id of the requester.</param>
  /// <param name="_condition">Condition to be checked.</param>
  public static bool Check(Condition _condition, string _id)
  {
    // A missing condition always counts as met.
    if (_condition == null)
    {
      return true;
    }
    switch (_condition.type)
    {
      case ConditionType.none:
        return true;
      case ConditionType.animalAvailable:
        // An animal type with no info entry counts as unavailable, so it passes only when has is
        // false.
        return _condition.has == (AnimalFactory.animalInfos[(int)_condition.valueAnimal] != null && AnimalFactory.animalInfos[(int)_condition.valueAnimal].available);
      case ConditionType.questCompleted:
        int count = QuestSystem.GetCompletionCount(_condition.valueString);
        // A negative count means the quest is unknown; this fails even when has is false.
        if (count < 0)	//quest not found (should never fails)
        {
          Debug.LogError("ConditionChecker.Check(): condition not found: " + _condition.valueString + " in " + _id);
          return false;
        }
        return (_condition.has == (count > 0));
      case ConditionType.levelMin:
        return _condition.has == (PlayerData.playerLevel >= _condition.valueInt);
      case ConditionType.levelMax:
        return _condition.has == (PlayerData.playerLevel <= _condition.valueInt);
      case ConditionType.season:
        return _condition.has == (SeasonManager.GetActiveSeason() == _condition.valueSeason);
      case ConditionType.questValue:
        // Values of unknown quests come back as -1, so levels of 0 or more are not reached unless
        // has is false.
        return _condition.has == (QuestSystem.GetQuestValue(_condition.valueString, -1) >= _condition.valueInt);
      default:
        Debug.LogError("ConditionChecker.Check(): unhandled condition type \"" + _condition.type.ToString() + "\" in " + _id);
        break;
    }
    // Unhandled types always fail, even when has is false.
    return false;
  }
  /// <summary>
  /// Checks an array of conditions.
  /// </summary>
  /// <returns><c>true</c> if all conditions are met.</returns>
  /// <param name="_id">id of the requester.</param>
  /// <param name="_conditions">Array of conditions to be checked.</param>
  public static bool Check(Condition[] _conditions, string _id)
  {
    // A null or empty list passes; checking stops at the first unmet condition.
    if (_conditions == null)
    {
      return true;
    }
    for (int i = 0; i < _conditions.Length; ++i)
    {
      if (!Check(_conditions[i], _id))
      {
        return false;
      }
    }
    return (true);
  }

  /// <summary>
  /// Checks conditions for being met.
  /// </summary>
  /// <returns><c>true</c> if all conditions are met.</returns>
  /// <param name="_conditions">Conditions..</param>
  /// <param name="_id">Optional id for error messages.</param>
  public static bool Check(List<Condition> _conditions, string _id)
  {
    if (_conditions == null)
    {
      return true;
    }
    for (int i = 0; i < _conditions.Count; ++i)
    {
      if (!Check(_conditions[i], _id))
      {
        return false;
      }
    }
    return (true);
  }

  public static bool Check(ReadOnlyCollection<Condition> _conditions, string _id)
  {
    if (_conditions == null)
    {
      return true;
    }
    for (int i = 0; i < _conditions.Count; ++i)
    {
      if (!Check(_conditions[i], _id))
      {
        return false;
      }
    }
    return (true);
  }
}//class
