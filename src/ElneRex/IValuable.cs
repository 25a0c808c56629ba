/*
 * Declares a single-method contract that returns a float from GetValue.
 */
namespace ElneRex
{
	public interface IValuable
	{
		float GetValue();
	}
}
