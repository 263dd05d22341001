// Stands in for UnityEngine.UI.Button: a click through the event system invokes onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData _eventData)
		{
			if (isActiveAndEnabled && IsInteractable())
				onClick.Invoke();
		}
	}
}
