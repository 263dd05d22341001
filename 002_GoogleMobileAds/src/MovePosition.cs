using UnityEngine;

/// <summary>
/// A camera pose as a value: where CamControl and CamOrbit move the camera to.
/// </summary>
public struct MovePosition
{
	public Vector3 pos;
	public Quaternion rot;
	public float fov;

	public MovePosition(Vector3 _pos, Quaternion _rot, float _fov)
	{
		pos = _pos;
		rot = _rot;
		fov = _fov;
	}

	public MovePosition(CameraTarget _target)
	{
		if(_target != null)
		{
			pos = _target.transform.position;
			rot = _target.transform.rotation;
			fov = _target.fov;
		}
		else
		{
			// GetCamTarget can give null: the camera then stays where it is.
			Camera cam = CamControl.GetCamera();
			pos = cam.transform.position;
			rot = cam.transform.rotation;
			fov = cam.fieldOfView;
		}
	}

	public static MovePosition Lerp(MovePosition _a, MovePosition _b, float _t)
	{
		return new MovePosition(Vector3.Lerp(_a.pos, _b.pos, _t), Quaternion.Slerp(_a.rot, _b.rot, _t), Mathf.Lerp(_a.fov, _b.fov, _t));
	}
}
