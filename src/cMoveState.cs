/*
 * Defines the contract for a move state: each state reports when it has finished and which state
 * follows, and StateFinished passes that next state to the move manager.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class cMoveState
{
	/** Returns the move state*/
	public eMoveState m_Type { get; private set; }
	public abstract bool HasStateFinished();
	public abstract eMoveState GetNextState();
	public void Init( eMoveState type ) { m_Type = type; }

	public virtual void StateEnter()
	{
		ElneRex.Main.Get<cPuzzleManager>().MoveManager.OnStateEntered( m_Type );
		// A state that is already finished when entered moves on at once, instead of waiting for
		// the next StateUpdate.
		if( HasStateFinished() ) {
			StateFinished();
		}
	}
	public virtual void StateExit() { }
	public virtual void StateUpdate()
	{
		if( HasStateFinished() ) {
			StateFinished();
		}
	}
	public virtual void StateFinished()
	{
		eMoveState nextState = GetNextState();
		ElneRex.Main.Get<cPuzzleManager>().MoveManager.SetState( nextState );
	}
	/** Only triggered when a player makes a move*/
	public virtual void MoveMade() { }
}
