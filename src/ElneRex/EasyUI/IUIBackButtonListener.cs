/*
 * Contract for a back-button receiver; returning true marks the press as handled.
 */
namespace ElneRex.EasyUI
{
	public interface IUIBackButtonListener
	{
		bool BackButtonPressed();
	}
}
