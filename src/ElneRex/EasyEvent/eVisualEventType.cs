/*
 * Ten visual event kinds, valued 0 to 9 by declaration order.
 */
namespace ElneRex.EasyEvent
{
	public enum eVisualEventType
	{
		Condition,
		SetVisibility,
		TriggerAnimator,
		SetAnimatorState,
		Delay,
		InvokeAndWait,
		Invoke,
		InvokeTarget,
		SelfDestruct,
		PlaySound
	}
}
