using UnityEngine;

/// <summary>
/// A camera pose: this transform's position and rotation, and a field of view.
/// </summary>
public class CameraTarget : MonoBehaviour
{
	public float fov = 60f;

	public void Apply(Camera _cam)
	{
		_cam.transform.position = transform.position;
		_cam.transform.rotation = transform.rotation;
		_cam.fieldOfView = fov;
	}
}
