// Stands in for UnityEngine.EventSystems.EventSystem with its pointer input module: each frame it turns the
// pointer of UnityEngine.Input (the host's Input.SetMouse) into pointer, drag, drop and click events on the UI under it.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Unlike Unity, which raycasts and sends events through separate raycaster and input module
	/// components, this class does both in its own Update, and never sends potential-drag, scroll,
	/// select, move, submit or cancel events.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public int pixelDragThreshold = 10;
		[NonSerialized] PointerEventData pointer;
		[NonSerialized] bool wasDown;

		static EventSystem() { EngineHost.onReset += systems.Clear; }

		public static EventSystem current { get { return systems.Count > 0 ? systems[systems.Count - 1] : null; } }

		void OnEnable() { systems.Add(this); }
		void OnDisable() { systems.Remove(this); }

		#region Raycast
		/// The raycast-target UI graphics under the pointer, top-most first.
		public void RaycastAll(PointerEventData _eventData, List<RaycastResult> _results)
		{
			_results.Clear();
			// Only UI Graphic components are hit, never colliders as Unity's physics raycasters
			// can; depth is the object's place in this scene-wide hierarchy walk, where Unity uses
			// the graphic's render depth.
			List<GameObject> order = new List<GameObject>();
			foreach (GameObject go in EngineHost.objects)
				if (go.transform.parent == null)
					EngineHost.Subtree(go, order);
			foreach (Graphic g in EngineHost.Live<Graphic>())
			{
				Canvas canvas = g.canvas;
				if (!g.enabled || !g.raycastTarget || g.rectTransform == null || canvas == null || !CanvasGroup.Allows(g.transform, cg => cg.blocksRaycasts))
					continue;
				Camera cam = canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : (canvas.rootCanvas.worldCamera != null ? canvas.rootCanvas.worldCamera : Camera.main);
				if (Contains(g.rectTransform, cam, _eventData.position))
					_results.Add(new RaycastResult
					{
						gameObject = g.gameObject,
						depth = order.IndexOf(g.gameObject),
						sortingOrder = canvas.rootCanvas.sortingOrder,
					});
			}
			_results.Sort((a, b) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo(a.sortingOrder) : b.depth.CompareTo(a.depth));
		}

		/// Whether the screen point lies in the rectangle: overlay canvases place UI in screen pixels, others through _cam.
		static bool Contains(RectTransform _rt, Camera _cam, Vector2 _point)
		{
			Vector3[] c = new Vector3[4];
			_rt.GetWorldCorners(c);
			if (_cam == null)
			{
				Vector3 local = _rt.InverseTransformPoint(new Vector3(_point.x, _point.y, _rt.position.z));
				return _rt.rect.Contains(local);
			}
			Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
			foreach (Vector3 p in c)
			{
				Vector3 s = _cam.WorldToScreenPoint(p);
				min = Vector2.Min(min, s);
				max = Vector2.Max(max, s);
			}
			return _point.x >= min.x && _point.x <= max.x && _point.y >= min.y && _point.y <= max.y;
		}
		#endregion

		#region Input module
		/// <summary>
		/// Only the left button is read, and pointerId and button stay 0; Unity's module also
		/// tracks the right and middle buttons and touches.
		/// </summary>
		void Update()
		{
			if (current != this)
				return;
			if (pointer == null)
				pointer = new PointerEventData(this) { useDragThreshold = true };
			Vector2 pos = Input.mousePosition;
			bool down = Input.GetMouseButton(0);
			pointer.delta = pos - pointer.position;
			pointer.position = pos;
			List<RaycastResult> hits = new List<RaycastResult>();
			RaycastAll(pointer, hits);
			pointer.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
			GameObject over = pointer.pointerCurrentRaycast.gameObject;
			Hover(over);
			if (down && !wasDown)
				Press(over);
			if (down)
				Drag();
			if (!down && wasDown)
				Release(over);
			wasDown = down;
		}

		void Hover(GameObject _over)
		{
			if (pointer.pointerEnter == _over)
				return;
			if (pointer.pointerEnter != null)
				Execute<IPointerExitHandler>(Handler<IPointerExitHandler>(pointer.pointerEnter), h => h.OnPointerExit(pointer));
			pointer.pointerEnter = _over;
			if (_over != null)
				Execute<IPointerEnterHandler>(Handler<IPointerEnterHandler>(_over), h => h.OnPointerEnter(pointer));
		}

		void Press(GameObject _over)
		{
			pointer.eligibleForClick = true;
			pointer.delta = Vector2.zero;
			pointer.dragging = false;
			pointer.pressPosition = pointer.position;
			GameObject press = Handler<IPointerDownHandler>(_over);
			Execute<IPointerDownHandler>(press, h => h.OnPointerDown(pointer));
			if (press == null)
				press = Handler<IPointerClickHandler>(_over);
			pointer.pointerPress = press;
			pointer.pointerDrag = Handler<IDragHandler>(_over);
		}

		void Drag()
		{
			if (pointer.pointerDrag == null)
				return;
			if (!pointer.dragging && (!pointer.useDragThreshold
				|| (pointer.pressPosition - pointer.position).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold))
			{
				Execute<IBeginDragHandler>(pointer.pointerDrag, h => h.OnBeginDrag(pointer));
				pointer.dragging = true;
			}
			if (!pointer.dragging)
				return;
			if (pointer.pointerPress != pointer.pointerDrag)
			{
				Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer));
				pointer.eligibleForClick = false;
				pointer.pointerPress = null;
			}
			if (pointer.IsPointerMoving())
				Execute<IDragHandler>(pointer.pointerDrag, h => h.OnDrag(pointer));
		}

		void Release(GameObject _over)
		{
			Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer));
			GameObject click = Handler<IPointerClickHandler>(_over);
			if (pointer.pointerPress != null && pointer.pointerPress == click && pointer.eligibleForClick)
				Execute<IPointerClickHandler>(click, h => h.OnPointerClick(pointer));
			else if (pointer.pointerDrag != null && pointer.dragging)
				Execute<IDropHandler>(Handler<IDropHandler>(_over), h => h.OnDrop(pointer));
			pointer.eligibleForClick = false;
			pointer.pointerPress = null;
			if (pointer.pointerDrag != null && pointer.dragging)
				Execute<IEndDragHandler>(pointer.pointerDrag, h => h.OnEndDrag(pointer));
			pointer.dragging = false;
			pointer.pointerDrag = null;
		}

		/// The object, from _go up, whose components take T.
		static GameObject Handler<T>(GameObject _go) where T : class
		{
			for (Transform t = _go != null ? _go.transform : null; t != null; t = t.parent)
				if (Takers<T>(t.gameObject).Count > 0)
					return t.gameObject;
			return null;
		}

		static List<T> Takers<T>(GameObject _go) where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in _go.GetComponents<Component>())
				if (c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled))
					list.Add(c as T);
			return list;
		}

		static void Execute<T>(GameObject _go, Action<T> _call) where T : class
		{
			if (_go == null || !_go.activeInHierarchy)
				return;
			foreach (T h in Takers<T>(_go))
			{
				try
				{
					_call(h);
				}
				catch (Exception e)
				{
					EngineHost.Report(e);
				}
			}
		}
		#endregion
	}
}
