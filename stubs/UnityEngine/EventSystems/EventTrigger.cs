// Stands in for UnityEngine.EventSystems.EventTrigger: passes the pointer events it gets to the callbacks wired to it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The values match Unity's, but Unity also has Scroll, UpdateSelected, Select, Deselect, Move,
	/// InitializePotentialDrag, Submit and Cancel, which this stub can neither store nor fire.
	/// </summary>
	public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, BeginDrag = 13, EndDrag = 14 }

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType _id, BaseEventData _data)
		{
			foreach (Entry e in triggers.ToArray())
				if (e.eventID == _id && e.callback != null)
					e.callback.Invoke(_data);
		}

		public virtual void OnPointerEnter(PointerEventData _eventData) { Execute(EventTriggerType.PointerEnter, _eventData); }
		public virtual void OnPointerExit(PointerEventData _eventData) { Execute(EventTriggerType.PointerExit, _eventData); }
		public virtual void OnPointerDown(PointerEventData _eventData) { Execute(EventTriggerType.PointerDown, _eventData); }
		public virtual void OnPointerUp(PointerEventData _eventData) { Execute(EventTriggerType.PointerUp, _eventData); }
		public virtual void OnPointerClick(PointerEventData _eventData) { Execute(EventTriggerType.PointerClick, _eventData); }
		public virtual void OnBeginDrag(PointerEventData _eventData) { Execute(EventTriggerType.BeginDrag, _eventData); }
		public virtual void OnDrag(PointerEventData _eventData) { Execute(EventTriggerType.Drag, _eventData); }
		public virtual void OnEndDrag(PointerEventData _eventData) { Execute(EventTriggerType.EndDrag, _eventData); }
		public virtual void OnDrop(PointerEventData _eventData) { Execute(EventTriggerType.Drop, _eventData); }
	}
}
