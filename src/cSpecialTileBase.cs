/*
 * Base component for special tiles. It keeps the cTile given by SetTile, removes itself from that
 * tile when destroyed, and offers virtual match and reset hooks. By default those hooks do nothing
 * or return false or zero.
 */
using UnityEngine;

public class cSpecialTileBase : MonoBehaviour
{
	protected cTile m_Tile;

	private void OnDestroy()
	{
		if( m_Tile ) {
			m_Tile.RemoveSpecialTile( this );
		}
	}

	public void SetTile( cTile tile )
	{
		m_Tile = tile;
	}

	public void TileCleared()
	{
		ElneRex.EasyUI.Effects.cFxManager fxManager = ElneRex.Main.GetIfExists<ElneRex.EasyUI.Effects.cFxManager>();
		if( fxManager != null && base.gameObject != null ) {
			fxManager.ReleaseAllParticlesOnObject( this.gameObject );
		}
	}

	public virtual void TileReset()
	{ }

	public virtual bool MatchedOn()
	{
		return false;
	}

	public virtual void MatchedNextTo()
	{ }

	public virtual bool IsCobweb()
	{
		return false;
	}

	public virtual bool IsAMirror()
	{
		return false;
	}

	public virtual int GetMagicMirrorLevel()
	{
		return 0;
	}
}
