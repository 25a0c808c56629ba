/*
 * Flies a gem from where it is to its temporary tile along a curved path, then settles which gem
 * keeps that tile. OnEnter stores the start, end and countdown, and starts the spawn animation and
 * trail effect. OnPostUpdate moves the gem each frame, and Finished resolves the tile.
 */
using UnityEngine;


public class cGemMachineState_Replacing : cGemMachineStateBase
{
	
	public cGemMachineState_Replacing( eGemStates state ) : base( state ) {}
	
	public override void OnEnter( cGem gem )
	{
		base.OnEnter( gem );

		gem.m_ReplacingStartPosition = gem.transform.position;
		gem.m_ReplacingEndPosition = gem.GetTempTilePosition();
		gem.m_ReplacingTransitionTimer = gem.m_ReplacingTransitionTime;
		
		gem.PlayAnim("Gem.Gem Cauldron Spawn",1.0f);
		
		TriggerSpawnTrailEffect( gem );
	}
	
	
	public override void OnPostUpdate( cGem gem )
	{
		base.OnPostUpdate( gem );
		
		// With the AI active, the flight is skipped and the outcome is applied at once.
		if ( GetPuzzleManager().AIActive )
		{
			Finished( gem );
			return;
		}
		
		gem.m_ReplacingTransitionTimer -= Time.deltaTime;
	
		if ( gem.m_ReplacingTransitionTimer <= 0.0f )
		{
			gem.m_ReplacingTransitionTimer = 0.0f;
		}
	
		Vector3 position = Vector3.zero;
	
		// t runs from 1 down to 0, so the lerp moves from start to end. For example, with a 0.5 s
		// transition and 0.2 s left, t is 0.4, so the gem is 60% of the way there, raised by the
		// curve's value at 0.4. z is pinned at -7.
		float t = gem.m_ReplacingTransitionTimer / gem.m_ReplacingTransitionTime;
	
		position = Vector3.Lerp( gem.m_ReplacingEndPosition, gem.m_ReplacingStartPosition, t );
		float verticalCurveOffset = gem.m_ReplacingVerticalCurve.Evaluate( t );
		position.y += verticalCurveOffset;
		position.z = -7;
		
		gem.transform.position = position;
		
		if( gem.m_ReplacingTransitionTimer <= 0.0f )
		{
			Finished(gem);		
		}
	}

	/// <summary>
	/// Particles are released before the gem takes the tile. If the tile's old gem allows mirror
	/// replacement, the old gem is deactivated and returned to the gem manager, and the new gem
	/// takes the tile and goes Idle.
	/// </summary>
	void Finished( cGem gem )
	{
		cGem oldGem = gem.m_TempTile.GetGem();
		if( oldGem )
		{
			if( !oldGem.CanMirrorReplaceGem() )
			{
				// The old gem stays, so the new gem is deactivated straight away
				ElneRex.EasyUI.Effects.cFxManager fxManager = ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>();
				fxManager.ReleaseAllParticlesOnObject( gem.gameObject );				
				gem.gameObject.SetActive( false );
				gem.Tile = null;
				GetPuzzleManager().GemManager.SetInactiveGem( gem, false );
				return;
			}
			else
			{
				ElneRex.EasyUI.Effects.cFxManager fxManager = ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>();
				fxManager.ReleaseAllParticlesOnObject( oldGem.gameObject );
				oldGem.gameObject.SetActive( false );
				oldGem.Tile = null;
				GetPuzzleManager().GemManager.SetInactiveGem( oldGem, true );
			}
		}
		
		ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().ReleaseAllParticlesOnObject( gem.gameObject );
		
		gem.Tile = gem.m_TempTile;
		gem.SetState( eGemStates.Idle );
	}
	
	
	/// <summary>
	/// Measures the distance to the end point while ignoring any difference in z.
	/// </summary>
	private static float GetDistanceFromEndPos( cGem gem )
	{
		Vector3 currentPos = gem.transform.position;
		currentPos.z = gem.m_ReplacingEndPosition.z;
		return ( gem.m_ReplacingEndPosition - currentPos ).magnitude;
	}

	private static void TriggerSpawnTrailEffect( cGem gem )
	{
		ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect( ElneRex.EasyUI.Effects.eEffects.MagicMirrorSpawnTrail, gem.transform );
	}
}
