// Stands in for UnityEngine.EventSystems' handler interfaces that the event system calls.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Unlike Unity, no scroll, select, move, submit, cancel or potential-drag handler interfaces
	/// are declared.
	/// </summary>
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData _eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData _eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData _eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData _eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData _eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData _eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData _eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData _eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData _eventData); }
}
