/*
 * Orbits a camera around a box-shaped area: SetCenter moves this pivot, records the box size and
 * the camera's previous parent and field of view, then parents the camera to the pivot. AddRot and
 * SetRot place the camera on an ellipsoid sized by the box and aim it at the pivot, and ReleaseCam
 * hands the camera back. LerpToTarget blends the camera from a pose captured by FreezeLerpStart
 * toward a target. All state is static, with settings read from the instance stored in Awake.
 */
using UnityEngine;

public class CamOrbit : IGlobal
{
	[SerializeField] protected float rotationSpeedH = 360.0f;
	[SerializeField] protected float rotationSpeedV = 360.0f;
	[SerializeField] protected float maxRotationV = 60.0f;
	[SerializeField] protected float minRotationV = -60.0f;
	[SerializeField] protected float fov = 40;

	protected static Vector3 size;
	protected static float bottom;

	public static CamOrbit instance;

	private static Vector3 prevPos;
	private static Quaternion prevRot;
	private static Transform prevParent;
	private static float prevFOV;
	private static Camera cam;
	//------------------------------------------------------------------------------------
	public void Awake()
	{
		instance = this;
	}
	//------------------------------------------------------------------------------------
	public override void Init()
	{
	}
	//------------------------------------------------------------------------------------
	public static void SetCenter(CamOrbitInfo _info, Quaternion _rot, Camera _cam)
	{
		SetCenter(_info.center, _info.size, _rot, _cam);
	}
	//------------------------------------------------------------------------------------
	public static void SetCenter(Vector3 _pos, Vector3 _size, Quaternion _rot, Camera _cam)
	{
		instance.transform.localPosition = _pos;
		instance.transform.rotation = _rot;
		size = _size;
		// Lowest local height, the box's full height below center.
		bottom = -size.y;
		cam = _cam;
		prevParent = _cam.transform.parent;
		prevFOV = _cam.fieldOfView;
		prevPos = _cam.transform.localPosition;
		prevRot = _cam.transform.localRotation;
		// Parenting makes the SetRot positions local to the pivot, so they follow its position and
		// rotation.
		_cam.transform.SetParent(instance.transform);
		_cam.fieldOfView = instance.fov;
	}
	//------------------------------------------------------------------------------------
	public static void ReleaseCam(bool _keepCurrentPosition)
	{
		if(cam != null)
		{
			// Puts the camera under its former parent at that parent's origin with unit scale and
			// no local rotation, and restores the saved field of view; clearing cam makes a second
			// call do nothing.
			cam.transform.SetParent(prevParent);
			cam.transform.localScale = Vector3.one;
			cam.transform.localPosition = Vector3.zero;
			cam.transform.localRotation = Quaternion.identity;
			cam.fieldOfView = prevFOV;

			cam = null;
		}
	}
	//------------------------------------------------------------------------------------
	private static float rotH, rotV;
	//------------------------------------------------------------------------------------
	public static void AddRot(float _rotDiffH, float _rotDiffV)
	{
		// Deltas are scaled by the per-axis speed; the horizontal angle is wrapped into -360..360
		// while the vertical one is clamped to the tilt limits.
		rotH += _rotDiffH * instance.rotationSpeedH;
		while(rotH > 360.0f ) rotH -= 360.0f;
		while(rotH < -360.0f) rotH += 360.0f;

		rotV = Mathf.Clamp(rotV + _rotDiffV * instance.rotationSpeedV, instance.minRotationV, instance.maxRotationV);
		SetRot(rotH, rotV);
	}
	//------------------------------------------------------------------------------------
	public static void SetRot(float _rotH, float _rotV)
	{
		// Needs a camera captured by SetCenter; storing the angles lets later AddRot calls
		// continue from here.
		rotH = _rotH;
		rotV = _rotV;

		// Point on an ellipsoid with half the box size as semi-axes: rotH 0 and rotV 0 give
		// (size.x/2, 0, 0), rotH 90 gives (0, 0, -size.z/2), and rotV 90 gives (0, size.y/2, 0).
		float xzFactor = Mathf.Cos(Mathf.Deg2Rad*rotV);
		float x = xzFactor * Mathf.Cos(Mathf.Deg2Rad*rotH) * size.x * 0.5f;
		float y = Mathf.Sin(Mathf.Deg2Rad*rotV) * size.y * 0.5f;
		float z = -xzFactor * Mathf.Sin(Mathf.Deg2Rad*rotH) * size.z * 0.5f;

		cam.transform.localPosition = new Vector3(x, y, z);
		cam.transform.LookAt(instance.transform);
	}
	//------------------------------------------------------------------------------------
	private static MovePosition lerpStartPos;

	//------------------------------------------------------------------------------------
	public static void LerpToTarget(MovePosition _posTarget, float _progress)
	{
		// Blends from the pose saved by the last FreezeLerpStart, not from the current pose, so
		// rising progress values give a steady move.
		MovePosition pos = MovePosition.Lerp(lerpStartPos, _posTarget, Mathf.Clamp01(_progress));
		cam.transform.position = pos.pos;
		cam.transform.rotation = pos.rot;
		cam.fieldOfView = pos.fov;
	}
	//------------------------------------------------------------------------------------
	public static void FreezeLerpStart()
	{
		lerpStartPos = GetCurrentPosition();
	}
	//------------------------------------------------------------------------------------
	public static MovePosition GetCurrentPosition()
	{
		if(cam == null)
		{
			// Without a captured camera a default MovePosition is returned instead of throwing.
			return new MovePosition();
		}
		else
		{
			return new MovePosition(cam.transform.position, cam.transform.rotation, cam.fieldOfView);
		}
	}
}
