/*
 * Pairs a gem colour and type with a top and bottom colour.
 */
using UnityEngine;

[System.Serializable]
public class cScoreColour
{
    public cGem.eGemColour m_gemColour;
    public cGem.eGemTypes m_gemType;
    public Color m_TopColour;
    public Color m_BottomColour;
}
