/*
 * Runs the puzzle's turn flow as a state machine of cMoveState objects, one per eMoveState value,
 * kept in m_States at the index of that value and built lazily by the first Update or SetState.
 * Update hands each frame to the current state. MoveMade tells the level objective, the AI and
 * every state about a move, then switches to MoveBeingPerformed. MoveEnded and the boss methods
 * run callbacks from two lists, which gems and bosses join once each and leave through
 * UnregisterObject.
 */
using System.Collections.Generic;
using UnityEngine;
using ElneRex;
using ElneRex.EasyUI.Effects;
using ElneRex.EasyEvent;

/// <summary>
/// The base callback does nothing and matches no object; subclasses override HasObject so
/// registration can skip duplicates and unregistration can find the entry.
/// </summary>
public class BaseMoveFinishedCallback
{
	public virtual void OnMoveFinished()
	{

	}

	public virtual bool HasObject( MonoBehaviour objectToTest )
	{
		return false;
	}
}

public class cMoveManager : cBaseListenerManager
{
	/// <summary>
	/// True from MoveMade until MoveEnded, so a second MoveMade before the move ends first closes
	/// the earlier move.
	/// </summary>
	private bool m_MoveMade;
	private cMoveState m_CurrentState;

	public cEventContainer m_WaitingForInputEvents;
	public bool m_WaitForFallingGems = true;
	public float m_MinMoveDelay = 1f;
	
	private List<BaseMoveFinishedCallback> m_MoveFinishedCallbacks = new List<BaseMoveFinishedCallback>();
	private List<BaseMoveFinishedCallback> m_MoveFinishedBossCallbacks = new List<BaseMoveFinishedCallback>();

	private List<cMoveState> m_States = new List<cMoveState>();

	#region Destroy
	/// <summary>
	/// Clearing and nulling the list lets SetState rebuild it through CreateStates if it is called
	/// afterwards.
	/// </summary>
	public void OnDestroy()
	{
		if( m_States != null )
		{
			m_States.Clear();
		}
		m_States = null;
	}
	#endregion

	#region Updates
	public void Update()
	{
		// The states are built on the first frame, which also enters InitialSpawn before the first
		// StateUpdate.
		if( m_CurrentState == null )
		{
			CreateStates();
		}

		m_CurrentState.StateUpdate();
	}
	#endregion

	#region Progress
	public void ResetProgress()
	{
		SetState( eMoveState.InitialSpawn );
	}
	#endregion

	#region Moves
	public void MoveMade()
	{
		Main.Get<cLevelObjective>().MoveMade();
		Main.Get<cPuzzleManager>().AIManager.MoveMade();

		// If the previous move never ended, its finished callbacks run now, before the states hear
		// of the new move.
		if( m_MoveMade == true )
		{
			MoveEnded();
		}
		for( int i = 0; i < m_States.Count; ++i )
		{
			m_States[ i ].MoveMade();
		}
		SetState( eMoveState.MoveBeingPerformed );
		m_MoveMade = true;
	}

	public void MoveEnded()
	{
		m_MoveMade = false;
		// Gem callbacks run in registration order with null entries skipped, and only then is the
		// match manager asked to look for possible matches again.
		for( int i = 0; i < m_MoveFinishedCallbacks.Count; ++i )
		{
			BaseMoveFinishedCallback callback = m_MoveFinishedCallbacks[ i ];
			if( callback != null )
			{
				callback.OnMoveFinished();
			}
		}
		Main.Get<cPuzzleManager>().MatchManager.SetCheckForPossibleMatches();
	}

	/// <summary>
	/// Runs the boss callbacks in registration order with the same loop as
	/// TriggerBossUpdateCallbacks.
	/// </summary>
	public void UpdateBoss()
	{
		for( int i = 0; i < m_MoveFinishedBossCallbacks.Count; ++i )
		{
			BaseMoveFinishedCallback callback = m_MoveFinishedBossCallbacks[ i ];
			if( callback != null )
			{
				callback.OnMoveFinished();
			}
		}
	}

	/// <summary>
	/// Moves are refused once the level has finished, whatever the state; otherwise only the
	/// WaitingForMove state accepts one.
	/// </summary>
	public bool CanMove()
	{
		cLevelObjective LevelObjective = Main.Get<cLevelObjective>();
		if( LevelObjective.HasLevelFinished() == true )
		{
			return false;
		}

		bool canMove = IsInState( eMoveState.WaitingForMove );

		return canMove;
	}

	public void RegisterGem( cGem gem )
	{
		RegisterGemMoveFinishedCallBack( gem );
	}

	private void RegisterGemMoveFinishedCallBack( cGem gem )
	{
		// HasObject is checked against every entry so a gem already registered is not given a
		// second callback.
		for( int i = 0; i < m_MoveFinishedCallbacks.Count; ++i )
		{
			if( m_MoveFinishedCallbacks[ i ].HasObject( gem ) == true )
			{
				return;
			}
		}
		GemMoveFinishedCallback callback = new GemMoveFinishedCallback();
		callback.m_Object = gem;
		m_MoveFinishedCallbacks.Add( callback );
	}

	public void RegisterBoss( cBoss boss )
	{
		for( int i = 0; i < m_MoveFinishedBossCallbacks.Count; ++i )
		{
			if( m_MoveFinishedBossCallbacks[ i ].HasObject( boss ) == true )
			{
				return;
			}
		}
		BossMoveFinishedCallback callback = new BossMoveFinishedCallback();
		callback.m_Object = boss;
		m_MoveFinishedBossCallbacks.Add( callback );
	}

	public void UnregisterObject( MonoBehaviour testObject )
	{
		UnregisterMoveFinishedCallbacks( testObject );
		UnregisterMoveFinishedBossCallbacks( testObject );
	}

	private void UnregisterMoveFinishedCallbacks( MonoBehaviour testObject )
	{
		// Only the first entry matching the object is removed; returning right after Remove also
		// avoids walking the list after it shrinks.
		for( int i = 0; i < m_MoveFinishedCallbacks.Count; ++i )
		{
			if( m_MoveFinishedCallbacks[ i ].HasObject( testObject ) == true )
			{
				m_MoveFinishedCallbacks.Remove( m_MoveFinishedCallbacks[ i ] );
				return;
			}
		}
	}

	private void UnregisterMoveFinishedBossCallbacks( MonoBehaviour testObject )
	{
		for( int i = 0; i < m_MoveFinishedBossCallbacks.Count; ++i )
		{
			if( m_MoveFinishedBossCallbacks[ i ].HasObject( testObject ) == true )
			{
				m_MoveFinishedBossCallbacks.Remove( m_MoveFinishedBossCallbacks[ i ] );
				return;
			}
		}
	}

	public void TriggerBossUpdateCallbacks()
	{
		for( int i = 0; i < m_MoveFinishedBossCallbacks.Count; ++i )
		{
			BaseMoveFinishedCallback callback = m_MoveFinishedBossCallbacks[ i ];
			if( callback != null )
			{
				callback.OnMoveFinished();
			}
		}
	}
	#endregion

	#region States
	private void CreateStates()
	{
		if( m_States == null )
		{
			m_States = new List<cMoveState>();
		}

		// Creates states for enum values 0 to 12 in order, so each state's list index equals its
		// (int)eMoveState; SetState and IsInState index the list by that value.
		for( int i = 0; i < 13; ++i )
		{
			m_States.Add( CreateState( (eMoveState)i ) );
		}

		SetState( eMoveState.InitialSpawn );
	}

	private cMoveState CreateState( eMoveState state )
	{
		cMoveState newState = null;
		switch( state )
		{
			case eMoveState.LevelOver:
			{
				newState = new cMoveState_LevelOver();

				break;
			}
			case eMoveState.InitialSpawn:
			{
				newState = new cMoveState_InitialSpawn();

				break;
			}
			case eMoveState.WaitingForMoveDelay:
			{
				newState = new cMoveState_WaitingForMoveDelay();
				
				break;
			}
			case eMoveState.WaitingForMove:
			{
				newState = new cMoveState_WaitingForMove();

				break;
			}
			case eMoveState.MoveBeingPerformed:
			{
				newState = new cMoveState_MoveBeingPerformed();

				break;
			}
			case eMoveState.GemsFallingAndClearing:
			{
				newState = new cMoveState_GemsFallingAndClearing();

				break;
			}
			case eMoveState.GemsAutoCollect:
			{
				newState = new cMoveState_GemsAutoCollect();

				break;
			}
			case eMoveState.GemsChanging:
			{
				newState = new cMoveState_GemsChanging();

				break;
			}
			case eMoveState.ImpsMoving:
			{
				newState = new cMoveState_ImpsMoving();
				
				break;
			}
			case eMoveState.ShouldBossThrowBlockers:
			{
				newState = new cMoveState_ShouldBossThrowBlockers();
				
				break;
			}
			case eMoveState.BossThrowsBlockers:
			{
				newState = new cMoveState_BossThrowsBlockers();
				
				break;
			}
			case eMoveState.SpellSliding:
			{
				newState = new cMoveState_SpellSlide();
				
				break;
			}
			case eMoveState.LavaImpMoving:
			{
				newState = new cMoveState_LavaImpMoving();

				break;
			}
			default:
			{
				return null;
			}
		}

		newState.Init( state );

		return newState;
	}

	public bool IsInState( eMoveState moveState )
	{
		// A value past the created states can never be the current one, so it returns false.
		if( m_States.Count <= (int)moveState )
		{
			return false;
		}
		return m_CurrentState.m_Type == moveState;
	}

	/// <summary>
	/// The entered state is not passed on; every listener is notified alike.
	/// </summary>
	public void OnStateEntered( eMoveState moveState )
	{
		NotifyListeners();
	}

	public void SetState( eMoveState moveState )
	{
		// The old state exits before the new one is looked up, so the exit runs even when the list
		// must be rebuilt.
		if( m_CurrentState != null )
		{
			m_CurrentState.StateExit();
		}

		if( m_States == null ||
			m_States.Count <= 0 )
		{
			CreateStates();
		}
	
		m_CurrentState = m_States[ (int) moveState ];
		// A null slot, from an enum value CreateState has no case for, becomes current but is not
		// entered.
		if( m_CurrentState != null )
		{
			m_CurrentState.StateEnter();
		}
	}
	#endregion
}
