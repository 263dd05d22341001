using UnityEngine;

/// <summary>
/// The camera's component. SetMode sets the camera mode and moves the camera to a pose: at once
/// for a time of 0, else over that time in LateUpdate. onTransitionFinished is raised from LateUpdate
/// once the move has arrived, after every script's Update of that frame, never inside SetMode. In
/// orbital mode CamOrbit drives the camera.
/// </summary>
public class CamControl : MonoBehaviour
{
	[SerializeField] protected float timeFreeMode = 0.5f;

	public static CamMode mode { get; protected set; }

	public static System.Action onTransitionFinished = () => {};

	private static CamControl instance;

	private Camera cam;
	/// <summary>
	/// Where the camera stood when the scene started; modes without a target go back there.
	/// </summary>
	private MovePosition startPosition;
	private MovePosition moveStart;
	private MovePosition moveTarget;
	private float moveTime;
	private float moveCounter;
	private bool moving;

	void Awake()
	{
		instance = this;
		cam = GetComponent<Camera>();
		startPosition = GetCurrentPosition();
	}

	void LateUpdate()
	{
		if(!moving)
		{
			return;
		}

		moveCounter += Time.deltaTime;
		float progress = (moveTime > 0f) ? Mathf.Clamp01(moveCounter / moveTime) : 1f;
		if(mode != CamMode.orbital)
		{
			Apply(MovePosition.Lerp(moveStart, moveTarget, progress));
		}

		if(progress >= 1f)
		{
			moving = false;
			onTransitionFinished();
		}
	}

	public static Camera GetCamera()
	{
		return instance.cam;
	}

	public static void SetMode(CamMode _mode, CameraTargetType _target)
	{
		SetMode(_mode, _target, 0f);
	}

	public static void SetMode(CamMode _mode, CameraTargetType _target, float _time)
	{
		SetMode(_mode, instance.startPosition, _time);
	}

	public static void SetMode(CamMode _mode, CameraTarget _target)
	{
		SetMode(_mode, new MovePosition(_target), 0f);
	}

	public static void SetMode(CamMode _mode, CameraTarget _target, float _time)
	{
		SetMode(_mode, new MovePosition(_target), _time);
	}

	public static void SetMode(CamMode _mode, MovePosition _target)
	{
		SetMode(_mode, _target, 0f);
	}

	public static void SetMode(CamMode _mode, MovePosition _target, float _time)
	{
		mode = _mode;
		instance.moveStart = instance.GetCurrentPosition();
		instance.moveTarget = _target;
		instance.moveTime = _time;
		instance.moveCounter = 0f;
		instance.moving = true;
		if(_time <= 0f)
		{
			instance.Apply(_target);
		}
	}

	/// <summary>
	/// Back to the free view of the facility, at once or over timeFreeMode.
	/// </summary>
	public static void SetFreeMode(bool _instant)
	{
		SetMode(CamMode.FreeView, CameraTargetType.none, _instant ? 0f : instance.timeFreeMode);
	}

	private MovePosition GetCurrentPosition()
	{
		return new MovePosition(cam.transform.position, cam.transform.rotation, cam.fieldOfView);
	}

	private void Apply(MovePosition _pos)
	{
		cam.transform.position = _pos.pos;
		cam.transform.rotation = _pos.rot;
		cam.fieldOfView = _pos.fov;
	}
}
