/*
 * Moves a gem one tile along a spell slide, following the direction stored on its current tile. At
 * an exit tile, it wraps the gem round to the slide's entrance by spawning a copy there. OnEnter
 * (via SetTargetPosition) sets up the source, target, timers and flags. OnUpdate runs PhysicsStep
 * several times per frame, lerping the gem, and at an exit the copy as well. OnPostUpdate then
 * parks each arrived gem with m_bWaitingForAllGemsToSpellSlide set until the gem manager reports
 * every gem has arrived, and only then sends gems to Idle. At an exit, the original is deactivated
 * and the copy takes its place on the entrance tile.
 */
using UnityEngine;


public class cGemMachineState_MovingOnSpellSlide : cGemMachineStateBase
{

	public cGemMachineState_MovingOnSpellSlide( eGemStates state ) : base( state ) {}
	
	public override void OnEnter( cGem gem )
	{
		base.OnEnter( gem );
		gem.m_FallingSpeed = 0.0f;
	
	
		SetTargetPosition( gem );
		
		
		// Any shown hint is cleared as soon as a gem starts sliding.
		GetPuzzleManager().MatchManager.ClearHint();
	}
	
	
	/// <summary>
	/// Targets the neighbour in the current tile's slide direction, or the entrance tile when the
	/// current tile is an exit. nextTileDelta is a 0.75-unit step off the tile in that direction;
	/// it is used only at an exit, to build the off-board point the gem slides out to.
	/// </summary>
	private void SetTargetPosition( cGem gem )
	{
		gem.m_bSpellSlideReachedTile = false;
		// A gem with no tile counts as arrived at once, and none of the other slide fields are
		// reset for it.
		if ( !gem.Tile )
		{
			gem.m_bSpellSlideReachedTile = true;
			return;
		}
		
		gem.m_bWasTeleported = false;
		
		gem.m_SourceTile = gem.Tile;
		gem.m_TargetTile = null;
		
		
		gem.m_bExitSpellSlide = false;
		
		gem.m_fSpellSlideTimer = 0.0f;

        gem.m_bWaitingForAllGemsToSpellSlide = false;
		
		Vector3 nextTileDelta = new Vector3();
		
		// An unlisted direction leaves the target null and the delta zero, so the check at the end
		// marks the gem as arrived unless the tile is an exit.
		switch ( gem.Tile.m_SpellSlideMoveDirection )
		{
		case cTile.eSpellSlideDirection.UP :
			cTile tileUp = gem.Tile.GetTileUp();
			if ( tileUp )
			{
				gem.m_TargetTile = tileUp;
			}
			nextTileDelta = new Vector3( 0.0f, 0.75f, 0.0f );
			break;
			
		case cTile.eSpellSlideDirection.RIGHT :
			cTile tileRight = gem.Tile.GetTileRight();
			if ( tileRight )
			{
				gem.m_TargetTile = tileRight;
			}
			nextTileDelta = new Vector3( 0.75f, 0.0f, 0.0f );
			break;
			
		case cTile.eSpellSlideDirection.DOWN :
			cTile tileDown = gem.Tile.GetTileDown();
			if ( tileDown )
			{
				gem.m_TargetTile = tileDown;
			}
			nextTileDelta = new Vector3( 0.0f, -0.75f, 0.0f );
			break;
			
		case cTile.eSpellSlideDirection.LEFT :
			cTile tileLeft = gem.Tile.GetTileLeft();
			if ( tileLeft )
			{
				gem.m_TargetTile = tileLeft;
			}
			nextTileDelta = new Vector3( -0.75f, 0.0f, 0.0f );
			break;
			
		default :
			break;
		}
		
		
		// At an exit, the entrance tile found by slide number and direction replaces any neighbour
		// picked above.
		if ( gem.Tile.m_bSpellSlideExit )
		{
			gem.m_bExitSpellSlide = true;
			gem.m_TargetTile = ElneRex.Main.Get<cGameBoard>().GetSpellSlideEntranceTile( gem.Tile.m_SpellSlideNumber, gem.Tile.m_SpellSlideMoveDirection );
			
			gem.m_SpellSlideOutsideBoardPosition = gem.Tile.transform.position + nextTileDelta;
			
			cGem newGem = GetPuzzleManager().GemManager.CreateGemCopyForSpellSlide( gem, gem.m_TargetTile );
		
			// The copy starts 0.75 units before the entrance, against that tile's slide direction.
			// For example, an entrance moving RIGHT puts the copy at x - 0.75, so it slides right
			// onto the tile.
			Vector3 entranceDelta = new Vector3();
			switch ( gem.m_TargetTile.m_SpellSlideMoveDirection )
			{
			case cTile.eSpellSlideDirection.UP :
				entranceDelta = new Vector3( 0.0f, -0.75f, 0.0f );
				break;
				
			case cTile.eSpellSlideDirection.RIGHT :
				entranceDelta = new Vector3( -0.75f, 0.0f, 0.0f );
				break;
				
			case cTile.eSpellSlideDirection.DOWN :
				entranceDelta = new Vector3( 0.0f, 0.75f, 0.0f );
				break;
				
			case cTile.eSpellSlideDirection.LEFT :
				entranceDelta = new Vector3( 0.75f, 0.0f, 0.0f );
				break;
			}
			
			newGem.m_SpellSlideOutsideBoardPosition = gem.m_TargetTile.transform.position + entranceDelta;
			newGem.transform.position = newGem.m_SpellSlideOutsideBoardPosition;
			
			newGem.m_fSpellSlideTimer = 0.0f;
					
			newGem.m_bWasTeleported = true;
			
			newGem.m_bWaitingForAllGemsToSpellSlide = false;

			// The lava imp's stun state and stunned turn count are passed on to the copy's imp.
			if ( gem.IsALavaImp() )
			{
				int lavaImpTurns = gem.m_LavaImpReference.GetTurnsStunned();
				bool stunned = gem.m_LavaImpReference.IsImpStunned();
				newGem.m_LavaImpReference.Teleported( stunned, lavaImpTurns );
			}		
			
			gem.m_SpellSlideGemCopy = newGem;
			
			// An orb copy starts hidden; PhysicsStep shows it once the copy's timer passes 0.75.
			if ( gem.IsAnOrb() )
			{
				gem.m_SpellSlideGemCopy.SetVisible( false );
			}			
		}
	
		// With no source, or no target on a non-exit tile, there is nothing to animate, so the gem
		// is flagged as arrived straight away.
		if ( !gem.m_SourceTile || ( !gem.m_TargetTile && !gem.m_bExitSpellSlide ) )
		{
			gem.m_bSpellSlideReachedTile = true;
		}
	}
	
	
	public override void OnExit( cGem gem )
	{
		base.OnExit( gem );
		gem.m_FallingSpeed = 0.0f;
		gem.m_ReachedFallingTarget = false;
	}

	
	/// <summary>
	/// While waiting for the other gems, nothing moves. Otherwise PhysicsStep runs
	/// m_PhysicsStepsPerFrame times, and each step adds 2 × deltaTime to the timer. One step per
	/// frame finishes in about 0.5 s; two steps finish in about 0.25 s.
	/// </summary>
	public override void OnUpdate( cGem gem )
	{
		if ( gem.m_bWaitingForAllGemsToSpellSlide )
		{
			return;
		}
		if ( !gem.m_SourceTile || ( !gem.m_TargetTile && !gem.m_bExitSpellSlide ) )
		{
			gem.m_bSpellSlideReachedTile = true;
			return;
		}
	
	
		for ( int moveSteps = 0; moveSteps < gem.m_PhysicsStepsPerFrame; ++moveSteps )
		{
			PhysicsStep( gem );
		}	
	}
	

	/// <summary>
	/// All positions use z -3. At an exit, the copy runs its own timer in step with the gem, moving
	/// from its off-board point onto the entrance tile.
	/// </summary>
	static void PhysicsStep( cGem gem )
	{
		Vector3 positionIn = gem.m_SourceTile.transform.position + new Vector3(0.0f, 0.0f, -3.0f);
		Vector3 positionOut = new Vector3();
		if ( !gem.m_bExitSpellSlide )
		{
			positionOut = gem.m_TargetTile.transform.position + new Vector3(0.0f, 0.0f, -3.0f);
		}
		else
		{
			positionOut = gem.m_SpellSlideOutsideBoardPosition  + new Vector3(0.0f, 0.0f, -3.0f);
			
			cGem newGem = gem.m_SpellSlideGemCopy;
			
			Vector3 newPositionIn = newGem.m_SpellSlideOutsideBoardPosition + new Vector3(0.0f, 0.0f, -3.0f);
			Vector3 newPositionOut = gem.m_TargetTile.transform.position + new Vector3(0.0f, 0.0f, -3.0f);
			
			newGem.m_fSpellSlideTimer = Mathf.Min( newGem.m_fSpellSlideTimer + ( Time.deltaTime * 2.0f ), 1.0f );
			
			newGem.transform.position = Vector3.Lerp( newPositionIn, newPositionOut, newGem.m_fSpellSlideTimer );
		}
	
	
		// The clamp makes the exact comparison with 1.0 below reachable. For example, a timer of
		// 0.9 with deltaTime 0.1 becomes 1.1, which is clamped to 1.0.
		gem.m_fSpellSlideTimer = Mathf.Min( gem.m_fSpellSlideTimer + ( Time.deltaTime * 2.0f ), 1.0f );
		gem.transform.position = Vector3.Lerp( positionIn, positionOut, gem.m_fSpellSlideTimer );
	
		if ( gem.m_fSpellSlideTimer == 1.0f  )
		{
			// Only a non-exit gem takes over its target tile; at an exit, the copy is put on the
			// entrance tile instead.
			if ( !gem.m_bExitSpellSlide )
			{
				gem.m_TargetTile.SetGem( gem );
				gem.Tile = gem.m_TargetTile;
				gem.transform.position = gem.Tile.transform.position + new Vector3(0.0f, 0.0f, -3.0f);
			}
			
			gem.m_bSpellSlideReachedTile = true;
		}
		
		
		if ( gem.m_bSpellSlideReachedTile )
		{
			gem.m_bSpellSlideReachedTile = true;
	
			if ( gem.m_bExitSpellSlide )
			{
				gem.m_SpellSlideGemCopy.transform.position = gem.m_TargetTile.transform.position + new Vector3(0.0f, 0.0f, -3.0f);
				gem.m_SpellSlideGemCopy.m_bSpellSlideReachedTile = true;
			
				gem.m_SpellSlideGemCopy.Tile = gem.m_TargetTile;
				
				gem.m_SpellSlideGemCopy.SetMaskOnSpecialPiece( false );
				
				gem.m_TargetTile.SetGem( gem.m_SpellSlideGemCopy );
			}
		}
		else
		{
			// While leaving through an exit, an orb hides once its timer passes 0.5, and before
			// that drops its effects after 0.4. The copy appears after 0.75 of its own timer, and
			// once visible its orb effects are switched on.
			if ( gem.m_bExitSpellSlide )
			{
				if ( gem.IsAnOrb() )
				{
					if ( gem.m_fSpellSlideTimer > 0.5f && gem.IsVisible() )
					{
						gem.SetVisible( false );
					}
					else if ( gem.m_fSpellSlideTimer > 0.4f && gem.m_bOrbEffects )
					{
						gem.ToggleOrbEffects( false );
					}
				}
			
				if ( !gem.m_SpellSlideGemCopy.IsVisible() )
				{
					if ( gem.m_SpellSlideGemCopy.m_fSpellSlideTimer > 0.75f )
					{
						gem.m_SpellSlideGemCopy.m_bWasTeleported = false;
						gem.m_SpellSlideGemCopy.SetVisible( true );
					}
				}
				else if ( !gem.m_SpellSlideGemCopy.m_bOrbEffects )
				{
					gem.m_SpellSlideGemCopy.ToggleOrbEffects( true );
				}
			}
		}
	}
	
	
	/// <summary>
	/// Runs in two passes. In the first, an arrived gem (or its copy) is snapped into place, shown,
	/// and set to wait. In a later pass, once every gem has reached its target, the gem goes Idle;
	/// at an exit, the copy goes Idle, the link is dropped, and the original is deactivated.
	/// </summary>
	public override void OnPostUpdate( cGem gem )
	{
		base.OnPostUpdate( gem );
		
		
		if ( gem.m_bWaitingForAllGemsToSpellSlide && GetPuzzleManager().GemManager.HaveAllGemsReachedSpellSlideTarget() )
		{
			// The Idle check stops a gem that has already finished from being completed again.
			if ( !gem.IsInState( eGemStates.Idle ) )
			{
				if ( gem.m_bExitSpellSlide )
				{
					gem.m_SpellSlideGemCopy.SetSpellSlideCompleted();
					gem.m_SpellSlideGemCopy.SetState( eGemStates.Idle );
					gem.m_SpellSlideGemCopy = null;
					gem.SetActivated( false );
					gem.SetState( eGemStates.Idle );
				}
				else
				{
					gem.SetState( eGemStates.Idle );
				}
				
				gem.SetSpellSlideCompleted();	
			}
		}
		else if ( gem.m_bSpellSlideReachedTile )
		{
			if ( gem.m_bExitSpellSlide )
			{
				if ( !gem.m_SpellSlideGemCopy.IsVisible() )
				{
					gem.m_SpellSlideGemCopy.SetVisible( true );
				}
				
				gem.m_SpellSlideGemCopy.SetMaskOnSpecialPiece( false );
				
				if ( gem.m_SpellSlideGemCopy.IsAnOrb() )
				{
					if ( !gem.m_SpellSlideGemCopy.m_bOrbEffects )
					{
						gem.m_SpellSlideGemCopy.ToggleOrbEffects( true );
					}
				}
				// The copy is marked as both arrived and waiting, so the all-gems check can see
				// it.
				gem.m_SpellSlideGemCopy.m_ReachedFallingTarget = true;
	
				gem.m_SpellSlideGemCopy.m_bWaitingForAllGemsToSpellSlide = true;
				
				// The reached flags act as one-shot signals; clearing them makes this branch run
				// once per arrival.
				gem.m_SpellSlideGemCopy.m_bSpellSlideReachedTile = false;
			}
			else
			{
				gem.transform.position = gem.m_TargetTile.transform.position + new Vector3(0.0f, 0.0f, -3.0f);

				if ( !gem.IsVisible() )
				{
					gem.SetVisible( true );
				}
			}
			
			gem.m_bWaitingForAllGemsToSpellSlide = true;
			
			gem.m_bSpellSlideReachedTile = false;
		}
	}
}
