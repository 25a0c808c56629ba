/// <summary>
/// Runs only when all gems are idle; otherwise it hands straight back to GemsFallingAndClearing. It
/// then waits until the lava imp is neither waiting nor moving. m_LavaImpMoved, cleared by MoveMade
/// and set in StateExit, picks SpellSliding when set, otherwise GemsFallingAndClearing.
/// </summary>
public class cMoveState_LavaImpMoving : cMoveState
{
	private bool m_LavaImpMoved;

	public cMoveState_LavaImpMoving()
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
		m_LavaImpMoved = true;
	}

	public override bool HasStateFinished()
	{
		return ElneRex.Main.Get<cPuzzleManager>().GemManager.IsLavaImpWaitingOrMoving() == false;
	}

	public override eMoveState GetNextState()
	{
		if( m_LavaImpMoved ) {
			return eMoveState.SpellSliding;
		}
		return eMoveState.GemsFallingAndClearing;
	}

	public override void MoveMade()
	{
		m_LavaImpMoved = false;
		base.MoveMade();
	}
}
