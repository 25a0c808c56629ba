/*
 * Contract for objects that return an array of invokable targets.
 */
namespace ElneRex.EasyEvent
{
	public interface ITargetable
	{
		IInvokable[] GetTarget();
	}
}
