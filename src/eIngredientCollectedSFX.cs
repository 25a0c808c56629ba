/// <summary>
/// Holds only None, set to -1, so no other value is named.
/// </summary>
public enum eIngredientCollectedSFX
{
	None = -1
}
