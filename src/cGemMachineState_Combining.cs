/*
 * Runs the short move in which two special gems merge into a stronger type. OnEnter reads the
 * duration from the gem's move curve and records start and end points. Under AI it merges and
 * finishes at once. Otherwise OnPostUpdate advances a timer along the curve each frame and moves
 * only the main combine piece toward its partner. When the timer runs out, the main piece runs
 * Combine to rewrite the types of both gems, and the gem is handed to the matched state.
 */
using UnityEngine;

public class cGemMachineState_Combining : cGemMachineStateBase
{
	public cGemMachineState_Combining( eGemStates state ) : base( state )
	{}

	public override void OnEnter(cGem gem)
	{
		base.OnEnter(gem);
		gem.m_CombiningMoveTimer = 0f;
		gem.m_CombiningDuration = 0f;
		// Each pass overwrites the duration, so it ends as the time of the curve's last key, or
		// stays 0 if the curve has no keys.
		for (int i = 0; i < gem.m_MoveStyle.length; i++)
		{
			gem.m_CombiningDuration = gem.m_MoveStyle[i].time;
		}
		gem.m_CombiningStartPos = gem.transform.position;
		gem.m_CombiningEndPos = gem.m_CombineWithGem.transform.position;
		// Both ends are pulled 0.1 toward the camera so the moving gem draws in front of the gems
		// it passes over.
		gem.m_CombiningStartPos.z -= 0.1f;
		gem.m_CombiningEndPos.z -= 0.1f;
		if(GetPuzzleManager().AIActive)
		{
		    // Setting start to end means any later interpolation leaves the gem at its partner's
		    // position.
		    gem.m_CombiningStartPos = gem.m_CombiningEndPos;
		    Combine(gem);
			OnFinished(gem);
		}
	}

	public override void OnPostUpdate(cGem gem)
	{
		bool bFinished = false;
		gem.m_CombiningMoveTimer += Time.deltaTime;
		if (gem.m_CombiningMoveTimer > gem.m_CombiningDuration)
		{
			// The timer is clamped so the last curve sample lands exactly on the duration and the
			// gem stops at the end point.
			gem.m_CombiningMoveTimer = gem.m_CombiningDuration;
			bFinished = true;
		    if(gem.m_MainCombinePiece)
            {
	            Combine(gem);
            }
		}

        // The curve's value is used directly as the blend factor, so 0 gives the start point and 1
        // gives the partner's position; a curve that overshoots 1 carries the gem past the
        // partner.
        float progress = gem.m_MoveStyle.Evaluate(gem.m_CombiningMoveTimer);
	    if(gem.m_MainCombinePiece)
	    {
            float tX = gem.m_CombiningStartPos.x + (gem.m_CombiningEndPos.x - gem.m_CombiningStartPos.x) * progress;
            float tY = gem.m_CombiningStartPos.y + (gem.m_CombiningEndPos.y - gem.m_CombiningStartPos.y) * progress;
            float tZ = gem.m_CombiningStartPos.z + (gem.m_CombiningEndPos.z - gem.m_CombiningStartPos.z) * progress;
            gem.transform.position = new Vector3(tX, tY, tZ);
	    }

		if (bFinished)
		{
			OnFinished(gem);
		}
	}

	/// <summary>
	/// Merges the pair based on both types. Row+Row, Column+Column, Diagonal+Diagonal and Bomb+Bomb
	/// upgrade this gem to the matching double type and leave the partner unchanged. A line clear
	/// paired with a Bomb, in either order, becomes the line-bomb type and the partner drops to
	/// Standard. Two ClearAllOfColour gems both become DoubleClearColour. Any other pairing leaves
	/// both types unchanged.
	/// </summary>
	private static void Combine( cGem gem )
	{
		switch( gem.m_Type )
		{
			case cGem.eGemTypes.RowClear:
			switch( gem.m_CombineWithGem.m_Type )
			{
				case cGem.eGemTypes.RowClear:
				gem.m_Type = cGem.eGemTypes.DoubleRow;
				break;
				
				case cGem.eGemTypes.Bomb:
				gem.m_Type = cGem.eGemTypes.RowBomb;
				gem.m_CombineWithGem.m_Type = cGem.eGemTypes.Standard;
				break;
			}

			break;
			
			case cGem.eGemTypes.ColumnClear:
			switch( gem.m_CombineWithGem.m_Type )
			{
				case cGem.eGemTypes.ColumnClear:
		  			gem.m_Type = cGem.eGemTypes.DoubleColumn;
					break;
				
				case cGem.eGemTypes.Bomb:
		  			gem.m_Type = cGem.eGemTypes.ColumnBomb;
					gem.m_CombineWithGem.m_Type = cGem.eGemTypes.Standard;
					break;
			}
			break;

			case cGem.eGemTypes.DiagonalClear:
			switch( gem.m_CombineWithGem.m_Type )
			{
				case cGem.eGemTypes.DiagonalClear:
		  			gem.m_Type = cGem.eGemTypes.DoubleDiagonal;
					break;

				case cGem.eGemTypes.Bomb:
		  			gem.m_Type = cGem.eGemTypes.DiagonalBomb;
					gem.m_CombineWithGem.m_Type = cGem.eGemTypes.Standard;
					break;
			}
			break;

			case cGem.eGemTypes.Bomb:
			switch( gem.m_CombineWithGem.m_Type )
			{
				case cGem.eGemTypes.RowClear:
		 			gem.m_Type = cGem.eGemTypes.RowBomb;
					gem.m_CombineWithGem.m_Type = cGem.eGemTypes.Standard;
					break;

				case cGem.eGemTypes.ColumnClear:
		  			gem.m_Type = cGem.eGemTypes.ColumnBomb;
					gem.m_CombineWithGem.m_Type = cGem.eGemTypes.Standard;
					break;

				case cGem.eGemTypes.DiagonalClear:
		   			gem.m_Type = cGem.eGemTypes.DiagonalBomb;
					gem.m_CombineWithGem.m_Type = cGem.eGemTypes.Standard;
					break;

				case cGem.eGemTypes.Bomb:
		   			gem.m_Type = cGem.eGemTypes.DoubleBomb;
					break;
			}
			break;

		   	case cGem.eGemTypes.ClearAllOfColour:
		  		switch( gem.m_CombineWithGem.m_Type )
				{
				    case cGem.eGemTypes.ClearAllOfColour:
                        gem.m_Type = cGem.eGemTypes.DoubleClearColour;
                        gem.m_CombineWithGem.m_Type = cGem.eGemTypes.DoubleClearColour;
						break;

				}
				break;
			}
	}

	private static void OnFinished(cGem gem)
	{
		gem.SetStateMatched(1, null);
	}
}
