using UnityEngine;
using ElneRex.EasyUI;

public class cPuzzleVisualRoot : cBaseVisualRoot
{
	//Reference to post rpeared object.
	public Transform					m_PopupTextVisualRoot	= null;
	public cPopupScorePool 				m_PopupScorePool		= null;
	
	//Reference to prelevel objectives haeder.
	public Transform					m_PreLevelObjectives	= null;
	
	protected override void OnInitialise ()
	{
		RegisterManager<cPuzzleManager>();
	}

	// Event handler, clear up after itself.
	protected override void OnDeinitialise ()
	{
		// Pairs with the RegisterManager call in OnInitialise; keep the type arguments the same.
		UnregisterManager<cPuzzleManager>();
	}
}
