/*
 * Serializable holder of an ordered list of AI play styles, empty by default.
 */
using System.Collections.Generic;

[System.Serializable]
public class cAIManagerSettings
{
	public List<eAIPlayStyle> m_AIPlayStyles = new List<eAIPlayStyle>();
}
