// Stands in for UnityEngine.EventSystems' event data: BaseEventData, PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		readonly EventSystem system;
		public BaseEventData(EventSystem _eventSystem) { system = _eventSystem; }
		public EventSystem eventSystem { get { return system; } }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem _eventSystem) : base(_eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public bool dragging { get; set; }
		public bool eligibleForClick { get; set; }
		public bool useDragThreshold { get; set; }
		public int pointerId { get; set; }
		public InputButton button { get; set; }
		public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
	}

	/// <summary>
	/// Unlike Unity's, it holds no distance, module, world position or sorting layer.
	/// </summary>
	public struct RaycastResult
	{
		public GameObject gameObject;
		public int depth;
		public int sortingOrder;
	}
}
