/*
 * Fixed pool of popup score objects collected from the children at Awake, plus a colour lookup by
 * gem colour and type. GetInactiveScore returns the first inactive entry, or null when every one
 * is active; the inactive state is what marks an entry free, so the caller activates it on use.
 */
using UnityEngine;
using System.Collections.Generic;

public class cPopupScorePool : MonoBehaviour
{
	public List<cScoreColour> m_ScoreColours = new List<cScoreColour>();
	public Color m_DefaultTopColour = Color.white;
	public Color m_DefaultBottomColour = Color.white;

	private cPopupScore[] m_Scores;

	void Awake()
	{
		// Passing true includes children that are already inactive; each is initialised once and
		// deactivated so it starts free.
		m_Scores = GetComponentsInChildren<cPopupScore>(true);
		for (int i = 0; i < m_Scores.Length; ++i)
		{
			m_Scores[i].Init();
			m_Scores[i].gameObject.SetActive(false);
		}
	}

	public cPopupScore GetInactiveScore()
	{
		for (int i = 0; i < m_Scores.Length; ++i)
		{
			if (!m_Scores[i].gameObject.activeSelf)
			{
				return m_Scores[i];
			}
		}
		return null;
	}

	public Color GetTopColour(cGem.eGemColour colour, cGem.eGemTypes type)
	{
		cScoreColour scoreColour = GetScoreColour(colour, type);
		return scoreColour != null ? scoreColour.m_TopColour : m_DefaultTopColour;
	}

	public Color GetBottomColour(cGem.eGemColour colour, cGem.eGemTypes type)
	{
		cScoreColour scoreColour = GetScoreColour(colour, type);
		return scoreColour != null ? scoreColour.m_BottomColour : m_DefaultBottomColour;
	}

	private cScoreColour GetScoreColour(cGem.eGemColour colour, cGem.eGemTypes type)
	{
		// An exact colour and type match wins; otherwise the first entry of that colour in list
		// order; otherwise null, and the getters fall back to the defaults. With entries Blue/X
		// then Blue/Y, asking Blue/Y returns Blue/Y and asking Blue/Z returns Blue/X.
		cScoreColour colourMatch = null;
		for (int i = 0; i < m_ScoreColours.Count; ++i)
		{
			if (m_ScoreColours[i].m_gemColour == colour)
			{
				if (m_ScoreColours[i].m_gemType == type)
				{
					return m_ScoreColours[i];
				}
				if (colourMatch == null)
				{
					colourMatch = m_ScoreColours[i];
				}
			}
		}
		return colourMatch;
	}
}
