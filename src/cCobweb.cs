/*
 * A special tile that reports itself as a cobweb.
 */
using UnityEngine;

public class cCobweb : cSpecialTileBase
{
	public override bool IsCobweb()
	{
		return true;
	}
}
