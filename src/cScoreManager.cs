/*
 * Keeps the level score and a separate pet bonus: each added score also adds a percentage of
 * itself to m_CurrentScoreBonus, with the percentage summed from active pet boosts when progress
 * is reset. Base scores for matches, cobwebs and ice are scaled by the match manager's current
 * combo before being added, and listeners are notified after each addition.
 */
using ElneRex;
using System.Collections.Generic;

public class cScoreManager : cBaseListenerManager
{
	private int m_CurrentScore = 0;

	public float m_ActiveScoreBonus = 0f;

	public int m_StandardScore = 50;
	public int m_SpecialScore = 100;
	public int m_BlockerScore = 500;
	public int m_ObjectiveScore = 500;
	public int m_MoveRemainingScore = 1000;

	public int m_CurrentStars { get; private set; }
	public float m_CurrentScoreBonus { get; private set; }
	public bool m_HighScoreFlag { get; private set; }

	#region Score Functions
	public int GetCurrentScore( bool withBonus = true )
	{
		// The float bonus is truncated when added, so a bonus of 157.5 adds 157.
		return m_CurrentScore + (int)( (withBonus == true)?m_CurrentScoreBonus:0 );
	}

	public void SetHighScoreBeatenFlag( bool state )
	{
		m_HighScoreFlag = state;
	}
	#endregion

	#region Progress
	public void ResetProgress()
	{
		m_CurrentScore = 0;
		m_CurrentStars = 0;
		SetHighScoreBeatenFlag( false );
		// The bonus percentage is read once here, so boosts changed later in the level take effect
		// only at the next reset.
		m_ActiveScoreBonus = GetActiveScoreBonus();
		m_CurrentScoreBonus = 0f;
	}

	private float GetActiveScoreBonus()
	{
		List<cBooster> ActivePets = Main.Get<cPetManager>().GetActiveBoosts();
		float Bonus = 0f;

		if( ActivePets == null )
		{
			return Bonus;
		}

		for( int i = 0; i < ActivePets.Count; ++i )
		{
			if( ActivePets[ i ].m_Type == eBoosterType.PetExtraScorePercent )
			{
				// Each matching boost's m_Index is added as a percentage; two boosts with 10 and 5
				// give 15.
				Bonus += ActivePets[ i ].m_Index;
			}
		}

		return Bonus;
	}
	#endregion

	#region Score Adding
	public void AddScoreForMatch( cMatch match )
	{
		if( match == null )
		{
			return;
		}

		int Score = match.m_MatchScore;
		Score += match.m_ObjectivesCollected * m_ObjectiveScore;
		// With the default objective score, a match worth 150 with one objective and combo 2
		// scores (150 + 500) × 2 = 1300.
		Score *= Main.Get<cPuzzleManager>().MatchManager.GetCombo();
		
		// A zero score adds nothing, shows no popup and notifies no one.
		if( Score == 0 )
		{
			return;
		}

		// The popup appears only when the AI is not active and stops once every objective is
		// collected; the score is added either way.
		if( Main.Get<cPuzzleManager>().AIActive == false &&
			Main.Get<cLevelObjective>().HasEverythingBeenCollected() == false )
		{
			cPopupScorePool PopupScorePool = Main.Get<cPuzzleManager>().GetPopupScorePool();
			cPopupScore PopupScore = PopupScorePool.GetInactiveScore();

			if( PopupScore )
			{
				UnityEngine.Color TopColour = PopupScorePool.GetTopColour( match.m_Colour, match.m_GemType );
				UnityEngine.Color BottomColour = PopupScorePool.GetBottomColour( match.m_Colour, match.m_GemType );
				UnityEngine.Vector3 Position = match.m_MatchLastMovedPos;

				PopupScore.gameObject.SetActive( true );
				PopupScore.TriggerPopupScore( Score, TopColour, BottomColour, Position );
			}
		}

		AddScore( Score );
	}

	public void AddScoreForCobweb( int CobwebLevel )
	{
		int Score = m_BlockerScore * Main.Get<cPuzzleManager>().MatchManager.GetCombo();
		// Only a cobweb level below zero earns the objective score, and only while cobweb
		// objectives remain; that bonus is not multiplied by the combo, so with the defaults and
		// combo 3 the total is 1500 + 500.
		if( CobwebLevel < 0 &&
			Main.Get<cLevelObjective>().GetRemainingObjective( eLevelObjective.Cobwebs ) > 0 )
		{
			Score += m_ObjectiveScore;
		}
		AddScore( Score );
	}

	public void AddScoreForIce()
	{
		int Score = m_BlockerScore * Main.Get<cPuzzleManager>().MatchManager.GetCombo();
		if( Main.Get<cLevelObjective>().GetRemainingObjective( eLevelObjective.Ice ) > 0 )
		{
			Score += m_ObjectiveScore;
		}
		AddScore( Score );
	}

	public void AddScore( int score )
	{
		m_CurrentScore += score;
		// With a 15 percent bonus, adding 200 raises the bonus by 30.
		m_CurrentScoreBonus += (float)score * m_ActiveScoreBonus * 0.01f;
		NotifyListeners();
	}

	public int GetScoreForType( cGem.eGemTypes type )
	{
		switch( type )
		{
			case cGem.eGemTypes.Standard:
			{
				return m_StandardScore;
			}
			case cGem.eGemTypes.RowClear:
			case cGem.eGemTypes.ColumnClear:
			case cGem.eGemTypes.Bomb:
			case cGem.eGemTypes.ClearAllOfColour:
			case cGem.eGemTypes.DiagonalClear:
			case cGem.eGemTypes.RowBomb:
			case cGem.eGemTypes.ColumnBomb:
			case cGem.eGemTypes.DiagonalBomb:
			case cGem.eGemTypes.DoubleRow:
			case cGem.eGemTypes.DoubleColumn:
			case cGem.eGemTypes.DoubleDiagonal:
			case cGem.eGemTypes.DoubleBomb:
			case cGem.eGemTypes.DoubleClearColour:
			{
				return m_SpecialScore;
			}
			case cGem.eGemTypes.Ingredient1:
			case cGem.eGemTypes.Ingredient2:
			case cGem.eGemTypes.Ingredient3:
			case cGem.eGemTypes.Ingredient4:
			case cGem.eGemTypes.Ingredient5:
			case cGem.eGemTypes.Ingredient6:
			case cGem.eGemTypes.Ingredient7:
			case cGem.eGemTypes.Ingredient8:
			case cGem.eGemTypes.Ingredient9:
			case cGem.eGemTypes.Ingredient10:
			case cGem.eGemTypes.Orb:
			case cGem.eGemTypes.RuneStone_Cracked:
			case cGem.eGemTypes.RuneStone:
			case cGem.eGemTypes.NaughtyImp:
			case cGem.eGemTypes.RuneStone_Two:
			case cGem.eGemTypes.RuneStone_Two_Light_1:
			case cGem.eGemTypes.RuneStone_Two_Light_2:
			{
				return m_BlockerScore;
			}
			// Any type not listed scores like a standard gem.
			default:
			{
				return m_StandardScore;
			}
		}
	}
	#endregion

	public void SetCurrentStars( int stars )
	{
		m_CurrentStars = stars;
	}
}
