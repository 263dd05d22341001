// Stands in for UnityEngine.CanvasGroup: alpha, interactable and raycast blocking for a UI subtree.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;

		/// Whether every enabled group from _t up (to one that ignores its parents) has _flag.
		internal static bool Allows(Transform _t, System.Predicate<CanvasGroup> _flag)
		{
			for (Transform t = _t; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled)
						continue;
					if (!_flag(g))
						return false;
					if (g.ignoreParentGroups)
						return true;
				}
			return true;
		}
	}
}
