/*
 * Identifies which social account a player record or avatar lookup refers to.
 */
namespace ElneRex.ZendeNor
{
	public enum eSocialType
	{
		SOCIAL_SELF = 1,
		SOCIAL_FACEBOOK = 2,
	}
}
