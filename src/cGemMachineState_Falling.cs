/*
 * Moves a gem under gravity toward the tile it has been assigned. It handles diagonal slides,
 * stacking behind falling gems, teleporter entry and exit, and reappearing below a spawner.
 * OnEnter decides whether the gem may fall and sets its target. Each OnUpdate runs several physics
 * steps, and each step accelerates the gem and clamps it at the target. OnPostUpdate then either
 * chains on to the next tile, waits behind a falling gem below, or lands the gem and sends it to
 * Idle. Under AI, positions snap straight to the target with no motion.
 */
using UnityEngine;

public class cGemMachineState_Falling : cGemMachineStateBase
{
	public cGemMachineState_Falling( eGemStates state ) : base( state )
	{}
	
	public override void OnEnter(cGem gem)
	{
		base.OnEnter(gem);
		
		// A gem that will be removed by a pending line clear is not allowed to start falling.
		if (!gem.CanFall() || GetPuzzleManager().MatchManager.IsGemGoingToBeClearedByLineClears(gem))
		{
			gem.SetState(eGemStates.Idle);
		}
		else
		{
			gem.m_FallingSpeed = 0.0f;
			SetTargetPosition(gem);

		    GetPuzzleManager().MatchManager.ClearHint();
		}
	}

    void SetTargetPosition(cGem gem)
    {
        // Cleared so that OnPostUpdate does not treat the gem as landed before PhysicsStep reaches
        // the new target.
        gem.m_ReachedFallingTarget = false;
        if (gem.IsTeleporting() && gem.Tile.m_Teleport == cTeleporterTile.eTeleporter.ENTRANCE)
        {
            // At a teleporter entrance the gem aims one unit below its tile, so it passes through
            // the entrance instead of stopping on it.
            gem.m_FallingTargetPosition = gem.GetTilePosition() + new Vector3(0, -1, 0);

        }
        else
        {
            gem.m_FallingTargetPosition = gem.GetTilePosition();
        }
        // Lifts the target 0.5 toward the camera. PhysicsStep later overwrites the gem's z with
        // the tile's z, so this offset only applies where the target position is copied directly.
        gem.m_FallingTargetPosition.z -= 0.5f;

        cTile down = gem.Tile.GetTileDown();
        if (down)
        {
            cGem g = down.GetGem();
            if (g && g.m_State == eGemStates.Falling)
            {
                float falling = g.m_FallingSpeed;
                // Matching the faster speed of the gem below keeps a falling column moving
                // together. Raising the gem to one scaled height above that gem stops the two from
                // overlapping at the start.
                gem.m_FallingSpeed = Mathf.Max(gem.m_FallingSpeed, falling);

                float aboveTarget = g.transform.position.y;
                if (gem.transform.position.y - aboveTarget < gem.transform.lossyScale.y)
                {
                    gem.transform.position = new Vector3(gem.transform.position.x, aboveTarget + gem.transform.lossyScale.y, gem.transform.position.z);
                }
            }
        }

        if (GetPuzzleManager().AIActive && GetGameBoard().HasInitialSpawnFinished())
        {
            gem.transform.position = gem.m_FallingTargetPosition;
        }
    }

	public override void OnExit(cGem gem)
	{
		base.OnExit(gem);
		gem.m_FallingSpeed = 0.0f;
	}

	public override void OnUpdate(cGem gem)
	{
		// Falling pauses for the whole board while any gem is still swapping.
		if (GetPuzzleManager().GemMachine.AreAnyGemsInState(eGemStates.Swapping))
		{
			return;
		}
		base.OnUpdate(gem);

		if (GetPuzzleManager().AIActive)
		{
			gem.transform.position = gem.m_FallingTargetPosition;

			gem.m_ReachedFallingTarget = true;
		}
		else
		{
			// Each step uses the full Time.deltaTime, so N steps per frame move the gem roughly N
			// times as far as a single step.
			for (int i = 0; i < gem.m_PhysicsStepsPerFrame; i++)
			{
				PhysicsStep(gem);
			}
		}
	}

	/// <summary>
	/// One integration step: speed += gravity·dt, clamped to the maximum fall speed. If the gem is
	/// more than 0.001 off its target x, both x and y move by speed·dt·diagonal modifier, and x is
	/// clamped at the target. Otherwise the gem moves straight down at half speed. For example,
	/// speed 10 and dt 0.02 give a drop of 0.1.
	/// </summary>
	static void PhysicsStep(cGem gem)
	{
		Vector3 target = gem.transform.position;
		
		// AddForce.
		gem.m_FallingSpeed += (gem.m_Gravity * Time.deltaTime);

		gem.m_FallingSpeed = Mathf.Min(gem.m_FallingSpeed, gem.m_MaxFallSpeed);

		// Move.

		float diff = (gem.m_FallingTargetPosition.x - target.x);
		if (diff > 0.001f)
		{
			target.x += gem.m_FallingSpeed * Time.deltaTime * gem.m_FallingDiagonalSpeedModifier;
			if (target.x > gem.m_FallingTargetPosition.x)
			{
				target.x = gem.m_FallingTargetPosition.x;
			}

			target.y -= gem.m_FallingSpeed * Time.deltaTime * gem.m_FallingDiagonalSpeedModifier;
		}
		else if (diff < -0.001f)
		{
			target.x -= gem.m_FallingSpeed * Time.deltaTime * gem.m_FallingDiagonalSpeedModifier;
			if (target.x < gem.m_FallingTargetPosition.x)
			{
				target.x = gem.m_FallingTargetPosition.x;
			}

			target.y -= gem.m_FallingSpeed * Time.deltaTime * gem.m_FallingDiagonalSpeedModifier;
		}
		else
		{
			target.y -= gem.m_FallingSpeed * Time.deltaTime *0.5f;
		}

		
		// Reaching the target y counts as arrival even if x has not yet caught up, because y is
		// clamped here while x is clamped separately above.
		if (target.y <= gem.m_FallingTargetPosition.y)
		{
		    gem.m_ReachedFallingTarget = true;
			
            target.y = gem.m_FallingTargetPosition.y;

		    if(gem.m_bWasTeleported)
		    {
		        gem.SetMaskOnSpecialPiece(false);
		        gem.m_bWasTeleported = false;
		    }
		    else if (gem.IsTeleporting())
		    {
                gem.FinishTeleporting();
		        gem.SetActivated(false);
		    }
		}
		else if (gem.m_bWasTeleported)
        {
            if (gem.IsAnOrb())
            {
                Vector3 currentPosition = gem.transform.position;
                Vector3 teleporterPos = gem.m_TeleporterPosition;
                float yDiff = currentPosition.y - teleporterPos.y;
                // An orb that has come out of a teleporter turns its effects back on once it is
                // within 0.25 below the teleporter.
                if (yDiff < 0.25f)
                {
                    gem.ToggleOrbEffects(true);
                }
            }
        }

		target.z = gem.GetTilePosition().z;

		if (gem.Tile)
		{
			cTile downTile = gem.Tile.GetTileDown();
			if (downTile)
			{
				cGem downGem = downTile.GetGem();
				if (downGem && downGem.IsInState(eGemStates.Falling))
				{
					float falling = downGem.m_FallingSpeed;
					gem.m_FallingSpeed = Mathf.Max(gem.m_FallingSpeed, falling);
					float aboveTarget = downGem.transform.position.y;
					// This is the same stacking rule as in SetTargetPosition, applied each step.
					// It keeps the gem behind a falling gem below it, using that gem's scaled
					// height as the gap.
					if (target.y - aboveTarget < gem.transform.lossyScale.y)
					{
						target = new Vector3(target.x, aboveTarget + downGem.transform.lossyScale.y, target.z);
					}
				}
			}
		}

		gem.transform.position = target;
	}

	public override void OnPostUpdate(cGem gem)
	{
		base.OnPostUpdate(gem);

		// Gravity is checked first on every frame, so a free tile below redirects the gem even
		// before it reaches its current target.
		cTile moveTo = gem.Tile.GetMoveToTile(true);
		if(moveTo)
		{
			gem.SetStateFalling(moveTo, true);
			return;
		}

		if(gem.m_ReachedFallingTarget)
		{
			cTile down = gem.Tile.GetTileDown();
			if(down != null)
			{
   				cGem g = down.GetGem();
				if(g != null)
				{
					if(g.IsInState(eGemStates.Falling))
					{
						// While the gem below is still falling, this gem takes on its speed and
						// waits instead of landing on top of it.
						gem.m_FallingSpeed = g.m_FallingSpeed;
						return;
					}
				}
			}

			cTile moveToTile = gem.Tile.GetMoveToTile(false);
			if(moveToTile)
			{
			    gem.SetStateFalling(moveToTile, true);
			}
			else
			{
                if(gem.m_bWasTeleported)
                {
                    gem.SetMaskOnSpecialPiece(false);
                    gem.m_bWasTeleported = false;
                    if (gem.IsAnOrb())
                    {
                        gem.ToggleOrbEffects(true);
                    }
                }
                else if (gem.IsTeleporting())
                {
                    gem.FinishTeleporting();
                    gem.SetActivated(false);
                }
                else if (gem.Tile.TryTeleporting())
                {

                }
                else
                {
                    gem.transform.position = gem.m_FallingTargetPosition;
                    // The bounce only plays on a landing faster than 1, when no bounce or
                    // auto-collect animation is already running, and after the board's first spawn
                    // has finished.
                    if (gem.m_FallingSpeed > 1 && !gem.IsInAnimPlaying("Gem.Gem Bounce") && !gem.IsInAnimPlaying("Gem.Gem Auto Collect") && GetGameBoard().HasInitialSpawnFinished())
                    {
                        gem.PlayAnim("Gem.Gem Bounce");
                        ElneRex.Main.Get<ElneRex.EasyUI.Effects.cFxManager>().TriggerEffect(ElneRex.EasyUI.Effects.eEffects.GemBounce, gem.transform);
                    }
                    gem.m_FallingSpeed = 0.0f;
                    gem.SetState(eGemStates.Idle);
                    if (!gem.IsVisible())
                    {
                        gem.SetVisible(true);
                    }
                }
            }
		}
        else
        {
            if (gem.Tile.m_Teleport == cTeleporterTile.eTeleporter.ENTRANCE && gem.IsTeleporting())
            {
                Vector3 targetPosition = gem.transform.position;
                Vector3 teleportPosition = gem.m_TeleporterPosition;
                float yDiff = Mathf.Abs(teleportPosition.y - targetPosition.y);

                // While a gem sinks into an entrance, it is hidden once it is more than 0.5 from
                // the teleporter. Between 0.25 and 0.5, an orb only has its effects switched off.
                if (yDiff > 0.5f)
                {
                    gem.SetVisible(false);
                }
                else if (yDiff > 0.25f && gem.IsAnOrb())
                {
                    gem.ToggleOrbEffects(false);
                }
            }
            else if(!gem.IsVisible())
            {
                Vector3 targetPosition = gem.transform.position;
                // A hidden gem from a spawner becomes visible once it falls below the spawner's y
                // plus 0.6, or plus 0.25 for orbs.
                float heightOffset = 0.6f;
                if (gem.m_Type == cGem.eGemTypes.Orb)
                {
                    heightOffset = 0.25f;
                }
                if(targetPosition.y < gem.m_SpawnerPosition.y + heightOffset)
                {
                    gem.SetVisible(true);
                }
            }
        }
    }
}
