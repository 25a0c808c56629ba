/*
 * A gem state that spins a gem from -360 degrees toward its target rotation. It then
 * re-initialises the gem from its colour's settings, keeping its type, and returns it to Idle.
 * Under AI the change finishes as soon as the gem enters.
 */
using UnityEngine;

public class cGemMachineState_Changing : cGemMachineStateBase
{
	public cGemMachineState_Changing(eGemStates state)
	: base(state)
	{
	}

	public override void OnEnter(cGem gem)
	{
		base.OnEnter(gem);
		gem.m_ChangingRotation				= -360;
		if (GetPuzzleManager().AIActive)
		{
			Finished(gem);
		}
	}

	public override void OnExit(cGem gem)
	{
		base.OnExit(gem);
	}

	public override void OnPostUpdate(cGem gem)
	{
		gem.m_ChangingTimer			+= Time.deltaTime;
		// The timer is clamped to the transition time, so the lerp fraction ends at exactly 1 on
		// the finishing frame.
		if (gem.m_ChangingTimer >= gem.m_ChangingTransitionTime)
		{
			gem.m_ChangingTimer = gem.m_ChangingTransitionTime;
			Finished(gem);
		}

		float rotation				= Mathf.Lerp(gem.m_ChangingRotation, gem.m_ChangingTargetRotation, gem.m_ChangingTimer / gem.m_ChangingTransitionTime);
		gem.transform.rotation		= Quaternion.Euler(new Vector3(0, 0, rotation));
	}

	private void Finished(cGem gem) 
	{ 
		// For the colours None and Any, the gem skips re-initialisation but still goes to Idle.
		if (gem.m_GemColour != cGem.eGemColour.None && gem.m_GemColour != cGem.eGemColour.Any)
		{
			cGemSettings settings	= GetPuzzleManager().GemManager.m_GemSettings[(int)gem.m_GemColour];
			settings.m_GemType		= gem.m_Type;
			gem.ClearIceBlock(true);
			gem.Init(settings);
		}

		gem.SetState(eGemStates.Idle);
	}
}
