/*
 * Name, ID and avatar of a social player, set once in the constructor, plus two lists of extra IDs
 * that only grow and hold no duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

public class cSocialPlayerData
{
	string m_ID;
	string m_FirstName;
	string m_LastName;
	Texture2D m_Avatar;
	List<string> m_AdditionalIDs = new List<string>();
	List<string> m_SoomlaUIDs = new List<string>();

	public cSocialPlayerData(string id, string firstName, string lastName, Texture2D avatar, bool avatarDirty)
	{
		m_ID = id;
		m_FirstName = firstName;
		m_LastName = lastName;
		m_Avatar = avatar;
	}

	public string ID
	{
		get { return m_ID; }
	}

	public string FirstName
	{
		get { return m_FirstName; }
	}

	public string LastName
	{
		get { return m_LastName; }
	}

	public string FullName
	{
		// Trimmed so a missing first or last name leaves no stray space: "Ann" and "" give "Ann".
		get { return (m_FirstName + " " + m_LastName).Trim(); }
	}

	public Texture2D Avatar
	{
		get { return m_Avatar; }
	}

	public List<string> AdditionalIDs
	{
		// Returns the stored list itself, not a copy.
		get { return m_AdditionalIDs; }
	}

	public void AddAdditionalId(string id)
	{
		// A linear Contains check keeps entries unique.
		if (!m_AdditionalIDs.Contains(id))
		{
			m_AdditionalIDs.Add(id);
		}
	}

	public bool ContainsAdditionalId(string id)
	{
		return m_AdditionalIDs.Contains(id);
	}

	public void AddSoomlaUID(string soomlaUID)
	{
		if (!m_SoomlaUIDs.Contains(soomlaUID))
		{
			m_SoomlaUIDs.Add(soomlaUID);
		}
	}
}
