/*
 * Holds until m_IdleDelay counts down to zero or below, then moves to WaitingForMove.
 */
using UnityEngine;

public class cMoveState_WaitingForMoveDelay : cMoveState
{
	private float m_IdleDelay;

	public cMoveState_WaitingForMoveDelay()
	{ }

	public override void StateEnter()
	{
		// With the delay reset to 0, the base StateEnter already sees the state as finished and
		// moves straight on.
		m_IdleDelay = 0;
		if( ElneRex.Main.Get<cPuzzleManager>().AIActive == true ) {
			m_IdleDelay = 0;
		}
		base.StateEnter();
	}

	public override void StateUpdate()
	{
		base.StateUpdate();

		m_IdleDelay -= UnityEngine.Time.deltaTime;
	}

	public override bool HasStateFinished()
	{
		if( m_IdleDelay > 0 ) {
			return false;
		}

		return true;
	}

	public override eMoveState GetNextState()
	{
		return eMoveState.WaitingForMove;
	}
}
