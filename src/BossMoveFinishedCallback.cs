/*
 * Forwards a finished move to its boss unless the boss is null or destroyed, and matches the boss
 * by Unity object equality.
 */
using UnityEngine;

public class BossMoveFinishedCallback : BaseMoveFinishedCallback
{
	public cBoss m_Object;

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
