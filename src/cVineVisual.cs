/*
 * Serializable settings for a vine mesh with one scale and a leaf mesh with a scale range.
 */
using UnityEngine;

[System.Serializable]
public class cVineVisualSetting
{
	public GameObject m_Mesh;
	public float m_Scale = 1f;
	public cVineVisualSetting()
	{
		
	}
}

[System.Serializable]
public class cVineLeafVisualSetting
{
	public GameObject m_Mesh;
	public float m_MinScale = 1f;
	public float m_MaxScale = 1f;
	public cVineLeafVisualSetting()
	{
		
	}
}
