/// <summary>
/// Eight boss identifiers, numbered 0 to 7 in declaration order.
/// </summary>
public enum eBoss
{
	Potion_Master,
	Forest_Troll,
	Swamp_Monster,
	Yeti,
	Chrystal_Golem,
	China,
	Beach,
	Lava,
}
