/*
 * Shows up to three star objects for a level, building any missing ones from m_StarTemplate. On
 * enable, in high-score mode or when a fixed level is set, it reads the saved star count for
 * m_LevelID or for the level to load. Otherwise it uses the star count of the puzzle just played.
 * Invoke index 0 makes m_LevelID the level to load.
 */
using UnityEngine;
using System.Collections.Generic;
using ElneRex.EasyEvent;

public class cStarContainer : InvokableListenerBehaviour
{
	public enum ScoreType
	{
		LastScore,
		HighScore
	}
	/// <summary>
	/// -1 means follow the level manager's level to load instead of a fixed level.
	/// </summary>
	public int m_LevelID = -1;
	public ScoreType m_StarCountType;
	
	public int m_CurrentStarsCount { get; private set; }
	public Transform[] m_Stars;
	public GameObject m_StarTemplate;

	
	public override void GetInvokeDescriptions( List< string > reference )
	{
		reference.Add("On Prepare Level");
	}
	
	public override void Invoke( int index )
	{
		if(index == 0)
			PrepareLevel();
	}
	
	void InitStar(int index)
	{
		// An array shorter than three is replaced by a new empty one, dropping any stars assigned
		// to it.
		if(m_Stars == null || m_Stars.Length < 3)
		{
			m_Stars = new Transform[3];
		}
		
		if(m_Stars[index] == null)
		{
			GameObject newStar = (GameObject)GameObject.Instantiate(m_StarTemplate);
			m_Stars[index] = newStar.transform;
			m_Stars[index].transform.SetParent(transform);
			// Places stars at x = -20, 0 and 20 for indices 0, 1 and 2, all at y = 20.
			m_Stars[index].transform.localPosition = Vector2.right * (-20f + 20f*index) + Vector2.up * 20;
			m_Stars[index].transform.localScale = Vector3.one;
			m_Stars[index].gameObject.SetActive(false);
			m_Stars[index].name = "STAR_"+index;
		}
	}
	
	int GetLevel()
	{
		return m_LevelID == -1 ? ElneRex.Main.Get<ElneRex.cLevelManager>().m_LevelToLoad : m_LevelID;
	}
	
	int RestoreStars()
	{
		if(ElneRex.Main.Get<cBackupManager>() != null)
			return ElneRex.Main.Get<cBackupManager>().RestoreStars(GetLevel());
		
		return 0;
	}
	
	void DisplayStars(int amount)
	{
		for(int i = 0 ; i < 3 ; i++)
		{
			if(m_Stars != null && i < m_Stars.Length && m_Stars[i] != null)
				m_Stars[i].gameObject.SetActive(false);
			InitStar(i);
			// Star i shows when amount exceeds i, so an amount of 2 shows stars 0 and 1.
			m_Stars[i].gameObject.SetActive(amount > i);
		}
		
		m_CurrentStarsCount = amount;
	}
	
	void OnEnable()
	{
		Refresh();
	}
	
	public void Refresh()
	{
		if(m_StarCountType == ScoreType.HighScore || m_LevelID != -1) //map level completed
		{
            DisplayStars ( RestoreStars () );
		}
		else if(ElneRex.Main.Get<cPuzzleManager>() != null) //solved the last puzzle and prepared it
		{
			DisplayStars(ElneRex.Main.Get<cPuzzleManager>().ScoreManager.m_CurrentStars);
		}
	}
	
	public void PrepareLevel()
	{
		ElneRex.Main.Get<ElneRex.cLevelManager>().SetLevelToLoadID(m_LevelID);
	}
}
