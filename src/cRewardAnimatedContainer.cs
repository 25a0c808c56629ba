/*
 * Holds the reward objects placed in an animated container and the event used to animate them in.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex.EasyEvent;

public class cRewardAnimatedContainer : MonoBehaviour
{
	public Transform m_AnimatedContainer;
	public InvokableListenerBehaviour m_AnimateInEvent;
	public int m_AnimateInEventFieldIndex;
	public List<cRewardBase> m_TargetRewards;

	// removes the rewards shown last time
	public void Clear()
	{
		// Null entries are skipped, and the list is dropped afterwards, so a second Clear does
		// nothing.
		if (m_TargetRewards != null)
		{
			for (int i = 0; i < m_TargetRewards.Count; i++)
			{
				if (m_TargetRewards[i] != null)
				{
					Destroy(m_TargetRewards[i].gameObject);
				}
			}
		}
		m_TargetRewards = null;
	}
}
