/*
 * Loads the XML for the chosen level from Resources at "Levels/Level" plus its id, then hands the
 * parsed document to the board, the objective and the AI settings, and notifies listeners.
 */
using UnityEngine;
using System.Xml;

namespace ElneRex
{
	public class cLevelManager : cBaseListenerManager
	{
		public int m_LevelToLoad = 1;

		public void SetLevelToLoadID(int levelID)
		{
			m_LevelToLoad = levelID;
		}

		public bool IsLevelValid(int levelID)
		{
			return Resources.Load<TextAsset>(GetLevelPath(levelID)) != null;
		}

		public void ImportLevel()
		{
			string levelPath = GetLevelPath(m_LevelToLoad);
			TextAsset levelFile = Resources.Load<TextAsset>(levelPath);
			// A missing file or an XML parse error is reported to analytics, and the method
			// returns without importing anything or notifying listeners.
			if (levelFile == null)
			{
				Main.Get<cAnalyticsManager>().LevelXMLError(levelPath, "Level file not found");
				return;
			}

			XmlDocument xmlData = new XmlDocument();
			try
			{
				xmlData.LoadXml(levelFile.text);
			}
			catch (XmlException e)
			{
				Main.Get<cAnalyticsManager>().LevelXMLError(levelPath, e.Message);
				return;
			}

			Main.Get<cGameBoard>().LevelImport(xmlData);
			Main.Get<cLevelObjective>().LevelImport(xmlData);
			Main.Get<cPuzzleManager>().AIManager.ImportAISettings(xmlData);

			NotifyListeners();
		}

		private static string GetLevelPath(int levelID)
		{
			return "Levels/Level" + levelID;
		}
	}
}
