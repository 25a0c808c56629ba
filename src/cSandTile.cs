using UnityEngine;

using ElneRex;

/// <summary>
/// Tracks a sand cover on a tile that takes two collections to clear. The first collection switches
/// to the eroded material and the second hides the renderer. Enabling the object resets it to
/// covered with the normal material.
/// </summary>
public class cSandTile : MonoBehaviour
{
	public Material							m_SandTile;
	public Material							m_SandTileEroded;

	private Renderer						m_SandInstanceRenderer;
	public eState							m_State				= eState.COVERED;

	void Awake()
	{
		// The child renderer is kept only if it has a shared material. OnEnable and TryCollectTile
		// use the renderer found here.
		Renderer childRenderer				= GetComponentInChildren<Renderer>();
		if (childRenderer && childRenderer.sharedMaterial)
		{
			m_SandInstanceRenderer			= childRenderer;
		}
	}

	void OnEnable()
	{
		m_State								= eState.COVERED;
		m_SandInstanceRenderer.enabled		= true;
		m_SandInstanceRenderer.material		= m_SandTile;
	}

	public bool TryCollectTile()
	{
		if (m_State == eState.COVERED)
		{
			m_SandInstanceRenderer.material	= m_SandTileEroded;
			m_State							= eState.UNCOVERED;
			return true;
		}
		else if (m_State == eState.UNCOVERED)
		{
			m_SandInstanceRenderer.enabled	= false;
			m_State							= eState.CLEARED;

			return true;

		}

		// A cleared tile returns false, so callers can tell that nothing changed.
		return false;
	}

	public bool IsCleared() { return m_State == eState.CLEARED; }
	public bool IsUncovered() { return m_State == eState.UNCOVERED; }
	public bool IsCovered() { return m_State == eState.COVERED; }

	public enum eState
	{
		COVERED,
		UNCOVERED,
		CLEARED,
	}
}
