// Stand-in: Game Center and Google Play Games are not in this build; nobody signs in, so the event never fires.
using System;

public class cNativeSocialManager
{
	public static Action OnFirstEverAuthenticatedSuccess;
}
