/*
 * Handles a gem the player is holding. On entry it becomes the selected gem, records the pointer
 * position and plays the pressed animation. On exit it records the pointer position again and goes
 * back to the idle animation.
 */
using UnityEngine;


public class cGemMachineState_Pressed : cGemMachineStateBase
{

	public cGemMachineState_Pressed( eGemStates state ) : base( state ) {}
	
	public override void OnEnter( cGem gem )
	{
		base.OnEnter( gem );
	
		GetPuzzleManager().GemManager.SelectedGem = gem;
		gem.m_TouchPosition = Input.mousePosition;	
	
		
		gem.PlayAnim( "Gem.Gem Pressed", 1.0f );
	}
	
	
	public override void OnExit( cGem gem )
	{
		base.OnExit( gem );
		
		gem.m_TouchPosition = Input.mousePosition;		
		
		gem.PlayAnim( "Gem.Gem Idle", 1.0f );
	}
	
	
	/// <summary>
	/// A held gem can still fall. It drops in place during the falling-and-clearing move state, or
	/// moves to its move-to tile when that tile is empty.
	/// </summary>
	public override void OnPostUpdate( cGem gem )
	{
		base.OnPostUpdate( gem );

		
		if ( !gem.Tile )
		{
			return;
		}

		if ( GetPuzzleManager().MoveManager.IsInState( eMoveState.GemsFallingAndClearing ) )
		{
			gem.SetStateFalling( gem.Tile, true );
			return;
		}
	
		if ( gem.CanFall() )
		{
			cTile moveToTile = gem.Tile.GetMoveToTile(false);
			if ( moveToTile  )
			{
				if ( moveToTile.GetGem() )
				{
					return;
				}
				
				gem.SetStateFalling( moveToTile, true );
			}
		}
	}
}
