/*
 * Records each frame whether its position changed since the previous LateUpdate.
 */
using UnityEngine;

public class cImp : MonoBehaviour
{
	private Vector3		m_LastPosition;
	private bool		m_bMoving = false;

	void LateUpdate()
	{
		m_bMoving = (transform.position != m_LastPosition);
		m_LastPosition = transform.position;
	}

	public bool IsMoving()
	{
		return m_bMoving;
	}
}
