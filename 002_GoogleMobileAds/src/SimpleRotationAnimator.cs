using UnityEngine;

public class SimpleRotationAnimator : MonoBehaviour
{
	public GameObject		AnimObject;

	// these values are adjusted according to frame rate!
    public Vector3			Rotation;



	private void			Update							()
	{
		// Rotation is given in degrees per second, because it is scaled by deltaTime.
		AnimObject.transform.Rotate(Rotation * Time.deltaTime);
	}
}
