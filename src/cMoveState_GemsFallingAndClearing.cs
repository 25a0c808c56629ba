/// <summary>
/// Settles the board after a move. It stays until the minimum move time has run out and the board
/// is quiet: all gems idle, and no matches, active clears, auto-collecting gems, waiting collector
/// or filler tiles, tiles ready to teleport, spawnable tiles or active boosts. MoveMade rearms
/// m_MinMoveTime from m_MinMoveDelay (zero while the AI plays) and clears m_Finished. StateEnter
/// sets m_Finished only when the board is already quiet on entry. In that case the next state is
/// ImpsMoving; otherwise it is GemsAutoCollect.
/// </summary>
public class cMoveState_GemsFallingAndClearing : cMoveState
{
	private float m_MinMoveTime;
	private bool m_Finished;

	public cMoveState_GemsFallingAndClearing()
	{ }

	public override void StateEnter()
	{
		if( HasStateFinished() == true ) {
			m_Finished = true;
		}
		else {
			m_Finished = false;
		}

		base.StateEnter();
	}

	public override void StateUpdate()
	{
		m_MinMoveTime -= UnityEngine.Time.deltaTime;
		base.StateUpdate();
	}

	public override void MoveMade()
	{
		m_Finished = false;
		m_MinMoveTime = ElneRex.Main.Get<cPuzzleManager>().MoveManager.m_MinMoveDelay;
		if( ElneRex.Main.Get<cPuzzleManager>().AIActive == true ) {
			m_MinMoveTime = 0;
		}

		base.MoveMade();
	}

	public override bool HasStateFinished()
	{
		if( m_MinMoveTime > 0 ) {
			return false;
		}

		cGameBoard board = ElneRex.Main.Get<cGameBoard>();
		if( board.AreAllGemsIdle() == false ) {
			return false;
		}

		cPuzzleManager puzzleManager = ElneRex.Main.Get<cPuzzleManager>();

		if( puzzleManager.MatchManager.GetNumberOfMatches() > 0 ) {
			return false;
		}

		if( puzzleManager.MatchManager.AreAnyClearsActive() ) {
			return false;
		}

		if( puzzleManager.GemManager.AreAnyGemsAutoCollecting() ) {
			return false;
		}

		if( board.AreAnyCollectorTilesWaiting() ) {
			return false;
		}

		if( board.AreAnyFillerTilesWaiting() ) {
			return false;
		}

		if( puzzleManager.GemManager.AreAnyTilesReadyToTeleport() ) {
			return false;
		}

		if( board.CanAnyTilesSpawn() ) {
			return false;
		}

		if( ElneRex.Main.Get<cBoosterManager>().AreAnyBoostsActive() ) {
			return false;
		}

		return true;
	}

	public override eMoveState GetNextState()
	{
		if( m_Finished ) {
			return eMoveState.ImpsMoving;
		}
		else {
			return eMoveState.GemsAutoCollect;
		}
	}
}
