/*
 * Pairs an animator with a float timer; the class holds data only.
 */
using UnityEngine;

public class AnimatorDisablerEntry
{
	public Animator m_Animator;
	public float m_Timer;
}
