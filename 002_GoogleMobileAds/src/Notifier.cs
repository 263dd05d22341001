using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A badge with a count: shown with the number, hidden at 0 or below.
/// </summary>
public class Notifier : MonoBehaviour
{
	[SerializeField] protected Text txtValue;

	public void SetValue(int _value)
	{
		gameObject.SetActive(_value > 0);
		txtValue.text = _value.ToString();
	}
}
