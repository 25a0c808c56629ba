/*
 * Base class for one gem state. It holds the gems currently in that state and stamps each added
 * gem with the state's value. Its Update and PostUpdate run per-gem hooks that subclasses
 * override, with enter and exit hooks called on add and remove. The puzzle manager and game board
 * are looked up on first use and cached.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;

public class cGemMachineStateBase
{
	private eGemStates m_State;

	private cPuzzleManager	m_PuzzleManager;
	private cGameBoard		m_GameBoard;

	public List<cGem> m_Gems = new List<cGem>();

	public cGemMachineStateBase(eGemStates state)
	{
		m_State = state;
		GetPuzzleManager();
	}

	protected cPuzzleManager GetPuzzleManager() 
	{
		// If the cached reference is null or destroyed, the lookup runs again on the next call.
		if (m_PuzzleManager) { return m_PuzzleManager; }
		m_PuzzleManager			= ElneRex.Main.GetIfExists<cPuzzleManager>();
		return m_PuzzleManager; 
	}

	protected cGameBoard GetGameBoard() 
	{
		if (m_GameBoard) { return m_GameBoard; }
		m_GameBoard				= ElneRex.Main.GetIfExists<cGameBoard>();
		return m_GameBoard; 
	}

	public virtual void OnEnter(cGem gem) { }
	public virtual void OnExit(cGem gem) { }
	public virtual void OnUpdate(cGem gem) { gem.GemUpdate(); }

	public virtual void OnPostUpdate(cGem gem) {gem.GemPostUpdate();}

	public void RemoveGem(cGem gem)
	{
		if ( m_Gems.Contains( gem ) )
		{
			m_Gems.Remove( gem );
			OnExit( gem );
		}
	}

	/// <summary>
	/// The gem's m_State is set only on its first add, but OnEnter runs on every call. RemoveGem,
	/// by contrast, calls OnExit only for gems in the list.
	/// </summary>
	public void AddGem(cGem gem)
	{
		if ( !m_Gems.Contains( gem ) )
		{
			m_Gems.Add( gem );
			gem.m_State = m_State;
		}
		OnEnter( gem );
	}

	public void Update() 
	{ 
		if (m_Gems == null) 
		{ 
			return; 
		}

		// Count is read on each pass, and null entries are skipped rather than removed.
		for( int i=0; i < m_Gems.Count; i++)
		{
			if ( m_Gems[i] == null )
			{
				continue;
			}

			OnUpdate( m_Gems[i] );
		}
	}

	public void PostUpdate()
	{
		if (m_Gems == null)
		{
			return;
		}

		for (int i = 0; i < m_Gems.Count; i++)
		{
			if (m_Gems[i] == null)
			{
				continue;
			}

			OnPostUpdate(m_Gems[i]);
		}
	}
}
