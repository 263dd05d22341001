/*
 * Movement types shared with the mover: the animator event kinds, per-animal rotation tuning, and
 * MoveData. MoveData is a position plus a yaw in degrees that LimitAngle keeps within -180..180.
 */
using System;
using UnityEngine;

public enum AnimalAnimEventType
{
	animationStart,
	animationEnd,

	checkIdle,

	clearItem,
	generateRandom,
	spirometry,

	leaveAnimState
}

[System.Serializable]
public class RotationInfo
{
	public float rotateSpeed;
	public float directionSpeedIn;
	public float directionSpeedOut;
	public float directionMax;
}

public class MoveData
{
	public Vector3 pos;
	public float rot;
	public bool ignoreOrientation;

	public MoveData()
	{
		pos = Vector3.zero;
		rot = 0;
		ignoreOrientation = false;
	}

	/// <summary>
	/// Copies the fields, so moving one MoveData afterwards leaves the other untouched.
	/// </summary>
	public MoveData(MoveData _previous)
	{
		pos = _previous.pos;
		rot = _previous.rot;
		ignoreOrientation = _previous.ignoreOrientation;
	}

	public void Set(Vector3 _pos, Vector3 _rot, bool _ignoreOrientation)
	{
		pos = _pos;
		rot = LimitAngle(_rot.y);
		ignoreOrientation = _ignoreOrientation;
	}

	public void Extract(Transform _trans)
	{
		pos = _trans.position;
		rot = LimitAngle(_trans.eulerAngles.y);
	}

	public void Apply(Transform _trans)
	{
		_trans.position = pos;
		_trans.eulerAngles = new Vector3(0, rot, 0);
	}

	public static float CalculateAngle(Vector3 _posStart, Vector3 _posTarget)
	{
		Vector2 dir = new Vector2(_posTarget.x - _posStart.x, _posTarget.z - _posStart.z);
		dir.Normalize();
		// Yaw measured from +z towards +x. A step along +x gives 90, and a step along +z gives 0.
		// Identical positions also give 90.
		return LimitAngle(90 + -Mathf.Atan2(dir.y, dir.x) * 360 / (2 * Mathf.PI));
	}

	/// <summary>
	/// Wraps the angle into -180..180, so 270 becomes -90 and -540 becomes 180.
	/// </summary>
	public static float LimitAngle(float _angle)
	{
		while (_angle > 180)
			_angle -= 360;
		while (_angle < -180)
			_angle += 360;
		return _angle;
	}

	/// <summary>
	/// The angle between the rotation and _angle, 0..180.
	/// </summary>
	public float DiffAngle(float _angle)
	{
		// With rot 170 and _angle -170, the raw difference of 340 wraps to -20, giving 20.
		float diff = rot - _angle;
		while (diff > 180)
			diff -= 360;
		while (diff < -180)
			diff += 360;
		return Mathf.Abs(diff);
	}
}
