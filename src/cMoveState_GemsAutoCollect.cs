/// <summary>
/// Notes on entry whether any gems were auto-collecting, then waits until none are. It goes to
/// GemsFallingAndClearing if gems were collecting, or GemsChanging if not; its entry skips the base
/// StateEnter.
/// </summary>
public class cMoveState_GemsAutoCollect : cMoveState
{
	private bool m_WasAutoCollecting;

	public cMoveState_GemsAutoCollect()
	{ }

	public override void StateEnter()
	{
		m_WasAutoCollecting = ElneRex.Main.Get<cPuzzleManager>().GemManager.AreAnyGemsAutoCollecting();
	}

	public override bool HasStateFinished()
	{
		if( ElneRex.Main.Get<cPuzzleManager>().GemManager.AreAnyGemsAutoCollecting() ) {
			return false;
		}

		return true;
	}

	public override eMoveState GetNextState()
	{
		if( m_WasAutoCollecting ) {
			return eMoveState.GemsFallingAndClearing;
		}

		return eMoveState.GemsChanging;
	}
}
