/// <summary>
/// Eleven loggable event kinds, numbered 0 to 10 in order.
/// </summary>
public enum eLogEvent
{
	Results,
	LevelProgression,
	Pet_Unlocked,
	Pet_Purchased,
	RateMe,
	AcceptNotifications,
	InviteFriends,
	FTUE,
	QuitLevel,
	CollectClicked,
	CollectIgnored
}
