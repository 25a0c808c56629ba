/*
 * Serializable mirror settings that a tile reads from and writes to level XML and passes to
 * cMagicMirror.Initialise.
 */
using UnityEngine;

[System.Serializable]
public class cMagicMirrorSettings
{
	public cGem.eGemColour		m_GemColour = cGem.eGemColour.Blue;
	public cGem.eGemTypes		m_GemType = cGem.eGemTypes.Standard;
	public int					m_MatchesRequired = 3;
}
