/*
 * Base for behaviours that forward Unity's Update to an overridable OnUpdate and fetch the puzzle
 * manager lazily, caching it after the first non-null lookup.
 */
using UnityEngine;
using ElneRex;

public class cPuzzleBehaviour : MonoBehaviour
{
	private cPuzzleManager m_PuzzleManager;

	protected cPuzzleManager GetPuzzleManager()
	{
		if (m_PuzzleManager == null)
		{
			m_PuzzleManager = Main.Get<cPuzzleManager>();
		}
		return m_PuzzleManager;
	}

	void Update()
	{
		OnUpdate();
	}

	public virtual void OnUpdate()
	{
	}
}
