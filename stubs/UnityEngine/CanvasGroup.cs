// Stands in for UnityEngine.CanvasGroup: alpha, interactable and raycast blocking for a UI subtree.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}
}
