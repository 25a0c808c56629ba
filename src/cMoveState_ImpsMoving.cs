/// <summary>
/// Runs only when all gems are idle; otherwise it hands straight back to GemsFallingAndClearing. It
/// then waits until no imps are waiting to move. m_ImpsMoved, cleared by MoveMade and set in
/// StateExit, picks the next state: LavaImpMoving when set, otherwise GemsFallingAndClearing.
/// </summary>
public class cMoveState_ImpsMoving : cMoveState
{
	private bool m_ImpsMoved;

	public cMoveState_ImpsMoving()
	{ }

	public override void StateEnter()
	{
		if( ElneRex.Main.Get<cGameBoard>().AreAllGemsIdle() == false ) {
			ElneRex.Main.Get<cPuzzleManager>().MoveManager.SetState( eMoveState.GemsFallingAndClearing );
			return;
		}
		base.StateEnter();
	}

	public override void StateExit()
	{
		m_ImpsMoved = true;
	}

	public override bool HasStateFinished()
	{
		return ElneRex.Main.Get<cPuzzleManager>().GemManager.AreAnyImpsWaitingToMove() == false;
	}

	public override eMoveState GetNextState()
	{
		if( m_ImpsMoved ) {
			return eMoveState.LavaImpMoving;
		}
		return eMoveState.GemsFallingAndClearing;
	}

	public override void MoveMade()
	{
		m_ImpsMoved = false;
		base.MoveMade();
	}
}
