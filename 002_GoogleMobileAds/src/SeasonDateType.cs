/// <summary>
/// Ways a season's date is given, with undef as the default 0.
/// </summary>
public enum SeasonDateType
{
	undef = 0,
	fixDate,
	relativToEaster,
}
