/*
 * Fourteen event kinds valued 0 to 13 by declaration order, so inserting a member shifts every
 * later value.
 */
namespace ElneRex.EasyEvent
{
	public enum eEasyEventType
	{
		Condition,
		Invoke,
		PrepareNextLevel,
		ResetLevelProgress,
		PrepareLevel,
		SetElementVisibility,
		TriggerEffect,
		SetContext,
		ModifyCurrencyValue,
		InvokeTarget,
		FinishTutorial,
		TriggerTutorial,
		LogEvent,
		PlaySound
	}
}
