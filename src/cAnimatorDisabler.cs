/*
 * Disables registered Animators once their timers run out, and keeps itself enabled only while it
 * has entries to count down. RegisterAnimator adds or refreshes an entry and turns the component
 * on; Update counts timers down each frame, switches off expired animators, and drops those
 * entries along with any whose animator was destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;

public class cAnimatorDisabler : cBaseManager 
{
	#region MEMBERS

	private List<AnimatorDisablerEntry> m_AnimatorList = new List<AnimatorDisablerEntry>();
	private List<AnimatorDisablerEntry> m_ToRemove = new List<AnimatorDisablerEntry>();

	#endregion

	#region HELPERS

	public void RegisterAnimator(Animator animator, float time)
	{
		enabled = true;

		AnimatorDisablerEntry entry = new AnimatorDisablerEntry();
		entry.m_Animator = animator;
		// The timer is twice the given time; 1.5 gives 3 seconds before disabling.
		entry.m_Timer = time * 2f;

		bool alreadyExists = false;
		for(int i = 0; i < m_AnimatorList.Count; i++)
		{
			if(m_AnimatorList[i].m_Animator == animator)
			{
				m_AnimatorList[i].m_Timer = time * 2f;
				m_AnimatorList[i].m_Animator.enabled = true;
				alreadyExists = true;
			}
		}

		if(!alreadyExists)
		{
			m_AnimatorList.Add(entry);
		}
	}

	void Update()
	{
		m_ToRemove.Clear();

		for(int i = 0; i < m_AnimatorList.Count; i++)
		{
			m_AnimatorList[i].m_Timer -= Time.deltaTime;

			if(m_AnimatorList[i].m_Animator == null || m_AnimatorList[i].m_Timer <= 0f)
			{
				if(m_AnimatorList[i].m_Animator != null)
				{
					m_AnimatorList[i].m_Animator.enabled = false;
				}
				m_ToRemove.Add(m_AnimatorList[i]);
			}
		}

		// Removal waits for this second pass so the list isn't changed while it is being indexed.
		for(int i = 0; i < m_ToRemove.Count; i++)
		{
			if(m_AnimatorList.Contains(m_ToRemove[i]))
			{
				m_AnimatorList.Remove(m_ToRemove[i]);
			}
		}

		if(m_AnimatorList.Count <= 0)
		{
			enabled = false;
		}
	}

	#endregion
}
