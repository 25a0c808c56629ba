/* Stand-in for the RalsaTro native plugin (libRalsaTro), built by Stubs.csproj where a C compiler is found; see README.
   This platform has no native alert view: each alert answers an error code, and RalsaTro falls back to the plugin's Java class. */
int _ShowNativeAlert(const char *title, const char *message, const char *cancelButton)
{
	return 1;
}

int _ShowNativeAlertTwoButtons(const char *title, const char *message, const char *cancelButton, const char *otherButton)
{
	return 1;
}
