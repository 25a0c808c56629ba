/// <summary>
/// Waits until no gems are changing, then moves on to GemsFallingAndClearing.
/// </summary>
public class cMoveState_GemsChanging : cMoveState
{
	public cMoveState_GemsChanging()
	{ }

	public override bool HasStateFinished()
	{
		return ElneRex.Main.Get<cPuzzleManager>().GemManager.AreAnyGemsChanging() == false;
	}

	public override eMoveState GetNextState()
	{
		return eMoveState.GemsFallingAndClearing;
	}
}
