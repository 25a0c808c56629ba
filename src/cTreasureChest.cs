/*
 * Positions a chest at the mean of its tile positions, turned 90 degrees when vertical, and runs
 * its opening. OpenChest marks it opened, reports one TreasureChest objective and starts a timer
 * that Update counts down before hiding the object. IsAnimating reads that timer, Reset
 * reactivates the object, and animator triggers go to the Animator that GetComponentInChildren
 * finds, if there is one.
 */
using UnityEngine;
using System.Collections.Generic;

using ElneRex;

// A chest buried under sand tiles; it opens once every tile part has been uncovered.
public class cTreasureChest : MonoBehaviour
{
	public enum eType
	{
		NONE,
		size2x1,
		size4x2,
		size6x3,
	}

	public enum eOrientation
	{
		RANDOM,
		HORIZONTAL,
		VERTICAL,
	}

	public float				m_OpenTime = 1.0f;

	[HideInInspector]
	public int					m_ChestNumber = -1;
	[HideInInspector]
	public eType				m_Type = eType.NONE;
	[HideInInspector]
	public eOrientation			m_Orientation = eOrientation.HORIZONTAL;
	[HideInInspector]
	public bool					m_bOpened = false;
	[HideInInspector]
	public List<cTile>			m_ChestTiles = new List<cTile>();
	[HideInInspector]
	public List<bool>			m_bPartUncovered = new List<bool>();

	private float				m_OpenTimer = 0.0f;

	void Update()
	{
		// The timer stays 0 until OpenChest, and an m_OpenTime of 0 or less never hides the chest.
		if (m_OpenTimer > 0.0f)
		{
			m_OpenTimer -= Time.deltaTime;
			if (m_OpenTimer <= 0.0f)
			{
				gameObject.SetActive(false);
			}
		}
	}

	public void SetInstancePositionScaleRotation()
	{
		Vector3 position = Vector3.zero;
		for (int i = 0; i < m_ChestTiles.Count; ++i)
		{
			position += m_ChestTiles[i].transform.position;
		}
		transform.SetParent(Main.Get<cGameBoard>().transform);
		// With no tiles, Max avoids dividing by zero and the chest lands at the world origin;
		// tiles at x 0 and x 2 give x 1.
		transform.position = position / Mathf.Max(1, m_ChestTiles.Count);
		transform.rotation = Quaternion.Euler(0.0f, 0.0f, m_Orientation == eOrientation.VERTICAL ? 90.0f : 0.0f);
	}

	public void OpenChest()
	{
		m_bOpened = true;
		m_OpenTimer = m_OpenTime;
		SetTrigger("Open");

		cLevelObjective levelObjective = Main.Get<cLevelObjective>();
		levelObjective.ObjectiveCollected(eLevelObjective.TreasureChest, 1);
		levelObjective.TriggerCauldronColourChange(eLevelObjective.TreasureChest, transform);
	}

	public bool IsAnimating()
	{
		return m_OpenTimer > 0.0f;
	}

	public void HighlightTreasure(int index)
	{
		SetTrigger("Highlight");
	}

	public void Reset()
	{
		m_OpenTimer = 0.0f;
		gameObject.SetActive(true);
	}

	public void DestroyChest()
	{
		m_ChestTiles.Clear();
		m_bPartUncovered.Clear();
		Destroy(gameObject);
	}

	private void SetTrigger(string trigger)
	{
		Animator animator = GetComponentInChildren<Animator>();
		if (animator)
		{
			animator.SetTrigger(trigger);
		}
	}
}
