using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The full-screen catcher behind the UI: it gets the pointer events that no other UI takes,
/// raises them as its static events with the clickable under the finger at the press, and hands
/// taps to that clickable and to the click target around it.
/// </summary>
public class SceneInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public static GameObject instanceGameObject { get; protected set; }

	public static System.Action<PointerEventData, GameObject> onTap = (a, b) => {};
	public static System.Action<PointerEventData, IClickable> onPointerDown = (a, b) => {};
	public static System.Action<PointerEventData, IClickable> onPointerUp = (a, b) => {};
	public static System.Action<PointerEventData, IClickable> onDragBegin = (a, b) => {};
	public static System.Action<PointerEventData, IClickable> onDrag = (a, b) => {};
	/// <summary>
	/// The object is the one under the finger at the release.
	/// </summary>
	public static System.Action<PointerEventData, GameObject, IClickable> onDragEnd = (a, b, c) => {};

	private IClickable pressed;

	void Awake()
	{
		instanceGameObject = gameObject;
	}

	public void OnPointerDown(PointerEventData _data)
	{
		GameObject obj = Raycast(_data.position, Physics.DefaultRaycastLayers);
		pressed = (obj != null) ? obj.GetComponentInParent<IClickable>() : null;
		onPointerDown(_data, pressed);
	}

	public void OnPointerUp(PointerEventData _data)
	{
		onPointerUp(_data, pressed);
	}

	public void OnPointerClick(PointerEventData _data)
	{
		GameObject obj = Raycast(_data.position, Physics.DefaultRaycastLayers);
		onTap(_data, obj);
		if(obj == null)
		{
			return;
		}

		IClickable clickable = obj.GetComponentInParent<IClickable>();
		if(clickable != null && clickable.OnClick())
		{
			return;
		}

		IClickTarget target = obj.GetComponentInParent<IClickTarget>();
		if(target != null)
		{
			target.OnClick(clickable);
		}
	}

	public void OnBeginDrag(PointerEventData _data)
	{
		onDragBegin(_data, pressed);
	}

	public void OnDrag(PointerEventData _data)
	{
		onDrag(_data, pressed);
	}

	public void OnEndDrag(PointerEventData _data)
	{
		onDragEnd(_data, Raycast(_data.position, Physics.DefaultRaycastLayers), pressed);
	}

	/// <summary>
	/// The object hit from the main camera through the screen point on the given layers, or null.
	/// </summary>
	public static GameObject Raycast(Vector3 _screenPos, int _layerMask)
	{
		RaycastHit hit = new RaycastHit();
		return Raycast(_screenPos, _layerMask, ref hit);
	}

	public static GameObject Raycast(Vector3 _screenPos, int _layerMask, ref RaycastHit _hit)
	{
		Ray ray = Camera.main.ScreenPointToRay(_screenPos);
		return Physics.Raycast(ray, out _hit, Mathf.Infinity, _layerMask) ? _hit.collider.gameObject : null;
	}
}
