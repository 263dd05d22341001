/*
 * Holds the serializable decoration data. DecoSaveData and DecoManagerSaveData hold stock counts
 * per type and variation, which DecoManager writes and reads as XML. DecoInfo and
 * DecoVariationInfo carry the inspector-set catalog: types, variations, store ids, icons and
 * upgrade ids. Variation ids are not serialized; DecoManager.Init sets each one from the second
 * underscore-separated part of the variation's store id.
 */
using UnityEngine;
using System.Collections.Generic;

#region save data
[System.Serializable]
public class DecoSaveData
{
  public DecoType type;
  public int variation;
  public int count;

  public DecoSaveData()
  {
  }
  public DecoSaveData(DecoType _type, int _variation, int _count)
  {
    type = _type;
    variation = _variation;
    count = _count;
  }
}

[System.Serializable]
public class DecoManagerSaveData
{
  public List<DecoSaveData> stock = new List<DecoSaveData>();
}
#endregion

#region info, contains basic informations for each decoration in the game

[System.Serializable]
public class DecoVariationInfo
{
  [SerializeField]
  protected string __storeID;
  [SerializeField]
  protected Sprite __icon;
  [SerializeField]
  protected bool __locked;

  public string storeID { get { return __storeID; } }
  public int variationID { get; protected set; }
  public Sprite icon { get { return __icon; } }
  public bool locked { get { return __locked; } }

  //functions
  public static int Compare(DecoVariationInfo _a, DecoVariationInfo _b)
  {
    // Sorts in descending id order. For example, ids 2 and 5 give 1, so 5 is placed before 2.
    if (_a.variationID == _b.variationID)
    {
      return 0;
    }

    return (_a.variationID < _b.variationID) ? 1 : -1;
  }

  public void SetVariationID(int _id)
  {
    variationID =_id;
  }
}

[System.Serializable]
public class DecoInfo
{
  [SerializeField]
  protected string editorID;
  [SerializeField]
  protected DecoType __type;
  [SerializeField]
  protected bool __locked;
  [SerializeField]
  protected Sprite __icon;
  [SerializeField]
  protected DecoVariationInfo[] __variations;
  [SerializeField]
  protected string[] __upgradeIds;

  /// <summary>
  /// Not serialized; DecoManager.Init fills it at runtime with every container of this type.
  /// </summary>
  [System.NonSerialized]
  public List<DecoContainer> container = new List<DecoContainer>();  //holds the dummys

  public DecoType type { get { return __type; } }
  public bool locked { get { return __locked; } }
  public Sprite icon { get { return __icon; } }
  public DecoVariationInfo[] variations { get { return __variations; } }
  public string[] upgradeIds { get { return __upgradeIds; } }
  /// <summary>
  /// One upgrade id per level step, so the level cannot rise beyond the number of upgrade ids.
  /// </summary>
  public int maxLevel { get { return __upgradeIds.Length; } }


  //functions
  public List<DecoVariationInfo> GetDecoForLevel(int _level)
  {
    // Keeps only variations with a prefab for this level. For example, variation 3 at level 1 is
    // loaded from the path "<type>_03_01". Every call loads one resource per variation.
    List<DecoVariationInfo> list = new List<DecoVariationInfo>();
    for (int i = 0; i < __variations.Length; ++i)
    {
      string path = DecoManager.GetName(type, __variations[i].variationID, _level);
      if (Resources.Load(path) != null)
      {
        list.Add(variations[i]);
      }
    }
    return list;
  }
}
#endregion
