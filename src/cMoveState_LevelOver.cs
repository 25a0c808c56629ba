/// <summary>
/// Never reports itself finished, so StateUpdate never advances it to InitialSpawn.
/// </summary>
public class cMoveState_LevelOver : cMoveState
{
	public cMoveState_LevelOver()
	{ }

	public override bool HasStateFinished()
	{
		return false;
	}

	public override eMoveState GetNextState()
	{
		return eMoveState.InitialSpawn;
	}
}
