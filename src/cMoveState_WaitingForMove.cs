/// <summary>
/// Never finishes on its own. On entry it runs the base, invokes the move manager's
/// m_WaitingForInputEvents with WaitingForMove as an int, and clears the gem manager's selected
/// gem. It then calls the board's OnMoveFinished.
/// </summary>
public class cMoveState_WaitingForMove : cMoveState
{
	public cMoveState_WaitingForMove()
	{ }

	public override void StateEnter()
	{
		base.StateEnter();

		cPuzzleManager puzzleManager = ElneRex.Main.Get<cPuzzleManager>();
		if( puzzleManager != null ) {
			cMoveManager moveManager = puzzleManager.MoveManager;
			if( moveManager != null && moveManager.m_WaitingForInputEvents != null ) {
				moveManager.m_WaitingForInputEvents.Invoke( (int)eMoveState.WaitingForMove );
			}

			if( puzzleManager.GemManager != null ) {
				puzzleManager.GemManager.SelectedGem = null;
			}
		}

		ElneRex.Main.Get<cGameBoard>().OnMoveFinished();
	}

	public override bool HasStateFinished()
	{
		return false;
	}

	public override eMoveState GetNextState()
	{
		return eMoveState.GemsFallingAndClearing;
	}
}
