/*
 * Shows an integer in a Text and animates increases: the object stretches vertically, and the new
 * number and an optional sound appear at the peak. SetValue with a larger number starts the
 * animation; an equal or smaller number is written at once. AddValue adds to the pending target,
 * so several adds during one animation accumulate.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedValue : MonoBehaviour
{
	public Text					txtValue						= null;

	public float				speedEncrease					= 8f;
	
	public float				speedDecrease					= 4f;

	public float				factorEncrease					= 1.8f;

	
	protected bool				encrease						= false;

	protected float				counter							= 0f;

	protected int				newValue						= 0;

	protected new	AudioSource	audio							= null;



	public int					value							{ get; protected set; }



	private void				Awake							()
	{
		audio = GetComponent<AudioSource>();
	}

	/// <summary>
	/// counter rises at speedEncrease per second, so 8 reaches the peak in 0.125 s. It then falls
	/// at speedDecrease, so 4 takes 0.25 s, after which the component disables itself. With nothing
	/// pending, the first frame drops counter to 0 and disables it.
	/// </summary>
	private void				Update							()
	{
		// we're increasing in value
		if(encrease)
		{
			counter += speedEncrease * Time.deltaTime;

			if(counter > 1f)
			{
				encrease = false; 
				counter = 1f;

				if(audio != null && !audio.isPlaying)
					audio.Play();

				value = newValue;
				txtValue.text = value.ToString();
			}

			transform.localScale = new Vector3(1f, Mathf.Lerp(1f, factorEncrease, counter), 1f);
		}
		// we are decreasing in value
		else if(!encrease)
		{
			counter -= speedDecrease * Time.deltaTime;

			if(counter <= 0f)
			{
				enabled = false;
				counter = 0f;
			}

			transform.localScale = new Vector3(1f, Mathf.Lerp(1f, factorEncrease, counter), 1f);
		}
	}

	public void					AddValue						(int _value)
	{
		SetValue(newValue + _value);
	}

	public void					SetValue						(int _value)
	{
		if(_value > newValue)
		{
			newValue = _value;
			encrease = true;
			enabled = true;
		}
		else
		{
			value = _value;
			newValue = _value;
			txtValue.text = value.ToString();
		}
	}
}
