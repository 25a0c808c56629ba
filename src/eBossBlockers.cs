/// <summary>
/// Four kinds of blocker, Ice through DoubleRuneStone, numbered 0 to 3.
/// </summary>
public enum eBossBlockers
{
	Ice,
	Orb,
	RuneStone,
	DoubleRuneStone,
}
