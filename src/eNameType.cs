/// <summary>
/// Selects first, last or full name, with the values 0, 1 and 2.
/// </summary>
public enum eNameType
{
	FIRST_NAME,
	LAST_NAME,
	FULL_NAME,
}
