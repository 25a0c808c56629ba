// Stand-in for Soomla's Provider (the Soomla SDK is not in this build); see README.
namespace Soomla.Profile
{
	public enum Provider
	{
		FACEBOOK
	}
}
