/// <summary>
/// Gem states numbered from 0; COUNT equals 13, the number of states before it.
/// </summary>
public enum eGemStates
{
	Inactive = 0,
	Idle,
	Pressed,
	Hint,
	Swapping,
	Combining,
	Matched,
	Falling,
	Replacing,
	Shuffling,
	MovingOnSpellSlide,
	Changing,
	Disabled,
	COUNT,
}
