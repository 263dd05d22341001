using UnityEngine;

namespace Store
{
	/// <summary>
	/// Backdrop behind the store pages; IngameStoreUI turns it on for the full-screen styles.
	/// </summary>
	public class IngameStoreBackground : MonoBehaviour
	{
		public void Show(bool _show)
		{
			this.gameObject.SetActive(_show);
		}
	}
}
