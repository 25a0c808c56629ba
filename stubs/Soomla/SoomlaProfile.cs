// Stand-in for Soomla's SoomlaProfile (the Soomla SDK is not in this build); see README.
namespace Soomla.Profile
{
	public class SoomlaProfile
	{
		public static bool IsLoggedIn(Provider provider)
		{
			return false;
		}
	}
}
