/*
 * Builds a level button on a map. Awake instantiates the node prefab under this object, gives the
 * level number to its star container, and sets that number as the label of the button container on
 * the container's first child.
 */
using UnityEngine;
using ElneRex.EasyEvent;

public class cMapNode : MonoBehaviour 
{
    public int m_LevelNum;
    [HideInInspector]
    public cStarContainer m_StarContainer;
    [HideInInspector]
    public cEasyButtonContainer m_EasyButtonContainer;
    public GameObject m_NodePrefab;

    public void Awake()
    {
        GameObject GO = Instantiate(m_NodePrefab);
        GO.transform.SetParent(gameObject.transform, false);
        m_StarContainer = GO.GetComponent<cStarContainer>();
        // Requires the prefab to carry a cStarContainer whose first child has a
        // cEasyButtonContainer; otherwise these lookups fail.
        m_EasyButtonContainer = m_StarContainer.transform.GetChild(0).GetComponent<cEasyButtonContainer>();
        m_StarContainer.m_LevelID = m_LevelNum;
        m_EasyButtonContainer.m_ButtonLabel_EN = m_LevelNum.ToString();
        m_EasyButtonContainer.SetLabel();
    }

    /// <summary>
    /// Draws a yellow sphere in the editor so placed nodes are visible.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
