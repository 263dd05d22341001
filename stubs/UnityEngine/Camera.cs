// Stands in for UnityEngine.Camera: the projection between the world and the screen (nothing is drawn).
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor = Color.black;
		public RenderTexture targetTexture;
		[NonSerialized] float fixedAspect = -1f;

		/// The first enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.Live<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect
		{
			get { return fixedAspect > 0f ? fixedAspect : (float)pixelWidth / pixelHeight; }
			set { fixedAspect = value; }
		}
		/// <summary>
		/// Render does nothing in this stub, unlike Unity, where Camera.Render draws the camera's
		/// view at once into its target or the screen.
		/// </summary>
		public void Render() { }

		/// Half the view's width and height at distance 1.
		Vector2 HalfExtent
		{
			get
			{
				float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(h * aspect, h);
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 _p)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (_p - transform.position);
			Vector2 h = HalfExtent;
			float d = c.z == 0f ? 1f : c.z;
			return new Vector3((c.x / d / h.x + 1f) * 0.5f, (c.y / d / h.y + 1f) * 0.5f, c.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 _p)
		{
			Vector3 v = WorldToViewportPoint(_p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		Vector3 ViewportToWorldPoint(Vector3 _v)
		{
			Vector2 h = HalfExtent;
			float d = _v.z;
			Vector3 c = new Vector3((_v.x * 2f - 1f) * h.x * d, (_v.y * 2f - 1f) * h.y * d, _v.z);
			return transform.position + transform.rotation * c;
		}
		Vector3 ScreenToViewportPoint(Vector3 _s) { return new Vector3(_s.x / pixelWidth, _s.y / pixelHeight, _s.z); }
		/// A ray from the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 _s) { return ViewportPointToRay(ScreenToViewportPoint(_s)); }
		Ray ViewportPointToRay(Vector3 _v)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(_v.x, _v.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(_v.x, _v.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}
}
