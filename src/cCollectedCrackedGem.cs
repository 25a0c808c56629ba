/*
 * A collected gem whose object is destroyed after finishing rather than deactivated for reuse.
 */
using UnityEngine;

public class cCollectedCrackedGem : cCollectedGem
{
	public override void Finished()
	{
		base.Finished();
		Destroy(gameObject);
	}
}
