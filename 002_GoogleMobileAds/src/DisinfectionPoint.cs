/*
 * A touch target that, when its own collider is hit, disables that collider, plays its animation,
 * shows a spot and records the hit. Reset re-arms it and Remove plays a named remove clip.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
public class DisinfectionPoint : MonoBehaviour
{
	//-----------------------------------------------------------------------------
	[SerializeField]
	protected GameObject spot;
	[SerializeField]
	protected Animation pointAnimation;
	[SerializeField]
	protected string removeAnimation;

	//-----------------------------------------------------------------------------
	public Collider collider { get; protected set; }
	public bool hit { get; protected set; }
	
	//-----------------------------------------------------------------------------
	public void Reset()
	{
		// The collider is fetched on the first Reset, so Reset must run before Check.
		if (collider == null)
			collider = GetComponent<Collider>();

		collider.enabled = true;
		spot.SetActive(false);
		hit = false;
	}

	//-----------------------------------------------------------------------------
	public bool Check(Collider _collider)
	{
		if (_collider == collider)
		{
			// Disabling the collider stops further hits on this point.
			collider.enabled = false;
			pointAnimation.Play();
			spot.SetActive(true);
			hit = true;
			return true;
		}
		return false;
	}

	//-----------------------------------------------------------------------------
	public void Remove()
	{
		pointAnimation.Play(removeAnimation);
	}

}
