/// <summary>
/// Runs only when all gems are idle; otherwise it returns to GemsFallingAndClearing. After a move,
/// the first update with idle gems marks every gem ready to slide and clears m_MoveMade, which
/// keeps the state from finishing before then. It ends once no gems are waiting to spell-slide,
/// going to ShouldBossThrowBlockers.
/// </summary>
public class cMoveState_SpellSlide : cMoveState
{
	private bool m_MoveMade;

	public cMoveState_SpellSlide()
	{ }

	public override void StateEnter()
	{
		if( ElneRex.Main.Get<cGameBoard>().AreAllGemsIdle() == false ) {
			ElneRex.Main.Get<cPuzzleManager>().MoveManager.SetState( eMoveState.GemsFallingAndClearing );
			return;
		}
		base.StateEnter();
	}

	public override void StateUpdate()
	{
		if( ElneRex.Main.Get<cGameBoard>().AreAllGemsIdle() && m_MoveMade ) {
			ElneRex.Main.Get<cPuzzleManager>().GemManager.SetAllGemsReadyToSlide();
			m_MoveMade = false;
		}

		if( HasStateFinished() ) {
			StateFinished();
		}
	}

	public override bool HasStateFinished()
	{
		return ElneRex.Main.Get<cPuzzleManager>().GemManager.AreAnyGemsWaitingToSpellSlide() == false && m_MoveMade == false;
	}

	public override eMoveState GetNextState()
	{
		return eMoveState.ShouldBossThrowBlockers;
	}

	public override void MoveMade()
	{
		m_MoveMade = true;
		base.MoveMade();
	}
}
