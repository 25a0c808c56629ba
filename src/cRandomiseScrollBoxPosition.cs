/*
 * Shuffles a range of this object's children on enable. Start caches the child order once.
 * OnEnable then moves each cached child in the inclusive range to a random sibling index within
 * that range.
 */
using UnityEngine;
using System.Collections.Generic;

public class cRandomiseScrollBoxPosition : MonoBehaviour
{
	public bool m_RandomiseOrder = true;
	[Tooltip("This is zero based, so if it's the 4th element, enter '3'")]
	public int m_FirstElementToRandomise = 3;
	[Tooltip("This is zero based, so if it's the 4th element, enter '3'")]
	public int m_LastElementToRandomise = 5;

	private List< Transform > m_OriginalOrder = new List<Transform>();

	void Start() 
	{
		if(m_RandomiseOrder && m_OriginalOrder.Count == 0)
		{
			int ChildCount = transform.childCount;

			m_OriginalOrder.Capacity = ChildCount;

			//cache original elements
			for (int i=0; i < ChildCount; ++i) 
			{
				m_OriginalOrder.Add(transform.GetChild(i));
			}
		}
	}
	
	void OnEnable () 
	{
		// OnEnable runs before Start on first activation, so the cache is still empty then and
		// shuffling begins on the next enable.
		if(m_RandomiseOrder && m_OriginalOrder.Count > 0)
		{
			//Cap the last element if it's beyond the bounds of the elements available
			if(m_LastElementToRandomise >= m_OriginalOrder.Count)
			{
				m_LastElementToRandomise = m_OriginalOrder.Count-1;
			}

			// The range is inclusive: first 3 and last 5 give three moves, each to an index from 3
			// to 5.
			int DecorationCount = m_LastElementToRandomise-m_FirstElementToRandomise+1;

			for (int i=0; i < DecorationCount; ++i) 
			{
				//random index we want to select
				int RandomIndex = Random.Range(m_FirstElementToRandomise, m_LastElementToRandomise+1);
				m_OriginalOrder[m_FirstElementToRandomise+i].SetSiblingIndex(RandomIndex);
			}
		}
	}
}
