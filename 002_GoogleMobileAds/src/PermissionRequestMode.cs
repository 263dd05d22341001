/// <summary>
/// Permission request modes, where off is 0 and the default.
/// </summary>
public enum PermissionRequestMode
{
	off = 0,
	request,
	warning,
}
