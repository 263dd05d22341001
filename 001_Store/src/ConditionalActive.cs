/*
 * Shows or hides the listed objects to follow OnlineTester.online, or its inverse for the offline
 * type. The objects start hidden and are switched only on frames where that state changes.
 */
using UnityEngine;

public class ConditionalActive : MonoBehaviour
{
	public ConditionalActiveType	type;
	public GameObject[]				objects;

	bool state;

	void Start()
	{
		SetVisibility(false);
	}

	void Update()
	{
		bool oldState = state;

		switch(type)
		{
			case ConditionalActiveType.online:
				state = OnlineTester.online;
				break;

			case ConditionalActiveType.offline:
				state = !OnlineTester.online;
				break;

			default:	//Do nothing
				break;
		}

		if(state != oldState)
			SetVisibility(state);
	}

	public void SetVisibility(bool _visible)
	{
		for(int i = 0; i < objects.Length; ++i)
		{
			objects[i].SetActive(_visible);
		}

		state = _visible;
	}
}
