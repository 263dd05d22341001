/*
 * Tracks how many pieces of each decoration variation the player owns and links them to the store.
 * Awake sets the static instance and registers it with Game. Init gathers the deco containers from
 * Facility, sets variation ids from store ids, and rebuilds stock with one piece per container.
 * Init replaces savedata, so loaded data only survives when SetSaveData runs after it. SetSaveData
 * merges the loaded stock with these counts. Store ids come in two kinds: "<DecoType>_<number>"
 * ids buy a variation, and the upgrade ids of a DecoInfo raise a container's level.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class DecoManager : IGlobal, IStoreConnectible
{
   [SerializeField]
   protected DecoInfo[] decos;
   [SerializeField]
   protected GameObject[] placeHolderPrefabs;
   [SerializeField]
   protected int numVariationsMax = 4;
   protected static DecoManager instance;
   protected DecoManagerSaveData savedata = new DecoManagerSaveData();
   protected List<DecoContainer> container;

   private void Awake()
   {
      instance = this;
      Game.AddStoreConnectible(this);
   }

   public override void Init()
   {
      // This list is also what HighlightAll walks.
      container = Facility.GetAllDecoContainer();

      for(int i = 0; i < decos.Length; i++)
      {
         for(int j = 0; j < decos[i].variations.Length; j++)
         {
            if (string.IsNullOrEmpty(decos[i].variations[j].storeID))
            {
               Debug.LogError("DecoManager.Init(): deco has variation without store id: " + decos[i].type.ToString());
               continue;
            }

            // A store id "<type>_3" gives variation 3. A non-numeric second part makes
            // Convert.ToInt32 throw, and nothing here catches it.
            string[] parts = decos[i].variations[j].storeID.Split(new char[] { '_' });
            if ((parts == null) || (parts.Length < 2))
            {
               Debug.LogError("DecoManager.Init(): deco variation store id invalid: " + decos[i].variations[j].storeID);
               // Only the bad variation is skipped; it keeps its previous variation id.
               continue;
            }

            decos[i].variations[j].SetVariationID(Convert.ToInt32(parts[1]));
         }
      }




      // Each container adds one piece of its own variation, empty ones with a negative variation
      // included. A container is counted once per DecoInfo entry sharing its type.
      savedata = new DecoManagerSaveData();
      for(int i = 0; i < container.Count; i++)
      {
         for(int j = 0; j < decos.Length; j++)
         {
            if ((container[i].decoType != decos[j].type))
               continue;

            decos[j].container.Add(container[i]);
            AddToStock(container[i].decoType, container[i].variation, 1);
         }
      }

   }

   public override void SetSaveData(string _data, int _version)
   {
      if (string.IsNullOrEmpty(_data))
         return;

      try
      {
         XmlSerializer serializer = new XmlSerializer(typeof(DecoManagerSaveData));
         using (StringReader textReader = new StringReader(_data))
         using (XmlReader xmlReader = XmlReader.Create(textReader))
         {
            // Keeps the counts Init derived from placed containers. After loading, any entry below
            // its placed count is topped up. Example: Init counted 2 and the save holds 1, so 1 is
            // added; a save holding 3 stays at 3. If deserializing throws, only a warning is
            // logged and the Init counts stay.
            DecoManagerSaveData placed = savedata;
            savedata = (DecoManagerSaveData)serializer.Deserialize(xmlReader);

            for (int i = 0; i < placed.stock.Count; i++)
            {
               int loadedCount = GetStock(placed.stock[i].type, placed.stock[i].variation);
               if (placed.stock[i].count <= loadedCount)
                  continue;

               AddToStock(placed.stock[i].type, placed.stock[i].variation, placed.stock[i].count - loadedCount);
            }
         }

      }
      catch (Exception exc)
      {
         Debug.LogWarning("DecoManager.SetSaveData(): exception: " + exc.ToString());
      }
   }

   public override string GetSaveData()
   {
      try
      {
         XmlSerializer serializer = new XmlSerializer(typeof(DecoManagerSaveData));
         using (StringWriter textWriter = new StringWriter())
         {
            serializer.Serialize(textWriter, savedata);
            return textWriter.ToString();
         }
      }
      catch (Exception exc)
      {
         Debug.LogError("DecoManager.GetSaveData(): exception: " + exc.ToString());
      }

      // An empty string means serializing failed.
      return string.Empty;
   }

   /// <summary>
   /// Adds to the matching entry and returns; negative counts are not checked. Only when a new
   /// entry is created is the selected deco-mode container checked. If that container is empty and
   /// fewer of this variation are placed than owned, the new variation is placed in it at its
   /// current level.
   /// </summary>
   public static void AddToStock(DecoType _type, int _variation, int _count)
   {
      for(int i = 0; i < instance.savedata.stock.Count; i++)
      {
         if ((instance.savedata.stock[i].type == _type) && (instance.savedata.stock[i].variation == _variation))
         {
            instance.savedata.stock[i].count += _count;
            return;
         }
      }

      instance.savedata.stock.Add(new DecoSaveData(_type, _variation, _count));

      if ((DecoMode.currentContainer != null) && (DecoMode.currentContainer.variation < 0) && (GetInUse(_type, _variation) < GetStock(_type, _variation)))
      {
         DecoMode.currentContainer.SetDecoVariation(_variation, DecoMode.currentContainer.level, false, true);
      }
   }

   /// <summary>
   /// For a variation id, it reports owned stock against the number of containers of that type. An
   /// upgrade id with a container selected in deco mode matches only from that container's level
   /// on, and reports 0 of 1. With no selection, it counts the containers of the type and those
   /// above the upgrade's index. Example: index 1 with levels 0, 2 and 3 gives 2 of 3.
   /// </summary>
   public bool GetItemData(string _id, out int _current, out int _max)
   {
      _current = 0;
      _max = 0;

      DecoType type;
      int variation;
      if (ConvertID(_id, out type, out variation))
      {
         _current = GetStock(type, variation);
         _max = GetNumContainers(type);
         return true;
      }

      if (DecoMode.currentContainer != null)
      {
         DecoInfo di = GetInfo(DecoMode.currentContainer.decoType);
         // upgradeIds[level] is the container's next upgrade; earlier ids are already owned.
         for (int i = DecoMode.currentContainer.level; i < di.upgradeIds.Length; i++)
         {
            if (di.upgradeIds[i].Equals(_id))
            {
               _current = 0;
               _max = 1;
               return true;
            }
         }
      }
      else
      {
         if (string.IsNullOrEmpty(_id))
            return false;

         for (int i = 0; i < decos.Length; i++)
         {
            for (int j = 0; j < decos[i].upgradeIds.Length; j++)
            {
               if (decos[i].upgradeIds[j].Equals(_id))
               {
                  for (int k = 0; k < decos[i].container.Count; k++)
                  {
                     _max++;

                     if (decos[i].container[k].level > j)
                        _current++;
                  }

                  return true;
               }
            }
         }

      }

      return false;
   }

   /// <summary>
   /// A variation id adds _count pieces. For an upgrade id at index j, it first tries the selected
   /// deco-mode container if its level is at most j, then the first container whose level equals j.
   /// That container moves to level j+1 and quests are told unless the purchase is restored. It
   /// returns false when no container qualifies.
   /// </summary>
   public bool OnPurchase(string _id, int _count, bool _restored)
   {
      DecoType type;
      int variation;
      if (ConvertID(_id, out type, out variation))
      {
         AddToStock(type, variation, _count);
         if (DecoMode.currentContainer != null)
            DecoMode.UpdateSelection(true);
         return true;
      }

      for(int i = 0; i < instance.decos.Length; i++)
      {
         for(int j = 0; j < instance.decos[i].upgradeIds.Length; j++)
         {
            if (!instance.decos[i].upgradeIds[j].Equals(_id))
               continue; 

            for(int k = 0; k < instance.decos[i].container.Count; k++)
            {
               if ((instance.decos[i].container[k] == DecoMode.currentContainer) && (instance.decos[i].container[k].level <= j))
               {
                  // An empty container has a negative variation and is filled with variation 0.
                  int var = Mathf.Max(0, instance.decos[i].container[k].variation);
                  // An empty container is about to hold a piece of var as well.
                  int used = GetInUse(DecoMode.currentContainer.decoType, var) + (var != instance.decos[i].container[k].variation ? 1 : 0);
                  int stock = GetStock(DecoMode.currentContainer.decoType, var);

                  // One item is added when fewer are owned than are placed; this lets the new
                  // level's item be counted as owned.
                  if (stock < used)
                     AddToStock(DecoMode.currentContainer.decoType, var, 1);

                  if (!_restored && (instance.decos[i].container[k] is Room))
                  {
                     // Index 0 is the first level bought, which counts as buying the room; later
                     // indices count as upgrades.
                     QuestSystem.OnAction(j == 0 ? ActionType.buy_room : ActionType.room_upgrade, ((Room)instance.decos[i].container[k]).roomType);
                  }

                  // The container goes straight to level j+1, even if the selected one was below
                  // j.
                  instance.decos[i].container[k].SetDecoVariation(var, j + 1, false, true);
                  DecoMode.UpdateSelection(true);
                  Store.IngameStoreUI.Close();
                  return true;
               }
            }

            // Reached when the selected container is of another type or already past j.
            for(int k = 0; k < instance.decos[i].container.Count; k++)
            {
               if (instance.decos[i].container[k].level == j)
               {
                  int var = Mathf.Max(0, instance.decos[i].container[k].variation);
                  if (GetStock(instance.decos[i].type, var) < GetInUse(instance.decos[i].type, var) + (var != instance.decos[i].container[k].variation ? 1 : 0))
                     AddToStock(instance.decos[i].type, var, 1);

                  if (!_restored && (instance.decos[i].container[k] is Room))
                  {
                     QuestSystem.OnAction(j == 0 ? ActionType.buy_room : ActionType.room_upgrade, ((Room)instance.decos[i].container[k]).roomType);
                  }

                  instance.decos[i].container[k].SetDecoVariation(var, j + 1, false, true);
                  return true;
               }
            }

         }
      }

      return false;
   }

   /// <summary>
   /// Only variation store ids have icons, so upgrade ids return null. _id must not be null.
   /// </summary>
   public Sprite GetPurchaseIcon(string _id)
   {
      for(int i = 0; i < instance.decos.Length; i++)
      {
         for(int j = 0; j < instance.decos[i].variations.Length; j++)
         {
            if (_id.Equals(instance.decos[i].variations[j].storeID))
            {
               return instance.decos[i].variations[j].icon;
            }
         }
      }

      return null;
   }

   /// <summary>
   /// Containers whose Unlock returns false are skipped and the search continues. The first one
   /// that unlocks adds one piece of the type's first variation.
   /// </summary>
   public UnlockType OnUnlock(string _id)
   {
      for(int i = 0; i < instance.decos.Length; i++)
      {
         for(int j = 0; j < instance.decos[i].container.Count; j++)
         {
            if (instance.decos[i].container[j].unlockID.Equals(_id))
            {
               if (instance.decos[i].container[j].Unlock())
               {
                  AddToStock(instance.decos[i].type, instance.decos[i].variations[0].variationID, 1);
                  return UnlockType.deco;
               }
            }
         }
      }

      return UnlockType.none;
   }

   public void OnStoreClose()
   {
      if (DecoMode.currentContainer != null)
      {
         DecoMode.UpdateSelection(false);
      }
   }

   /// <summary>
   /// Lists the variation ids and then the upgrade ids of each decoration. Empty store ids, which
   /// Init only logs, are included too.
   /// </summary>
   public List<string> GetStoreIDs()
   {
      List<string> l = new List<string>();

      for(int i = 0; i < decos.Length; i++)
      {
         for(int j = 0; j < decos[i].variations.Length; j++)
         {
            l.Add(decos[i].variations[j].storeID);
         }

         for(int j = 0; j < decos[i].upgradeIds.Length; j++)
         {
            l.Add(decos[i].upgradeIds[j]);
         }
      }

      return l;
   }

   /// <summary>
   /// Only the first two parts are read. Enum.Parse is case-sensitive and also takes numeric
   /// strings. Any parse failure returns false with DecoType.undef. An upgrade id of this shape
   /// would be handled as a variation by the callers.
   /// </summary>
   protected bool ConvertID(string _id, out DecoType _type, out int _variation)
   {
      _type = DecoType.undef;
      _variation = 0;

      if (string.IsNullOrEmpty(_id))
         return false;

      string[] parts = _id.Split(new char[] { '_' });
      if ((parts == null) || (parts.Length < 2))
         return false;

      try
      {
         _type = (DecoType)Enum.Parse(typeof(DecoType), parts[0]);
         _variation = Convert.ToInt32(parts[1]);
      }
      catch
      {
         return false;
      }

      return true;
   }

   public static string GetName(DecoType _type, int _variation, int _level)
   {
      // Pads both numbers to two digits. For example, variation 3 at level 1 gives "<type>_03_01".
      return _type.ToString() + "_" + _variation.ToString("00") + "_" + _level.ToString("00");
   }

   public static int GetNumContainers(DecoType _type)
   {
      for(int i = 0; i < instance.decos.Length; i++)
      {
         if (instance.decos[i].type == _type)
            return instance.decos[i].container.Count;
      }

      return 0;
   }

   /// <summary>
   /// Counts only within the first DecoInfo of that type. A negative var counts the empty
   /// containers.
   /// </summary>
   public static int GetInUse(DecoType _type, int _var)
   {
      int count = 0;
      for(int i = 0; i < instance.decos.Length; i++)
      {
         if (instance.decos[i].type == _type)
         {
            for(int j = 0; j < instance.decos[i].container.Count; j++)
            {
               if (instance.decos[i].container[j].variation == _var)
               {
                  count++;
               }
            }

            break;
         }
      }

      return count;
   }

   /// <summary>
   /// Returns 0 when there is no entry for the pair.
   /// </summary>
   public static int GetStock(DecoType _type, int _var)
   {
      for(int i = 0; i < instance.savedata.stock.Count; i++)
      {
         if ((instance.savedata.stock[i].type == _type) && (instance.savedata.stock[i].variation == _var))
            return instance.savedata.stock[i].count;
      }

      return 0;
   }

   public static bool IsAvailable(DecoType _type, int _var)
   {
      for(int i = 0; i < instance.decos.Length; i++)
      {
         if (instance.decos[i].type != _type)
            continue;

         for(int j = 0; j < instance.decos[i].variations.Length; j++)
         {
            if (_var == instance.decos[i].variations[j].variationID)
            {
               // Available when SeasonManager reports a time left other than TimeSpan.MinValue for
               // this store id at the current local time. Unknown types or variations give false.
               return (SeasonManager.GetTimeLeft(instance.decos[i].variations[j].storeID, DateTime.Now) != TimeSpan.MinValue);
            }
         }
      }

      return false;
   }

   public static DecoInfo GetInfo(DecoType _type)
   {
      for(int i = 0; i < instance.decos.Length; i++)
      {
         if (instance.decos[i].type == _type)
         {
            return instance.decos[i];
         }
      }
      Debug.LogError("DecoManager.GetInfo(): " + _type.ToString() + " not found!");

      return null;
   }

   public static DecoVariationInfo GetVariation(DecoType _type, int _var)
   {
      DecoInfo di = GetInfo(_type);
      if (di == null)
         return null;

      for(int i = 0; i < di.variations.Length; i++)
      {
         if (di.variations[i].variationID == _var)
         {
            return di.variations[i];
         }
      }

      return null;
   }

   public static DecoObject GetDecoObject(DecoType _type, int _variation, int _level, Transform _parent, bool _fromSavegame)
   {
      GameObject obj;
      // A negative variation uses the placeholder prefab for that level, so the level must be a
      // valid index into placeHolderPrefabs.
      if (_variation < 0)
      {
         obj = instance.placeHolderPrefabs[_level];
      }
      else
      {
         DecoVariationInfo dvi = GetVariation(_type, _variation);
         string path = GetName(_type, _variation, _level);
         obj = Resources.Load<GameObject>(path);
         if (obj == null)
         {
            // A missing prefab at level 0 returns null without an error; higher levels log one.
            if (_level > 0)
               Debug.LogError("DecoManager.GetDecoObject(): " + path + " not found!");

            return null;
         }
      }

      DecoObject inst = Game.InstantiatePrefab<DecoObject>(obj, _parent, true);
      // The place animation is skipped when restoring from a save.
      if (!_fromSavegame && (inst != null))
         inst.PlayPlaceAni();

      return inst;
   }

   public static void HighlightAll(bool _highlight, DecoContainer _selected)
   {
      for(int i = 0; i < instance.container.Count; i++)
      {
         instance.container[i].Highlight(_highlight, instance.container[i] == _selected);
      }
   }

   public static string GetUpgradeID(DecoType _type, int _currentLevel)
   {
      DecoInfo di = GetInfo(_type);
      // Returns the id of the next level. Example: with 3 upgrade ids, level 3 gets an empty
      // string and an error log.
      if ((di.maxLevel >= _currentLevel) && (di.upgradeIds.Length > _currentLevel))
         return di.upgradeIds[_currentLevel];

      Debug.LogError("DecoManager.GetUpgradeID(): " + _type.ToString() + " level " + _currentLevel.ToString() + " is cannot be upgraded!");
      return string.Empty;
   }

   public static List<DecoContainer> GetLocked(bool _includeRooms)
   {
      List<DecoContainer> l = new List<DecoContainer>();

      for(int i = 0; i < instance.decos.Length; i++)
      {
         for (int j = 0; j < instance.decos[i].container.Count; j++)
         {
            // Rooms are left out unless _includeRooms is true.
            if (instance.decos[i].container[j].locked && (_includeRooms || !(instance.decos[i].container[j] is Room)))
               l.Add(instance.decos[i].container[j]);
         }
      }

      return l;
   }

   /// <summary>
   /// True when the container can still be upgraded, may stay empty, or has more than one variation
   /// with a prefab at its level.
   /// </summary>
   public static bool OptionsAvailable(DecoContainer _container)
   {
      DecoInfo di = DecoManager.GetInfo(_container.decoType);
      if (di.maxLevel > _container.level)
         return true;

      if (_container.allowEmpty)
         return true;

      if (di.GetDecoForLevel(_container.level).Count > 1)
         return true;

      return false;
   }

   public static int GetStandardVar(DecoType _type, bool _addToInventory)
   {
      // The standard variation is the first one in the inspector array. With _addToInventory, an
      // existing entry below 1 is raised to 1, but no entry is created when none exists.
      DecoVariationInfo info = DecoManager.GetInfo(_type).variations[0];
      if (_addToInventory)
      {
         for (int i = 0; i < instance.savedata.stock.Count; i++)
         {
            if (instance.savedata.stock[i].type == _type && instance.savedata.stock[i].variation == info.variationID)
            {
               if (instance.savedata.stock[i].count < 1)
               {
                  instance.savedata.stock[i].count = 1;
               }
               break;
            }
         }
      }
      return info.variationID;
   }
}
