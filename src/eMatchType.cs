/// <summary>
/// Match shapes numbered from 0; None is 6 and Combine is 7.
/// </summary>
public enum eMatchType
{
	ThreeOfAKind = 0,
	Square,
	FourOfAKind,
	LShape,
	TShape,
	FiveOfAKind,
	None,
	Combine,
}
