/*
 * Moves the player's map marker to level buttons. When the marker is dirty, for example after
 * Reset, a new node is jumped to directly. Otherwise the node becomes a pending target, and the
 * three invocations disable its button, start a per-frame glide towards it and re-enable it. When
 * the glide passes the target, the marker snaps onto it and listeners are notified; with no
 * target, listeners are notified at once. The fork condition reports whether a target is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex;
using ElneRex.Google;
using ElneRex.ZendeNor;

using ElneRex.EasyEvent;

[RequireComponent(typeof(cMapAvatar))]
public class cPlayerPosition : cBaseListener, IInvokableTimed, IInvokable, IForkable
{
	private cEasyButtonContainer m_Target;
	private bool m_AnimationRunning = false;
	private bool m_SetToDisable = false;

	public float m_IconSpeed = 1.0f;
	private bool m_Dirty = true;

	private cMapAvatar m_Avatar;

	private void Start()
	{
		GetAvatar();
	}

	private void GetAvatar()
	{
		if (m_Avatar == null)
		{
			m_Avatar = GetComponent<cMapAvatar>();
		}
	}

	#region IForkable Members

	public string GetForkDescription()
	{
		return "Should Player Animate";
	}

	public bool SolveCondition()
	{
		return m_Target != null;
	}


	#endregion

	#region IInvokable Members

	public void GetInvokeDescriptions(List<string> reference)
	{		
		reference.Add("Disable Last Level Button");
		reference.Add("Perform Player Animation");
		reference.Add("Enable Last Level Button");		
	}

	public void Invoke(int index)
	{
		switch (index)
		{
			case 0: m_Target.SetInteractable(false); break;
			case 1: AnimatePlayerPosition(); break;
			// Clearing the target ends this move, so a later fork check reports false.
			case 2: m_Target.SetInteractable(true); m_Target = null; break;
		}
	}

	#endregion

	private void AnimatePlayerPosition()
	{
        if (m_Target == null)
        {
            NotifyListeners();
            return;
        }

		m_AnimationRunning = true;
	}

	private void OnAnimationEnded()
	{
		m_AnimationRunning = false;
		SetPosition(m_Target.transform.position);

        NotifyListeners();
    }

	public void Reset()
	{
		m_Dirty = true;
		m_Target = null;
	}

	public void NextPlayerPosition(cEasyButtonContainer mapNode)
	{
		Debug.Log("Setting player position to " + mapNode);
		if (m_Dirty)
		{
			if (mapNode != null)
			{
				SetPosition(mapNode.transform.position);
			}
		}
		else
		{
			// Sending the current node again keeps its button interactable; a new node is disabled
			// until invocation 2 re-enables it.
			bool isSameTarget = m_Target == mapNode;

			m_Target = mapNode;
			m_AnimationRunning = false;

			if (m_Target != null)
			{
				m_Target.SetInteractable(isSameTarget);
			}
		}
	}

	public void ForceNextPositionTarget(cEasyButtonContainer mapNode)
	{
		m_Target = mapNode;
		m_AnimationRunning = false;

		if (m_Target != null)
		{
			m_Target.SetInteractable(false);
		}
	}

	public void SetPosition(Vector3 pos)
	{
		transform.position = pos;
		// Clearing the dirty flag makes later NextPlayerPosition calls animate instead of jumping.
		m_Dirty = false;
	}

	public void SetPositionWithNoAnimation(Vector3 pos)
	{
		transform.position = pos;

		// Set Z position to zero after setting XY position
		Vector3 localPos = transform.localPosition;
		localPos.z = 0.0f;
		transform.localPosition = localPos;

		m_Dirty = false;
		m_AnimationRunning = false;
	}

	public void UpdatePlayerAvatar(cSocialPlayer socialPlayer)
	{
		GetAvatar();
		m_Avatar.ChangeSocialPlayer(socialPlayer, eSocialType.SOCIAL_FACEBOOK);
	}

	public bool CheckIsSocialPlayer(cSocialPlayer socialPlayer)
	{
		GetAvatar();
		return m_Avatar.CheckIsSocialPlayer(socialPlayer);
	}

	private void Update()
	{
		GetAvatar();
		if (!m_AnimationRunning || m_Target == null)
		{
			return;
		}

		// Fixed step of 0.05 world units times m_IconSpeed per frame, not scaled by frame time.
		Vector3 movDir = (m_Target.transform.position - transform.position).normalized * 0.05f * m_IconSpeed;

		Vector3 curVec = transform.position + movDir - m_Target.transform.position;
		Vector3 oldVec = transform.position - m_Target.transform.position;
		// A non-positive dot product means the step would cross the target. At a distance of 0.03
		// with a step of 0.05, the offset flips from +0.03 to -0.02, giving a dot of -0.0006, so
		// the move ends.
		float delta = Vector3.Dot(curVec, oldVec);

		if (delta <= 0.0001)
		{
			OnAnimationEnded();
			return;
		}

		transform.position += movDir;
	}

	public void SetToDisable(bool disable)
	{
		m_SetToDisable = disable;
	}

	public bool IsSetToDisable()
	{
		return m_SetToDisable;
	}
}
