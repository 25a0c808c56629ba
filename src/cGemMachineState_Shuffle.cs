/*
 * Animates a gem through a board shuffle. It spirals in toward its tile's shuffle point, waits out
 * a random stagger, then travels straight from that point to its tile position and starts falling
 * there. TransitionIn and TransitionOut reset the timers and rotation for each phase. OnPostUpdate
 * first uses up the wait time, then runs the phase flagged by m_ShuffleEntering.
 */
using UnityEngine;

public class cGemMachineState_Shuffle : cGemMachineStateBase
{
	
	public cGemMachineState_Shuffle( eGemStates state ) : base( state ) {}
	
	
	public override void OnEnter( cGem gem )
	{
		base.OnEnter( gem );
		
		gem.m_ShuffleMidPosition = gem.Tile.GetShufflePoint();
		gem.m_ShuffleEndPosition = gem.GetTilePosition();
		gem.m_ShuffleRotation = gem.transform.localRotation;
		
		TransitionIn( gem );
	}
	
	private static void TransitionIn( cGem gem )
	{
		gem.m_ShuffleEntering = true;
		
		gem.m_ShuffleTransitionTime = gem.m_ShuffleInTime;
		// The stagger is a random share of the maximum and the wait is the remainder, so the two
		// always add up to m_ShuffleMaxStaggerTime. For example, a maximum of 0.6 and a stagger of
		// 0.2 gives a wait of 0.4.
		gem.m_ShuffleStaggerTime = Random.Range( 0.0f, gem.m_ShuffleMaxStaggerTime );
		gem.m_ShuffleWaitTime = gem.m_ShuffleMaxStaggerTime - gem.m_ShuffleStaggerTime;
		
		gem.m_ShuffleRotation.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		gem.transform.rotation = gem.m_ShuffleRotation;
	}
	
	private static void TransitionOut( cGem gem )
	{
		gem.m_ShuffleEntering = false;
		
		gem.m_ShuffleTransitionTime = gem.m_ShuffleOutTime;
		gem.m_ShuffleStaggerTime = Random.Range( 0.0f, gem.m_ShuffleMaxStaggerTime );
		gem.m_ShuffleWaitTime = gem.m_ShuffleMaxStaggerTime - gem.m_ShuffleStaggerTime;
		
		gem.m_ShuffleRotation.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		gem.transform.rotation = gem.m_ShuffleRotation;
	}
	
	
	public override void OnPostUpdate( cGem gem )
	{
		base.OnPostUpdate( gem );
		
		// With the AI active, the animation is skipped and the gem falls at once.
		if ( GetPuzzleManager().AIActive )
		{
			Finished( gem );
			return;
		}
		
		if ( gem.m_ShuffleWaitTime > 0.0f )
		{
			gem.m_ShuffleWaitTime -= Time.deltaTime;
			return;
		}
		
		if ( gem.m_ShuffleEntering )
		{
			UpdateTransitionIn( gem );
		}
		else
		{
			UpdateTransitionOut( gem );
		}
	}
	
	private void UpdateTransitionIn( cGem gem )
	{
		gem.m_ShuffleTransitionTime -= Time.deltaTime;
		
		Vector3 position = gem.transform.position - gem.m_ShuffleMidPosition;
		float distanceFromCentre = position.magnitude;
		// The radius shrinks by (1 - r / max + inSpeed) units per second, and the clockwise turn
		// grows as r falls. For example, with max 4, r 2 and speed 1, the radius shrinks 1.5 units
		// per second.
		distanceFromCentre -= ( ( 1.0f - distanceFromCentre / gem.m_ShuffleMaxDistanceFromCentre ) + gem.m_ShuffleInSpeed ) * Time.deltaTime;
		
		position.Normalize();
		
		float angle = ( 1.0f - distanceFromCentre / gem.m_ShuffleMaxDistanceFromCentre ) * Time.deltaTime * 360.0f * -1.0f;
		
		position = Quaternion.Euler( 0.0f, 0.0f, angle ) * position;
		position *= distanceFromCentre;

		gem.transform.position = gem.m_ShuffleMidPosition + position;
		
		gem.transform.RotateAround( gem.m_ShuffleMidPosition, Vector3.forward, angle );
		
		// After the in time runs out, the gem keeps circling while its stagger counts down. It
		// leaves only when the gem manager accepts the fresh random value passed in each frame.
		if ( gem.m_ShuffleTransitionTime <= 0.0f )
		{
			gem.m_ShuffleStaggerTime -= Time.deltaTime;
			if ( gem.m_ShuffleStaggerTime <= 0.0f && GetPuzzleManager().GemManager.CanSpitOutShuffleGem( Random.Range( 0.0f, gem.m_ShuffleMaxStaggerTime ) ) )
			{
				TransitionOut( gem );
			}
		}
	}
	
	private static void UpdateTransitionOut( cGem gem )
	{
		gem.m_ShuffleTransitionTime -= Time.deltaTime;
		gem.m_ShuffleTransitionTime = Mathf.Max( gem.m_ShuffleTransitionTime, 0.0f );
		
		float t = 1.0f;
		
		// t goes from 0 to 1 as the out time elapses; an out time of zero jumps straight to the
		// end position.
		if ( gem.m_ShuffleOutTime > 0.0f )
		{
			t = ( gem.m_ShuffleOutTime - gem.m_ShuffleTransitionTime ) / gem.m_ShuffleOutTime;
		}
		float x = gem.m_ShuffleMidPosition.x + ( ( gem.m_ShuffleEndPosition.x - gem.m_ShuffleMidPosition.x ) * t );
		float y = gem.m_ShuffleMidPosition.y + ( ( gem.m_ShuffleEndPosition.y - gem.m_ShuffleMidPosition.y ) * t );
		
		gem.transform.position = new Vector3( x, y, gem.m_ShuffleMidPosition.z );
		
		if ( gem.m_ShuffleTransitionTime <= 0.0f )
		{
			Finished( gem );
		}
	}
	
	private static void Finished( cGem gem )
	{
		gem.SetStateFalling( gem.Tile, true );
	}
}
