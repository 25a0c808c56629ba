/*
 * On enable, fills the description text and icon for the level about to load. It uses the entry at
 * the matching index in m_Levels, m_Descriptions and m_Icons, or the defaults when the level is
 * not listed.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class cPreChallengeDescriptions : MonoBehaviour {


	public string m_DefaultDescription;

	string m_Translation;

	public TextMeshProUGUI m_DescriptionText;

	public Image m_LevelIcon;

	public Sprite m_DefaultIcon;

	public List<string> m_Descriptions;

	public List<int> m_Levels;


	public List<Sprite> m_Icons;


	void OnEnable()
	{
		int tCurrentLevel = ElneRex.Main.Get<ElneRex.cLevelManager>().m_LevelToLoad;

		int tIndex = m_Levels.FindIndex(x => x == tCurrentLevel);

		if (tIndex == -1) 
		{

			SetTranslation(m_DefaultDescription);
			m_LevelIcon.sprite = m_DefaultIcon;
		} 
		else 
		{
			SetTranslation (m_Descriptions [tIndex]);
			m_LevelIcon.sprite = m_Icons [tIndex];
		}
	}

	/// <summary>
	/// Treats the label as a localisation term. It falls back to the raw label when no translation
	/// exists, and to empty text for an empty label.
	/// </summary>
	void SetTranslation(string label)
	{
		if (!string.IsNullOrEmpty (label)) 
		{
			if (I2.Loc.LocalizationManager.TryGetTermTranslation (label, out m_Translation, false))
				m_DescriptionText.text = m_Translation;
			else 
			{
				m_DescriptionText.text = label;
			}
		} 
		else 
		{
			m_DescriptionText.text = string.Empty;
		}
	}
}
