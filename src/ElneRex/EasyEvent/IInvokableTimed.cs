/*
 * Contract to run an action by index and register a parameterless callback.
 */
namespace ElneRex.EasyEvent
{
	public interface IInvokableTimed
	{
		void Invoke(int index);

		void RegisterListener(cBaseListener.CallbackListenerDelegate callback);
	}
}
