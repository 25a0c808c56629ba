/// <summary>
/// Waits while a gem swap is active, then goes to GemsFallingAndClearing to settle the board.
/// </summary>
public class cMoveState_MoveBeingPerformed : cMoveState
{
	public cMoveState_MoveBeingPerformed()
	{ }

	public override bool HasStateFinished()
	{
		return ElneRex.Main.Get<cPuzzleManager>().GemManager.IsSwapActive() == false;
	}

	public override eMoveState GetNextState()
	{
		return eMoveState.GemsFallingAndClearing;
	}
}
