/// <summary>
/// Names a single value, None, which is 0.
/// </summary>
public enum eVoiceOverCharacter
{
	None
}
