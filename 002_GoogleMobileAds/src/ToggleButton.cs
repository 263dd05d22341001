/*
 * Two-button checkbox in which only the button for the current state is shown; Toggle flips the
 * state and then reports the new value to onClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ToggleButton : MonoBehaviour
{
	public Button btnChecked;
	public Button btnUnchecked;

	protected bool check;

	void Start()
	{
	}

	void Update()
	{
	}

	public void SetChecked(bool _checked)
	{
		check = _checked;
		btnChecked.gameObject.SetActive(check);
		btnUnchecked.gameObject.SetActive(!check);
	}

	public void Toggle()
	{
		Game.PlayClickSound();

		// toggle now!
		SetChecked(!check);

		// set check to listener!
		onClick(check);
	}

	public System.Action<bool> onClick = delegate { };
}
