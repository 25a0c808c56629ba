/// <summary>
/// None is 0 and Event is 1; only these two values exist.
/// </summary>
public enum eTutorialEventType
{
	None = 0,
	Event,
}
