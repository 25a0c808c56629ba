/*
 * Triggers the boss callbacks once per move. Because it finishes on entry, it goes straight to
 * BossThrowsBlockers if blockers are then in flight, or to WaitingForMoveDelay if not.
 */
using UnityEngine;

public class cMoveState_ShouldBossThrowBlockers : cMoveState
{
	private bool m_BlockersThrown;

	public cMoveState_ShouldBossThrowBlockers()
	{ }

	public override void StateEnter()
	{
		// MoveMade clears this flag, so re-entering this state within one move does not fire the
		// callbacks again.
		if( m_BlockersThrown == false ) {
			m_BlockersThrown = true;
			ElneRex.Main.Get<cPuzzleManager>().MoveManager.TriggerBossUpdateCallbacks();
		}
		base.StateEnter();
	}

	public override void MoveMade()
	{
		m_BlockersThrown = false;
		base.MoveMade();
	}

	public override bool HasStateFinished()
	{
		return true;
	}

	public override eMoveState GetNextState()
	{
		if( ElneRex.Main.Get<cPuzzleManager>().GemManager.AreAnyBlockersBeingThrown() == false ) {
			return eMoveState.WaitingForMoveDelay;
		}

		return eMoveState.BossThrowsBlockers;
	}
}
