/// <summary>
/// Waits until no blockers are being thrown, then hands over to WaitingForMoveDelay.
/// </summary>
public class cMoveState_BossThrowsBlockers : cMoveState
{
	public cMoveState_BossThrowsBlockers()
	{ }

	public override bool HasStateFinished()
	{
		return ElneRex.Main.Get<cPuzzleManager>().GemManager.AreAnyBlockersBeingThrown() == false;
	}

	public override eMoveState GetNextState()
	{
		return eMoveState.WaitingForMoveDelay;
	}
}
