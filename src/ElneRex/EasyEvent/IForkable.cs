/*
 * Contract for objects that evaluate a condition and report it as bool.
 */
namespace ElneRex.EasyEvent
{
	public interface IForkable
	{
		bool SolveCondition();
	}
}
