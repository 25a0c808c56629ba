/*
 * Entering this state removes every particle effect attached to the gem and hides its tutorial
 * display.
 */
using UnityEngine;

public class cGemMachineState_Disabled : cGemMachineStateBase
{
	public cGemMachineState_Disabled( eGemStates state ) : base( state )
	{}

public override void OnEnter(cGem gem)
{
	base.OnEnter(gem);
	ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().ReleaseAllParticlesOnObject(gem.gameObject);
	gem.SetTutorialActive(ElneRex.cBaseManager.VisibilityState.Hide);
}

}
