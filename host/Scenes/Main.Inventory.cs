using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The inventory bar at the left edge of the screen: its items, the slot prefabs (a full slot's
	/// drag wired to the inventory: begin, drag, end; the empty one, of a used-up consumable, is not
	/// dragged), the bar as a drop target of type inventory, and its animator (the bar comes in
	/// while "active" is set and sends switched as it goes out).
	/// </summary>
	public static partial class MainScene
	{
		public static Inventory inventory;

		static void BuildInventory()
		{
			inventory = canvas.GetComponentInChildren<Inventory>(true);
			RectTransform bar = inventory.transform as RectTransform ?? inventory.gameObject.AddComponent<RectTransform>();
			bar.sizeDelta = new Vector2(120f, Screen.height);
			bar.localPosition = new Vector3(60f - Screen.width * 0.5f, 0f, 0f);
			inventory.gameObject.AddComponent<Image>();
			inventory.gameObject.AddComponent<DropTarget>().Set("__type", DropTargetType.inventory);

			Transform slots = Make.Child<RectTransform>(inventory.transform, "Slots");
			inventory.Set("slotParent", slots)
				.Set("slotPrefab", SlotPrefab("Slot", true))
				.Set("slotPrefabEmpty", SlotPrefab("SlotEmpty", false))
				.Set("items", Data.Items());
			BarAnimator((AnimatorController)inventory.animator.runtimeAnimatorController);
		}

		/// <summary>
		/// A slot's prefab: its image takes the pointer, the inventory gets the slot's drag if it has one.
		/// </summary>
		static GameObject SlotPrefab(string _name, bool _drag)
		{
			GameObject prefab = EngineHost.NewPrefab(_name);
			prefab.AddComponent<RectTransform>();
			Slot slot = prefab.AddComponent<Slot>();
			slot.image = slot.gameObject.AddComponent<Image>();
			slot.canvasGroup = slot.gameObject.AddComponent<CanvasGroup>();
			slot.slotCounter = Make.Child<RectTransform>(slot.transform, "Counter").gameObject;
			slot.txtCounter = slot.slotCounter.AddComponent<Text>();
			slot.txtCounter.raycastTarget = false;
			if(!_drag){
				return slot.gameObject;
			}
			EventTrigger trigger = slot.gameObject.AddComponent<EventTrigger>();
			Drag(trigger, EventTriggerType.BeginDrag, "OnItemDragBegin");
			Drag(trigger, EventTriggerType.Drag, "OnItemDrag");
			Drag(trigger, EventTriggerType.EndDrag, "OnItemDragEnd");
			return slot.gameObject;
		}

		static void Drag(EventTrigger _trigger, EventTriggerType _type, string _method)
		{
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = _type;
			entry.callback.AddPersistentListener(inventory, _method);
			_trigger.triggers.Add(entry);
		}

		/// <summary>
		/// Adds the bar to the group's controller: while visible, "active" brings the bar in; its
		/// going out sends switched (the inventory then applies its next items).
		/// </summary>
		static void BarAnimator(AnimatorController _controller)
		{
			AnimatorState visible = _controller.states.Find(s => s.name == "visible");
			AnimatorState disappear = _controller.states.Find(s => s.name == "disappear");
			AnimatorState barIn = _controller.AddState("bar", 1f, true);
			UIAnimEvents switched = ScriptableObject.CreateInstance<UIAnimEvents>();
			switched.animEvent = UIAnimEventType.switched;
			AnimatorState barOut = _controller.AddState("bar_out", Animators.fadeTime, false, switched);
			_controller.AddTransition(visible, barIn, -1f, new AnimatorCondition(AnimatorConditionMode.If, "active"));
			_controller.AddTransition(barIn, disappear, -1f, new AnimatorCondition(AnimatorConditionMode.IfNot, "show"));
			_controller.AddTransition(barIn, barOut, -1f, new AnimatorCondition(AnimatorConditionMode.IfNot, "active"));
			_controller.AddTransition(barOut, visible, 1f);
		}
	}

	public static partial class Data
	{
		/// <summary>
		/// The items: care items for every animal (water, food and clean stay, a treat is used up),
		/// the report's stamp, the consumables of the therapies and the examination's magnifier.
		/// </summary>
		public static Item[] Items()
		{
			return new Item[]{
				Item(ItemType.water, ItemVariation.water_std, false, 1, 0),
				Item(ItemType.food, ItemVariation.food_std, false, 1, 0),
				Item(ItemType.clean, ItemVariation.clean_std, false, 1, 0),
				Item(ItemType.stamp, ItemVariation.stamp_std, false, 1, 0),
				Item(ItemType.treat, ItemVariation.treat_std, true, 3, 5),
				Item(ItemType.antibiotic, ItemVariation.antibiotic_std, true, 5, 2),
				Item(ItemType.antacid, ItemVariation.antacid_std, true, 5, 2),
				Item(ItemType.painkiller, ItemVariation.painkiller_std, true, 5, 2),
				Item(ItemType.anthelmintic, ItemVariation.anthelmintic_std, true, 5, 2),
				Item(ItemType.vaccine, ItemVariation.vaccine_std, true, 5, 2),
				Item(ItemType.syringe, ItemVariation.syringe_std, true, 5, 2),
				Item(ItemType.bandage, ItemVariation.bandage_std, true, 5, 2),
				Item(ItemType.germicide, ItemVariation.germicide_std, true, 5, 2),
				Item(ItemType.tweezers, ItemVariation.tweezers_std, false, 1, 0),
				Item(ItemType.ointment, ItemVariation.ointment_heal_std, true, 5, 2),
				Item(ItemType.shampoo, ItemVariation.shampoo_std, true, 5, 2),
				Item(ItemType.thread, ItemVariation.thread_std, true, 5, 2),
				Item(ItemType.magnifier, ItemVariation.magnifier_std, false, 1, 0),
			};
		}

		static Item Item(ItemType _type, ItemVariation _variation, bool _consumable, int _countStart, int _xpBonus)
		{
			return Serialized.New<Item>("editorID", _variation.ToString(), "__storeID", "item_" + _variation, "__type", _type, "__variation", _variation,
				"__animalTypes", new AnimalType[0], "__animalFamilies", new AnimalClass[]{ AnimalClass.all }, "__icon", Assets.Sprite("icon_" + _variation),
				"__countStart", _countStart, "__xpBonus", _xpBonus, "__consumable", _consumable, "__standard", true);
		}
	}
}
