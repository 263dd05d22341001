/*
 * Forwards its inspector-set id to IngameStore.OnSpecialButton when clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Store
{
	public class IngameStoreSpecialButton : MonoBehaviour
	{
		public string 	id;

	    void Start()
	    {
			
	    }

		public void OnClick()
		{
			IngameStore.OnSpecialButton(id);
		}
	}
}
