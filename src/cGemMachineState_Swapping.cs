/*
 * Plays a gem's swap into its temporary tile. OnEnter judges the move valid or not (forced valid
 * when all moves are allowed), records the start and end positions, plays a good or bad
 * directional animation, and fires a feedback effect for the main swap gem. OnPostUpdate holds the
 * gem at its tile position. It ends the state at a scaled time limit or once the idle animation is
 * back, sending the gem to Matched if it is in a match and to Idle otherwise.
 */
using UnityEngine;

public class cGemMachineState_Swapping : cGemMachineStateBase
{
	
	public cGemMachineState_Swapping( eGemStates state ) : base( state ) {}
	
	
	public override void OnEnter( cGem gem )
	{
		base.OnEnter( gem );
		
		gem.m_SwappingGoodMove = gem.IsMoveValid();
		
		if ( GetPuzzleManager().GemManager.AllowAllMoves() )
		{
			gem.m_SwappingGoodMove = true;
		}
		
		gem.m_SwappingStartPos = gem.transform.position;
		gem.m_SwappingStartPos.z -= 2.0f;
		gem.m_SwappingEndPos = gem.GetTempTilePosition();
		
		
		// With the AI active there is no animation: the time is pushed past the limit and the
		// state finishes at once.
		if ( GetPuzzleManager().AIActive )
		{
			gem.m_SwappingStartPos = gem.m_SwappingEndPos;
			gem.m_SwappingStartPos.z -= 2.0f;
			gem.m_SwappingTimeInState = gem.m_MaxTimeInSwapState + float.Epsilon;
			Finished(gem);
		}
		else
		{
			// A gem already playing the inactive or matched animation gets no swap animation, no
			// effect and no timer reset.
			if ( gem.IsInAnimPlaying("Gem.Gem Inactive") || gem.IsInAnimPlaying("Gem.Gem Matched") )
			{
				return;
			}
			
			PlaySwapAnimation( gem );
			
			if ( gem.m_MainSwapGem )
			{
				if ( !gem.m_SwappingGoodMove )
				{
					ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect( ElneRex.EasyUI.Effects.eEffects.BadMatch, gem.transform );
				}
				else
				{
					ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect( ElneRex.EasyUI.Effects.eEffects.PieceMoved, gem.transform );
				}
			}
			
			gem.m_SwappingTimeInState = 0.0f;
			
			gem.transform.position = gem.GetTilePosition();
		}
	}
	
	public override void OnPostUpdate( cGem gem )
	{
		base.OnPostUpdate( gem );
		
		float zPos = gem.m_SwappingStartPos.z;
		// The main swap gem sits 2 units lower in z than its partner.
		if ( gem.m_MainSwapGem ) zPos -= 2.0f;
		gem.transform.position = new Vector3( gem.GetTilePosition().x, gem.GetTilePosition().y, zPos );

		if ( gem.m_SwappingTimeInState >= gem.m_MaxTimeInSwapState )
		{
			Finished( gem );
		}
		else
		{
			// The 0.1 wait gives the swap animation time to start before the idle check can end
			// the state.
			if ( gem.m_SwappingTimeInState > 0.1f && gem.IsInAnimPlaying("Gem.Gem Idle") )
			{
				Finished( gem );
			}
		}
		
		// Time in the state advances at m_SwapSpeed times real time, the same factor used for the
		// animation speed.
		gem.m_SwappingTimeInState += ( Time.deltaTime * gem.m_SwapSpeed );
	}
	
	void Finished( cGem gem )
	{
		if( GetPuzzleManager().MatchManager.IsGemInAnyMatch( gem ) )
		{
			gem.SetStateMatched( 1, null );
		}
		else
		{
			gem.SetState( eGemStates.Idle );
		}
	}
	
	/// <summary>
	/// The larger axis of start minus end picks the animation, and ties go vertical. For example, a
	/// start of (2,0) and an end of (1,0) gives deltaX 1, which plays the Left animation.
	/// </summary>
	static void PlaySwapAnimation( cGem gem )
	{
		float deltaX = gem.m_SwappingStartPos.x - gem.m_SwappingEndPos.x;
		float deltaY = gem.m_SwappingStartPos.y - gem.m_SwappingEndPos.y;
		
		if ( Mathf.Abs( deltaX ) > Mathf.Abs( deltaY ) )
		{
			if ( deltaX > 0.0f )
			{
				if ( gem.m_SwappingGoodMove )
				{
					gem.PlayAnim( "Gem.Gem Move Good Left", gem.m_SwapSpeed );
				}
				else
				{
					gem.PlayAnim( "Gem.Gem Move Bad Left", gem.m_SwapSpeed );
				}
			}
			else
			{
				if ( gem.m_SwappingGoodMove )
				{
					gem.PlayAnim( "Gem.Gem Move Good Right", gem.m_SwapSpeed );
				}
				else
				{
					gem.PlayAnim( "Gem.Gem Move Bad Right", gem.m_SwapSpeed );
				}
			}
		}
		else
		{
			if ( deltaY > 0.0f )
			{
				if ( gem.m_SwappingGoodMove )
				{
					gem.PlayAnim( "Gem.Gem Move Good Down", gem.m_SwapSpeed );
				}
				else
				{
					gem.PlayAnim( "Gem.Gem Move Bad Down", gem.m_SwapSpeed );
				}
			}
			else
			{
				if ( gem.m_SwappingGoodMove )
				{
					gem.PlayAnim( "Gem.Gem Move Good Up", gem.m_SwapSpeed );
				}
				else
				{
					gem.PlayAnim( "Gem.Gem Move Bad Up", gem.m_SwapSpeed );
				}
			}
		}
	}
}
