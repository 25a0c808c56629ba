/*
 * Holds a boss level's tunable settings and round-trips them through XML. LevelExport writes each
 * field as an attribute on a new bosssetting element and appends it to the given root. LevelImport
 * reads the same attribute names back and keeps the current value for any attribute that is
 * absent. Blocker types travel as a comma-separated list of their enum integers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class cBossSettings : MonoBehaviour
{
	public eBoss				m_Type = eBoss.Potion_Master;
	public int					m_Health = 20;
	public bool					m_CanSpawnBlockers = true;
	public int					m_BlockerInitialDelay = 3;
	public int					m_BlockerDelay = 3;
	public int					m_ObjectsToStun = 5;
	public int					m_TurnsWhilstStunned = 1;
	public int					m_MaxBlockers = 5;
	public int					m_BlockersEachSpawn = 1;
	public int					m_ChanceToSpawnOnObjective = 50;
	public List<eBossBlockers>	m_BlockerType = new List<eBossBlockers>() { eBossBlockers.Ice };

	public void LevelExport(XmlDocument xmlData, XmlNode rootNode)
	{
		XmlNode settingNode = xmlData.CreateElement("bosssetting");

		// Blocker types with integer values 0 and 2 give "0,2", because a comma goes before every
		// entry but the first.
		string blockers = "";
		for (int i = 0; i < m_BlockerType.Count; ++i)
		{
			blockers += (i > 0 ? "," : "") + (int)m_BlockerType[i];
		}

		Write(xmlData, settingNode, "type", (int)m_Type);
		Write(xmlData, settingNode, "health", m_Health);
		Write(xmlData, settingNode, "canspawnblockers", m_CanSpawnBlockers);
		Write(xmlData, settingNode, "blockerinitialdelay", m_BlockerInitialDelay);
		Write(xmlData, settingNode, "blockerdelay", m_BlockerDelay);
		Write(xmlData, settingNode, "objectstostun", m_ObjectsToStun);
		Write(xmlData, settingNode, "turnsstunned", m_TurnsWhilstStunned);
		Write(xmlData, settingNode, "maxblockers", m_MaxBlockers);
		Write(xmlData, settingNode, "blockerseachspawn", m_BlockersEachSpawn);
		Write(xmlData, settingNode, "chancetospawnonobjective", m_ChanceToSpawnOnObjective);
		Write(xmlData, settingNode, "blockertypes", blockers);

		rootNode.AppendChild(settingNode);
	}

	public void LevelImport(XmlNode settingNode)
	{
		m_Type = (eBoss)ReadInt(settingNode, "type", (int)m_Type);
		m_Health = ReadInt(settingNode, "health", m_Health);
		// bool.Parse accepts the True/False text that ToString wrote on export, and any other text
		// throws.
		if (settingNode.Attributes["canspawnblockers"] != null)
		{
			m_CanSpawnBlockers = bool.Parse(settingNode.Attributes["canspawnblockers"].InnerText);
		}
		m_BlockerInitialDelay = ReadInt(settingNode, "blockerinitialdelay", m_BlockerInitialDelay);
		m_BlockerDelay = ReadInt(settingNode, "blockerdelay", m_BlockerDelay);
		m_ObjectsToStun = ReadInt(settingNode, "objectstostun", m_ObjectsToStun);
		m_TurnsWhilstStunned = ReadInt(settingNode, "turnsstunned", m_TurnsWhilstStunned);
		m_MaxBlockers = ReadInt(settingNode, "maxblockers", m_MaxBlockers);
		m_BlockersEachSpawn = ReadInt(settingNode, "blockerseachspawn", m_BlockersEachSpawn);
		m_ChanceToSpawnOnObjective = ReadInt(settingNode, "chancetospawnonobjective", m_ChanceToSpawnOnObjective);

		if (settingNode.Attributes["blockertypes"] != null)
		{
			// The list is cleared only when the attribute exists, so a missing attribute keeps the
			// current list. An empty attribute leaves the list empty because RemoveEmptyEntries
			// drops the blank piece.
			m_BlockerType.Clear();
			string[] blockers = settingNode.Attributes["blockertypes"].InnerText.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < blockers.Length; ++i)
			{
				m_BlockerType.Add((eBossBlockers)int.Parse(blockers[i]));
			}
		}
	}

	private static int ReadInt(XmlNode node, string name, int defaultValue)
	{
		// An absent attribute falls back to the caller's current value, while present but
		// non-numeric text makes int.Parse throw.
		return node.Attributes[name] != null ? int.Parse(node.Attributes[name].InnerText) : defaultValue;
	}

	private static void Write(XmlDocument xmlData, XmlNode node, string name, object value)
	{
		XmlAttribute attribute = xmlData.CreateAttribute(name);
		// value arrives as object, so ints, bools and the blocker string each go through their own
		// ToString.
		attribute.Value = value.ToString();
		node.Attributes.Append(attribute);
	}
}
