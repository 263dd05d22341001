/*
 * Holds the game's item stock and shows a context-dependent subset of it as draggable UI slots.
 * Each Item keeps its own count, and Add and Consume rebuild the slots so that an emptied
 * consumable gets the empty-slot prefab. Callers pick which items to show with SetItems. If slots
 * are already showing, the change waits for the animator's switched event before ApplyItems
 * rebuilds them. Dragging a slot raises onDrag, onMove and onDrop with the item and the drop
 * target under the pointer. Consumable counts are saved as an XML array of ItemSaveData, and store
 * callbacks find items by their store IDs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// One item definition set up in the inspector, plus its runtime count. A new game starts the count
/// at countStart.
/// </summary>
[Serializable]
public class Item
{
	[SerializeField] protected string editorID;   // for easier editor usage
	[SerializeField] protected string __storeID;  // assign store id so we can add directly
	[SerializeField] protected ItemType __type;
	[SerializeField] protected ItemVariation __variation;
	[SerializeField] protected AnimalType[] __animalTypes;
	[SerializeField] protected AnimalClass[] __animalFamilies;
	[SerializeField] protected Sprite __icon;
	[SerializeField] protected GameObject __contentPrefab;
	[SerializeField] protected GameObject __particlePrefab;
	[SerializeField] protected int __countStart = 1;
	[SerializeField] protected float __quality = 0;
	[SerializeField] protected int __xpBonus = 0;
	[SerializeField] protected bool __consumable = false;
	[SerializeField] protected bool __standard = false;

	public string storeID		{ get { return (__storeID); } }
	public ItemType type		{ get { return (__type); } }
	public ItemVariation variation { get { return (__variation); } }
	public Sprite icon			{ get { return (__icon); } }
	public GameObject contentPrefab { get { return (__contentPrefab); } }
	public GameObject particlePrefab{ get { return (__particlePrefab); } }
	public float quality		{ get { return (__quality); } }
	public int xpBonus			{ get { return (__xpBonus); } }
	public bool consumable		{ get { return (__consumable); } }
	public bool standard		{ get { return (__standard); } }

	public int countStart		{ get { return (__countStart); } }
	/// <summary>
	/// Changed by InitNewGame, Empty, Add and Consume.
	/// </summary>
	public int count			{ get; protected set; }

	/// <summary>
	/// Non-consumables always succeed and keep their count. A consumable succeeds only when it has
	/// enough: with count 3, Consume(2) leaves 1 and returns true, while Consume(5) returns false
	/// and changes nothing. Slots are rebuilt only on success.
	/// </summary>
	public bool Consume(int _count)
	{
		if (!consumable)
			return (true);
		if (count >= _count)
		{
			count -= _count;
			Inventory.UpdateSlots();
			return (true);
		}
		return (false);
	}

	/// <summary>
	/// Rebuilding the slots afterwards lets a consumable that was at 0 switch from the empty-slot
	/// prefab back to the normal one.
	/// </summary>
	public void Add(int _count)
	{
		count += _count;
		Inventory.UpdateSlots();
	}

	public void InitNewGame()
	{
		count = __countStart;
	}

	/// <summary>
	/// Used before a load so that items missing from the save end at 0.
	/// </summary>
	public void Empty()
	{
		count = 0;
	}

	/// <summary>
	/// Matches when the family list holds the given family or AnimalClass.all, otherwise when the
	/// type list holds the given type or AnimalType.all, so either list alone can make an item fit.
	/// </summary>
	public bool IsForAnimal(AnimalType _type, AnimalClass _family)
	{
		if (System.Array.Exists(__animalFamilies, element => element == _family) || System.Array.Exists(__animalFamilies, element => element == AnimalClass.all))
		{
			return (true);
		}
		if (System.Array.Exists(__animalTypes, element => element == _type) || System.Array.Exists(__animalTypes, element => element == AnimalType.all))
		{
			return (true);
		}
		return (false);
	}
}

/// <summary>
/// One saved stock entry. XmlSerializer needs its public fields and the parameterless constructor.
/// </summary>
[Serializable]
public class ItemSaveData
{
	public ItemVariation item;
	public int count;

	public ItemSaveData() { item = ItemVariation.undef; count = 0; }
	public ItemSaveData(ItemVariation _item, int _count) { item = _item; count = _count; }
}

public class Inventory : UIGroup, IStoreConnectible
{
	/// <summary>
	/// Set in Awake. Every static member reads through it, so they need this component to have
	/// woken up first.
	/// </summary>
	public static Inventory instance { get; protected set; }

	[SerializeField] protected int itemCountMax = 99;
	[SerializeField] protected Item[] items;
	[SerializeField] protected GameObject slotPrefab;
	[SerializeField] protected GameObject slotPrefabEmpty;
	[SerializeField] protected Transform slotParent;
	
	private List<Slot> slots = new List<Slot>();
	/// <summary>
	/// dragSlot is -1 when nothing is dragged, otherwise the index into slots of the dragged slot.
	/// </summary>
	public static bool dragActive { get { return (instance.dragSlot != -1); } }
	private int dragSlot = -1;
	/// <summary>
	/// curItems holds indices into items for the slots on screen. nextItems holds the set chosen by
	/// SetItems that ApplyItems shows next.
	/// </summary>
	private List<int> curItems = new List<int>();
	private List<int> nextItems = new List<int>();
	/// <summary>
	/// Set by Cleanup so that the next hide animation event destroys the slots and ends any drag.
	/// </summary>
	private static bool clearOnHidden = false;


	// mandatory calls
	void Awake()
	{
		// Registers for store callbacks and for scene taps, drag starts and pointer downs, each of
		// which cancels a running slot drag.
		instance = this;
		Game.AddStoreConnectible(this);
		SceneInput.onTap += OnTap;
		SceneInput.onDragBegin += OnPointerDown;
		SceneInput.onPointerDown += OnPointerDown;
	}

	/// <summary>
	/// The slot prefabs are deactivated, and the panel starts with its animator flag 'active' off.
	/// </summary>
	public override void Init()
	{
		Reset();
		slotPrefab.SetActive(false);
		slotPrefabEmpty.SetActive(false);
		base.Init();

		animator.SetBool("active", false);
	}

	public override void Reset()
	{
		SetDragSlot(-1, Vector2.zero);
		base.Reset();
	}


	// global actions
	public static System.Action onLeave = delegate { };

	/// <summary>
	/// Ignored while a UI transition runs. Otherwise it fires onLeave, returns to the ingame state
	/// and ends the camera's free mode.
	/// </summary>
	public static void OnClose()
	{
		if (UISystem.IsTransitionActive())
		{
			return;
		}
		onLeave();
		UISystem.SetState(UIStateID.ingame, UIStateStyle.standard);
		CamControl.SetFreeMode(false);
	}

	public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
	{
		base.Show(_show, _newState, _lastState, _instant);
	}


	// mandatory save methods
	public override void SetSaveData(string _data, int _version)
	{
		if (string.IsNullOrEmpty(_data))
		{
			InitSaveGame();
			return;
		}

		// Items are emptied before saved entries are added back, so an item absent from the save,
		// such as any non-consumable, stays at 0, and duplicate entries add up. Any exception
		// while parsing falls back to InitSaveGame's start counts.
		for (int i = 0; i < items.Length; ++i)
			items[i].Empty();

		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(ItemSaveData[]));
			using (TextReader reader = new StringReader(_data))
			{
				using (XmlReader xmlReader = XmlReader.Create(reader))
				{
					ItemSaveData[] singleSaveData = (ItemSaveData[])serializer.Deserialize(xmlReader);
					if (singleSaveData != null)
					{
						for (int i = 0; i < singleSaveData.Length; ++i)
						{
							AddItem(singleSaveData[i].item, singleSaveData[i].count);
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning("PlayerData.SetSaveData(): exception: " + ex);
			InitSaveGame();
		}
	}

	public override void InitSaveGame()
	{
		for (int i = 0; i < items.Length; ++i)
			items[i].InitNewGame();
		base.InitSaveGame();
	}

	public override string GetSaveData()
	{
		List<ItemSaveData> saveList = new List<ItemSaveData>();
		for (int i = 0; i < items.Length; ++i)
		{
			// Every consumable is written, also one used up, so a used-up stock loads as 0 and not
			// as countStart (an empty string makes loading run InitSaveGame).
			if (items[i].consumable)
				saveList.Add(new ItemSaveData(items[i].variation, items[i].count));
		}
		if (saveList.Count <= 0)
			return (string.Empty);

		ItemSaveData[] singleSaveData = saveList.ToArray();
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(ItemSaveData[]));
			using (StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, singleSaveData);
				return (writer.ToString());
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("PlayerData.GetSaveData(): exception: " + ex);
		}
		// A serialization failure is logged and gives an empty string, which the next load treats
		// as a new game.
		return (string.Empty);
	}

	// global callee methods (usually from prefabs)
	public static System.Action<Item, Vector3> onDrag = delegate { };
	public static System.Action<Item, Vector3> onMove = delegate { };
	public static System.Action<Item, Vector3, DropTargetType> onDrop = delegate { };

	// called from inventory slot button
	public void OnItemDragBegin(BaseEventData _data)
	{
		// Looks for the slot whose own object was hit. A hit on anything else starts no drag.
		GameObject obj = ((PointerEventData)_data).pointerCurrentRaycast.gameObject;
		for (int i = 0; i < slots.Count; ++i)
			if (slots[i].gameObject == obj)
			{
				SetDragSlot(i, ((PointerEventData)_data).position);
				break;
			}
	}

	/// <summary>
	/// While a slot drag runs, keeps the drag icon at the pointer and reports the item with the
	/// mouse position.
	/// </summary>
	public void OnItemDrag(BaseEventData _data)
	{
		if (dragSlot < 0)
			return;
		UISystem.ShowDragItem(true, ((PointerEventData)_data).position);
		onMove(slots[dragSlot].item, Input.mousePosition);
	}

	/// <summary>
	/// Raycasts at the end position and takes the first hit carrying a DropTarget. No hits at all
	/// give DropTargetType.none, and hits without any DropTarget give undef. onDrop fires before
	/// the drag is reset.
	/// </summary>
	public void OnItemDragEnd(BaseEventData _data)
	{
		if (dragSlot < 0)
			return;
		PointerEventData Point = new PointerEventData(EventSystem.current) { pointerId = -1 };
		Point.position = Input.mousePosition;
		List<RaycastResult> RaycastResults = new List<RaycastResult>();
		EventSystem.current.RaycastAll((PointerEventData)_data, RaycastResults);
		DropTargetType target = DropTargetType.undef;
		if (RaycastResults != null && RaycastResults.Count > 0)
		{
			for (int i = 0; i < RaycastResults.Count; ++i)
            {
				DropTarget dropTarget = RaycastResults[i].gameObject.GetComponent<DropTarget>();
				if (dropTarget != null)
                {
					target = dropTarget.type;
					break;
                }
			}
		}
		onDrop(slots[dragSlot].item, Input.mousePosition, (RaycastResults.Count > 0) ? target : DropTargetType.none);
		SetDragSlot(-1, Vector3.zero);
	}

	/// <summary>
	/// Unmarks the previous slot if it still exists, then marks the new one, fires onDrag and sets
	/// its icon as the drag image. Passing -1 ends a drag. Drag icon visibility is refreshed on
	/// every call, even when the index is unchanged.
	/// </summary>
	private void SetDragSlot(int _dragSlot, Vector3 _pos)
	{
		if (dragSlot != _dragSlot)
		{
			if (dragSlot >= 0 && slots.Count > dragSlot)
				slots[dragSlot].SetDrag(false);

			if (_dragSlot >= 0)
			{
				slots[_dragSlot].SetDrag(true);
				onDrag(slots[_dragSlot].item, Input.mousePosition);
				UISystem.SetDragItemData(slots[_dragSlot].item.icon);
			}

			dragSlot = _dragSlot;
		}
		UISystem.ShowDragItem(dragSlot >= 0, _pos);
	}


	// global interface methods
	public bool OnBack()
	{
		OnClose();
		return (true);
	}

	public static void SetAllowDrag(bool _allow)
    {
		instance.animator.SetBool("full", _allow);
    }
	
	/// <summary>
	/// Starts hiding the panel and leaves the slot teardown to the leftHide or hidden animation
	/// event.
	/// </summary>
	public static void Cleanup()
    {
		instance.animator.SetBool("active", false);
		clearOnHidden = true;
    }

	public void FillSlots()
	{
		Clear();
		UpdateSlots();
	}

	/// <summary>
	/// A consumable at 0 or below gets the empty-slot prefab, and everything else gets the normal
	/// one.
	/// </summary>
	void AddItem(Item _item)
    {
		Slot slot = Game.InstantiatePrefab<Slot>((_item.consumable && _item.count <= 0) ? slotPrefabEmpty : slotPrefab, slotParent, true);
		slot.Init(_item);
		slots.Add(slot);
	}

	/// <summary>
	/// Rebuilds every slot for the same items in the same order, so each slot picks its prefab from
	/// the current count. curItems and dragSlot are left untouched.
	/// </summary>
	public static void UpdateSlots()
    {
		List<Item> items = new List<Item>();
		for (int i = 0; i < instance.slots.Count; i++)
        {
			items.Add(instance.slots[i].item);
		}
		for (int i = 0; i < instance.slots.Count; i++)
        {
			Destroy(instance.slots[i].gameObject);
        }
		instance.slots = new List<Slot>();
		for (int i = 0; i < items.Count; i++)
        {
			instance.AddItem(items[i]);
        }
    }
	
	/// <summary>
	/// Returns the first item with that variation, or null.
	/// </summary>
	public static Item GetItem(ItemVariation _var)
	{
		for (int i = 0; i < instance.items.Length; ++i)
			if (instance.items[i].variation == _var)
				return (instance.items[i]);
		return (null);
	}

	/// <summary>
	/// Swaps nextItems in as the shown set and gives nextItems a fresh list, so the two never share
	/// a list afterwards. The panel turns active only if at least one item matched.
	/// </summary>
	private void ApplyItems()
	{
		Clear();
		for (int i = 0; i < nextItems.Count; ++i)
			AddItem(items[nextItems[i]]);
		curItems = nextItems;
		nextItems = new List<int>();
		animator.SetBool("active", curItems.Count > 0);
	}


	// callers (usually from ingame)
	public static void SetItem(ItemType _type, AnimalType _aType, AnimalClass _aFamily)
	{
		SetItems(new ItemType[] { _type }, _aType, _aFamily);
	}

	/// <summary>
	/// Collects, in items order, the index of each item whose type is in _types and that fits the
	/// animal, adding each index only once even if a type repeats. If slots are showing, the panel
	/// is hidden first and ApplyItems waits for the switched event. Otherwise the set applies at
	/// once and a pending cleanup is cancelled.
	/// </summary>
	public static void SetItems(ItemType[] _types, AnimalType _aType = AnimalType.none, AnimalClass _aFamily = AnimalClass.none)
	{
		instance.nextItems = new List<int>();
		if (_types != null)
		{
			for (int i = 0; i < instance.items.Length; ++i)
				for (int j = 0; j < _types.Length; ++j)
					if (instance.items[i].type == _types[j] && instance.items[i].IsForAnimal(_aType, _aFamily) && !instance.nextItems.Contains(i))
						instance.nextItems.Add(i);
		}

		if (instance.curItems.Count > 0)
			instance.animator.SetBool("active", false);
		else
		{
			instance.ApplyItems();
			clearOnHidden = false;
		}
	}

	/// <summary>
	/// The switched event applies the pending set. Hide events clear the slots only when Cleanup
	/// asked for it.
	/// </summary>
	public override void OnAnimEvent(UIAnimEventType _type)
	{
		if (_type == UIAnimEventType.switched)
			ApplyItems();
		else if (clearOnHidden)
		{
			if (_type == UIAnimEventType.leftHide || _type == UIAnimEventType.hidden)
			{
				Clear();
				instance.SetDragSlot(-1, Vector3.zero);
				clearOnHidden = false;
			}
		}
		base.OnAnimEvent(_type);
	}

	/// <summary>
	/// Items without a store ID never match, and an unknown ID returns false.
	/// </summary>
	public static bool AddItem(string _id, int _count)
	{
		for (int i = 0; i < instance.items.Length; ++i)
		{
			if (string.IsNullOrEmpty(instance.items[i].storeID))
				continue;
			if (instance.items[i].storeID.Equals(_id))
			{
				instance.items[i].Add(_count);
				UpdateSlots();
				return (true);
			}
		}
		return (false);
	}

	/// <summary>
	/// Unknown variations are ignored.
	/// </summary>
	public static void AddItem(ItemVariation _type, int _count)
	{
		Item item = GetItem(_type);
		if (item != null)
			item.Add(_count);
	}

	/// <summary>
	/// False for an unknown variation or for too few consumable units.
	/// </summary>
	public static bool ConsumeItem(ItemVariation _type, int _count)
	{
		Item item = GetItem(_type);
		if (item != null)
			return (item.Consume(_count));
		return (false);
	}


	
	// private methods
	private void Clear()
	{
		// Destroys all slot objects and forgets the shown set, while nextItems is kept.
		for (int i = 0; i < instance.slots.Count; ++i)
			GameObject.Destroy(instance.slots[i].gameObject);

		instance.curItems = new List<int>();
		instance.slots = new List<Slot>();
	}

	/// <summary>
	/// The first item of the type flagged standard, or ItemVariation.none.
	/// </summary>
	public static ItemVariation GetStandard(ItemType _type)
	{
		for (int i = 0; i < instance.items.Length; ++i)
			if (instance.items[i].type == _type && instance.items[i].standard)
				return (instance.items[i].variation);
		return (ItemVariation.none);
	}

	/// <summary>
	/// The first non-standard item, in items order, that has the type and fits the animal. Falls
	/// back to the standard variation.
	/// </summary>
	public static ItemVariation GetPremium(ItemType _type, AnimalType _animalType, AnimalClass _animalFamily)
	{
		for (int i = 0; i < instance.items.Length; ++i)
			if (instance.items[i].type == _type && !instance.items[i].standard && instance.items[i].IsForAnimal(_animalType, _animalFamily))
				return (instance.items[i].variation);
		return (GetStandard(_type));
	}

	// callback from slot in locked mode
	public void OnBuyButton(Slot _slot)
	{
        Store.IngameStoreUI.ShowItem(_slot.item.storeID);
	}
	

	// global store callback methods --------------------------------------
	public bool GetItemData(string _id, out int _current, out int _max)
	{
		// Every store item reports the same maximum, itemCountMax. Unknown IDs give false and
		// zeros.
		for (int i = 0; i < items.Length; ++i)
		{
			if (string.IsNullOrEmpty(items[i].storeID))
				continue;
			if (items[i].storeID.Equals(_id))
			{
				_current = items[i].count;
				_max = itemCountMax;
				return (true);
			}
		}
		_current = 0; _max = 0; return (false);
	}

	public bool OnPurchase(string _id, int _count, bool _restored)
	{
		for (int i = 0; i < items.Length; ++i)
		{
			if (string.IsNullOrEmpty(items[i].storeID))
				continue;
			if (items[i].storeID.Equals(_id))
			{
				items[i].Add(_count);
				UpdateSlots();
				return (true);
			}
		}
		return (false);
	}

	public Sprite GetPurchaseIcon(string _id)
	{
		for (int i = 0; i < items.Length; ++i)
		{
			if (string.IsNullOrEmpty(items[i].storeID))
				continue;
			if (items[i].storeID.Equals(_id))
				return (items[i].icon);
		}
		return (null);
	}

	/// <summary>
	/// Inventory items never unlock anything.
	/// </summary>
	public UnlockType OnUnlock(string _id)
	{
		return (UnlockType.none);
	}

	/// <summary>
	/// Rebuilds the slots for the same item set so that store purchases show up.
	/// </summary>
	public void OnStoreClose()
	{
		nextItems = curItems;
		ApplyItems();
	}

	/// <summary>
	/// IDs in items order, leaving out items without a store ID.
	/// </summary>
	public List<string> GetStoreIDs()
	{
		List<string> ids = new List<string>();
		for (int i = 0; i < items.Length; ++i)
		{
			if (!string.IsNullOrEmpty(items[i].storeID))
				ids.Add(items[i].storeID);
		}
		return ids;
	}

	public void OnTap(PointerEventData _data, GameObject _obj)
	{
		// cancel drag on any click/tap
		if (dragSlot >= 0)
			SetDragSlot(-1, Vector2.zero);
	}

	public void OnPointerDown(PointerEventData _data, IClickable _obj)
	{
		// cancel drag on any click/tap
		if (dragSlot >= 0)
			SetDragSlot(-1, Vector2.zero);
	}

}
