/*
 * Waits for the game board to exist and report that its initial spawn has finished, then moves to
 * WaitingForMove.
 */
using UnityEngine;

public class cMoveState_InitialSpawn : cMoveState
{
	public cMoveState_InitialSpawn()
	{ }

	public override bool HasStateFinished()
	{
		cGameBoard gameBoard = ElneRex.Main.Get<cGameBoard>();

		if( gameBoard == null ) {
			return false;
		}

		return gameBoard.HasInitialSpawnFinished();
	}

	public override eMoveState GetNextState()
	{
		return eMoveState.WaitingForMove;
	}
}
