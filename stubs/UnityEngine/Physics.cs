// Stands in for UnityEngine.Physics: ray casts against enabled colliders by layer mask, and trigger enter/exit messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		/// Every layer but "Ignore Raycast".
		public const int DefaultRaycastLayers = ~4;
		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static Physics() { EngineHost.onReset += touching.Clear; }

		static List<Collider> Live()
		{
			List<Collider> list = EngineHost.Live<Collider>();
			list.RemoveAll(c => !c.enabled);
			return list;
		}

		/// The nearest hit of the ray on an enabled collider of an active object in _layerMask.
		public static bool Raycast(Ray _ray, out RaycastHit _hit, float _maxDistance, int _layerMask)
		{
			RaycastHit[] all = RaycastAll(_ray, _maxDistance, _layerMask);
			_hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		/// Every hit, nearest first.
		static RaycastHit[] RaycastAll(Ray _ray, float _maxDistance, int _layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Live())
			{
				float d;
				Vector3 n;
				if ((_layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(_ray, _maxDistance, out d, out n))
					hits.Add(new RaycastHit { point = _ray.GetPoint(d), normal = n, distance = d, collider = c });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		/// Sends OnTriggerEnter/OnTriggerExit when a trigger's box starts or stops overlapping another collider's.
		internal static void UpdateTriggers()
		{
			List<Collider> live = Live();
			if (!live.Exists(c => c.isTrigger))
			{
				touching.Clear();
				return;
			}
			Bounds[] bounds = new Bounds[live.Count];
			for (int i = 0; i < live.Count; i++)
				bounds[i] = live[i].bounds;
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
				if (live[i].isTrigger)
					for (int j = 0; j < live.Count; j++)
						if (j != i && !(live[j].isTrigger && j < i) && live[i].gameObject != live[j].gameObject && bounds[i].Intersects(bounds[j]))
							now.Add(new KeyValuePair<Collider, Collider>(live[i], live[j]));
			foreach (KeyValuePair<Collider, Collider> p in now)
				if (!touching.Contains(p))
					Tell(p, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in touching)
				if (!now.Contains(p) && p.Key && p.Value && p.Key.enabled && p.Value.enabled && p.Key.gameObject.activeInHierarchy && p.Value.gameObject.activeInHierarchy)
					Tell(p, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Tell(KeyValuePair<Collider, Collider> _pair, string _message)
		{
			// Disabled scripts are skipped here, whereas Unity also sends trigger messages to
			// disabled MonoBehaviours.
			foreach (MonoBehaviour mb in _pair.Key.GetComponents<MonoBehaviour>())
				if (mb.enabled)
					mb.Send(_message, _pair.Value);
			foreach (MonoBehaviour mb in _pair.Value.GetComponents<MonoBehaviour>())
				if (mb.enabled)
					mb.Send(_message, _pair.Key);
		}
	}
}
