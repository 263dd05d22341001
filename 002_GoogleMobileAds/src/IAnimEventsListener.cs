/// <summary>
/// One-method callback contract that receives a UIAnimEventType.
/// </summary>
interface IAnimEventsListener
{
	void OnAnimEvent(UIAnimEventType _type);
}
