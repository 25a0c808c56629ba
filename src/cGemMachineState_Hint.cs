/*
 * Plays the hint animation while the gem is in this state and returns it to the idle animation on
 * exit.
 */
using UnityEngine;

public class cGemMachineState_Hint : cGemMachineStateBase
{
	public cGemMachineState_Hint( eGemStates state ) : base( state )
	{}

	public override void OnEnter(cGem gem)
	{
		base.OnEnter(gem);
        gem.PlayAnim("Gem.Gem Hint");
    }

	public override void OnExit(cGem gem)
	{
		base.OnExit(gem);
        gem.PlayAnim("Gem.Gem Idle");
    }
}
