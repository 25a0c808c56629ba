/// <summary>
/// Thirteen move states, WaitingForMove at 0 through LevelOver at 12.
/// </summary>
public enum eMoveState
{
	WaitingForMove = 0,
	WaitingForMoveDelay,
	MoveBeingPerformed,
	GemsFallingAndClearing,
	GemsAutoCollect,
	GemsChanging,
	ImpsMoving,
	LavaImpMoving,
	SpellSliding,
	ShouldBossThrowBlockers,
	BossThrowsBlockers,
	InitialSpawn,
	LevelOver,
}
