/// <summary>
/// Mode stored by CamControl.SetMode; in orbital mode LateUpdate leaves the camera pose alone.
/// </summary>
public enum CamMode
{
	FreeView,
	menu,
	orbital,
	lookAt,
	move,
	ZoomIn,
	far,
	room,
	facility,
	dock,
	fixedstatic,
	free,
}
