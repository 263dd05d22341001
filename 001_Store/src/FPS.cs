/*
 * Shows frames per second from the average of the last 30 frame times, kept as a running sum over
 * a ring buffer.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
	Text		text;

	int			index;
	float[]		times = new float[30];
	float		factor;

	float		sum = 0;

	void Start()
	{
		text = GetComponent<Text>();
		text.text = string.Empty;

		factor = 1f / times.Length;
	}


	void Update()
	{
		if(++index >= times.Length)
			index = 0;

		sum -=  times[index];
		times[index] = Time.deltaTime;
		sum +=  times[index];

		text.text = (1f / (sum * factor)).ToString("f1");
	}
}
