// Stand-in: Game Center and Google Play Games are not in this build; the Google Play stand-in fires the event on the first login.
using System;

public class cNativeSocialManager
{
	public static Action OnFirstEverAuthenticatedSuccess;
}
