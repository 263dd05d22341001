/// <summary>
/// 3D button kinds: undef (implicitly 0), then the xray and cardio controls.
/// </summary>
public enum Button3DType {
	undef,

	xray_left,
	xray_right,
	xray_forward,
	xray_backward,
	xray_scan,

	cardio_start,
	cardio_stop,
	cardio_speed,
}
