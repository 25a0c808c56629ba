using UnityEngine;

public class cGemMachineState_Idle : cGemMachineStateBase
{
	public cGemMachineState_Idle( eGemStates state ) : base( state )
	{}

	public override void OnEnter(cGem gem)
	{
		base.OnEnter(gem);

        // A gem that a line clear will remove keeps its current position instead of snapping to
        // its tile.
        if (gem.Tile != null && !GetPuzzleManager().MatchManager.IsGemGoingToBeClearedByLineClears(gem))
        {
            Vector3 vTilePos = gem.GetTilePosition();
            gem.transform.position = vTilePos;
        }

        gem.m_IdleMatchChecked = false;
		// The timer is reset to 0, so the delayed second match check runs on the first
		// post-update.
		gem.m_IdleMatchCheckTimer = 0.0f;

		gem.m_IdleTime = 0.0f;
		gem.m_TempTile = null;

		gem.m_FallingSpeed = 0f;

		GetPuzzleManager().MatchManager.CheckMatch(gem, true, false);

		if (!GetPuzzleManager().AIActive)
		{
		    // A gem whose inactive animation is already playing moves on to the inactive state at
		    // once.
		    if(gem.IsInAnimPlaying("Gem.Gem Inactive"))
		    {
			    gem.SetState(eGemStates.Inactive);
			    return;
		    }
		}
	}

	public override void OnExit(cGem gem)
	{
		base.OnExit(gem);
	}

	public override void OnPostUpdate(cGem gem)
	{
		base.OnPostUpdate(gem);

		if (gem.Tile == null)
		{
			// Gem shouldn't be in list without a tile.
			return;
		}

		if (gem.m_IdleMatchChecked == false)
		{
			gem.m_IdleMatchCheckTimer -= Time.deltaTime;
			if (gem.m_IdleMatchCheckTimer <= 0.0f)
			{
				gem.m_IdleMatchChecked = true;
				GetPuzzleManager().MatchManager.CheckMatch(gem, true, false);
			}
		}
		else
		{
			// Falling is only tried after the delayed match check, so matches on landing win over
			// gravity.
			if (gem.CanFall())
			{
				// Is gravity trying to move it?
				cTile gravityTile = gem.Tile.GetMoveToTile(false);
				if (gravityTile != null)
				{
					// Something else has this tile, try again later!
					if (gravityTile.GetGem() != null)
					{
						return;
					}

					gem.SetStateFalling(gravityTile, true);
				}
				else
				{
					// There is no tile to move to so see if we need to teleport.
					gem.Tile.TryTeleporting();
				}
			}
		}

		gem.m_IdleTime += Time.deltaTime;
	}
}
