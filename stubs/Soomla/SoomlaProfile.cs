// Stand-in for Soomla's SoomlaProfile (the Soomla SDK is not in this build); see README.
// Signed in to Facebook: as the social services' stand-in (Social.SocialData) answers.
namespace Soomla.Profile
{
	public class SoomlaProfile
	{
		public static bool IsLoggedIn(Provider provider)
		{
			return Social.SocialData.SignedIn;
		}
	}
}
