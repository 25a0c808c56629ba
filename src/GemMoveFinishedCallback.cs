/*
 * Forwards the end of a move to its gem, skipping a gem that is unset or destroyed, and matches
 * callbacks by that gem.
 */
using UnityEngine;

public class GemMoveFinishedCallback : BaseMoveFinishedCallback
{
	public cGem m_Object;

	public override void OnMoveFinished()
	{
		if (m_Object)
		{
			m_Object.OnMoveFinished();
		}
	}

	public override bool HasObject(MonoBehaviour objectToTest)
	{
		return m_Object == objectToTest;
	}
}
