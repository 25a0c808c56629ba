/*
 * Keeps one state object per gem state and moves gems between them; SetState takes a gem out of
 * its current state's object and adds it to the new one, creating the states on first use. Each
 * update runs Update on every state and then PostUpdate on every state, so all states finish
 * updating before any post-update runs. COUNT serves as the no-state value.
 */
using UnityEngine;

public class cGemMachine : cPuzzleBehaviour
{
	private cGemMachineStateBase[] m_States;

	private void CreateStates()
	{
		m_States = new cGemMachineStateBase[(int)eGemStates.COUNT];
		m_States[(int)eGemStates.Inactive]				= new cGemMachineState_Inactive(eGemStates.Inactive);
		m_States[(int)eGemStates.Idle]					= new cGemMachineState_Idle(eGemStates.Idle);
		m_States[(int)eGemStates.Pressed]				= new cGemMachineState_Pressed(eGemStates.Pressed);
		m_States[(int)eGemStates.Hint]					= new cGemMachineState_Hint(eGemStates.Hint);
		m_States[(int)eGemStates.Swapping]				= new cGemMachineState_Swapping(eGemStates.Swapping);
		m_States[(int)eGemStates.Combining]				= new cGemMachineState_Combining(eGemStates.Combining);
		m_States[(int)eGemStates.Matched]				= new cGemMachineState_Matched(eGemStates.Matched);
		m_States[(int)eGemStates.Falling]				= new cGemMachineState_Falling(eGemStates.Falling);
		m_States[(int)eGemStates.Replacing]				= new cGemMachineState_Replacing(eGemStates.Replacing);
		m_States[(int)eGemStates.Shuffling]				= new cGemMachineState_Shuffle(eGemStates.Shuffling);
		m_States[(int)eGemStates.MovingOnSpellSlide]	= new cGemMachineState_MovingOnSpellSlide(eGemStates.MovingOnSpellSlide);
		m_States[(int)eGemStates.Changing]				= new cGemMachineState_Changing(eGemStates.Changing);
		m_States[(int)eGemStates.Disabled]				= new cGemMachineState_Disabled(eGemStates.Disabled);
	}

	public void SetState(cGem gem, eGemStates newState)
	{
		if (m_States == null)
		{
			CreateStates();
		}

		// A gem in COUNT is in no state, so there is nothing to remove it from.
		if (gem.m_State != eGemStates.COUNT)
		{
			m_States[(int)gem.m_State].RemoveGem(gem);
		}

		if (newState == eGemStates.COUNT)
		{
			gem.m_State = eGemStates.COUNT;
			return;
		}

		m_States[(int)newState].AddGem(gem);
	}

	public override void OnUpdate()
	{
		if (m_States == null)
		{
			return;
		}

		for (int i = 0; i < m_States.Length; ++i)
		{
			m_States[i].Update();
		}

		for (int i = 0; i < m_States.Length; ++i)
		{
			m_States[i].PostUpdate();
		}
	}

	public bool AreAnyGemsInState(eGemStates state)
	{
		return m_States != null && m_States[(int)state].m_Gems.Count > 0;
	}

	public bool AreAllGemsIdle()
	{
		if (m_States == null)
		{
			return true;
		}

		for (int i = 0; i < m_States.Length; ++i)
		{
			eGemStates state = (eGemStates)i;
			// Idle, Pressed, Hint and Disabled count as resting; a gem in any other state makes
			// the board not idle.
			if (state != eGemStates.Idle && state != eGemStates.Pressed && state != eGemStates.Hint && state != eGemStates.Disabled && m_States[i].m_Gems.Count > 0)
			{
				return false;
			}
		}

		return true;
	}

	public void ResetProgress()
	{
		if (m_States == null)
		{
			return;
		}

		for (int i = 0; i < m_States.Length; ++i)
		{
			for (int j = 0; j < m_States[i].m_Gems.Count; ++j)
			{
				if (m_States[i].m_Gems[j] != null)
				{
					// Gems are marked as in no state before the lists are cleared, so a later
					// SetState does not try to remove them from a list.
					m_States[i].m_Gems[j].m_State = eGemStates.COUNT;
				}
			}
			m_States[i].m_Gems.Clear();
		}
	}
}
