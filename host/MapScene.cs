using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The map part of MainScene: the level nodes under cMapVisualRoot, the player's avatar, the sticker-book and mail
	// buttons, the lives labels, the area-unlocked popup, the pre-level description and the debug panel.
	public static class MapScene
	{
		public const int LIVES = 0;
		public const int LIVES_CAP = 5;
		public const int LIVES_SPAN = 5;
		public const int AREA_POPUP = 30;
		public static readonly int[] UnlockPoints = { 3, 10 };

		public static void Build(GameObject root, GameObject puzzleScreen, GameObject map)
		{
			Lives(root, map);

			cMapVisualRoot visual = map.AddComponent<cMapVisualRoot>();
			visual.m_LevelsRoot = Scene.Add("Levels", map).transform;
			visual.m_DailyPlayButton = Scene.Add("DailyPlayButton", map);
			visual.m_DailyPlayCheckEvent = Scene.Button(map, "DailyPlayCheck");
			visual.m_StickerBookButton = Badged(map, "StickerBookButton");
			visual.m_MailButton = Badged(map, "MailButton");

			// A node's prefab: its stars, and as first child the button that prepares its level, spends a life and starts it.
			GameObject node = Scene.Template("MapNode");
			cStarContainer stars = node.AddComponent<cStarContainer>();
			stars.m_StarCountType = cStarContainer.ScoreType.HighScore;
			stars.m_StarTemplate = Scene.Template("MapStar");
			GameObject button = Scene.Add("Button", node);
			cEvent spend = Scene.ModifyCurrency(LIVES, button, -1f);
			cEasyButtonContainer nodeButton = button.AddComponent<cEasyButtonContainer>();
			nodeButton.m_ContentTemplate = Scene.Template("NodeButton");
			nodeButton.m_ContentTemplate.AddComponent<Button>();
			Scene.Label(nodeButton.m_ContentTemplate, "Label", cDynamicLabel.eDynamicVariable.None).m_AlwaysUpdate = false;
			nodeButton.m_EventContainer = Scene.Button(node, "OnPress", Scene.Invoke(stars, 0), spend, Scene.SetContext(Scene.PUZZLE), Scene.Event(eEventType.General_ResetLevelProgress, 0));
			for (int level = 1; level < 100; ++level)
			{
				if (!Main.Get<cLevelManager>().IsLevelValid(level))
				{
					continue;
				}
				GameObject place = Scene.Add("Node" + level, visual.m_LevelsRoot.gameObject);
				place.transform.localPosition = new Vector3(level, 0f, 0f);
				cMapNode mapNode = place.AddComponent<cMapNode>();
				mapNode.m_LevelNum = level;
				mapNode.m_NodePrefab = node;
			}

			GameObject player = Scene.Add("Player", map);
			player.AddComponent<cMapAvatar>();
			visual.m_PlayerPosition = player.AddComponent<cPlayerPosition>();
			visual.m_PlayerPosition.m_IconSpeed = 10f;

			// When the map shows: the locks refresh from the saved progress, the avatar walks to a newly opened node, the
			// area-unlocked popup shows once per unlock point.
			GameObject area = Scene.Template("AreaUnlocked");
			Scene.Button(area, "OkButton", Scene.Show(AREA_POPUP, false));
			cElementContainer areaPopup = Scene.Popup(root, "AreaUnlockedPopup", AREA_POPUP, area, 1 << Scene.MAP);
			cAreaUnlockedPopupCondition unlocked = map.AddComponent<cAreaUnlockedPopupCondition>();
			unlocked.m_UnlockPoints = UnlockPoints;
			cEvent walk = Wait(visual.m_PlayerPosition, Scene.Button(map, "AnimateAvatar", Scene.Invoke(visual.m_PlayerPosition, 0), Scene.InvokeAndWait(visual.m_PlayerPosition, 1), Scene.Invoke(visual.m_PlayerPosition, 2)), Scene.Button(map, "NoWalk"));
			// (the short wait lets the dirty lock refresh run in cMapManager's next Update)
			cEventContainer shown = Scene.Button(map, "OnMapShown", Scene.Event(eEventType.General_RefreshMapNodes, 0), Scene.Delay(0.1f), walk, Scene.Condition(unlocked, areaPopup));
			shown.gameObject.AddComponent<cOnEnable>().m_OnEnableEvent = shown;

			// The debug panel: each button invokes its tool; after a refresh of the locks the avatar walks as when the map shows.
			GameObject debug = Scene.Add("DebugPanel", map);
			Scene.Add("GiveCoins", debug).AddComponent<cGiveCoinsDebug>();
			Scene.Add("ResetProgress", debug).AddComponent<cResetProgress>();
			cUnlockAllLevels unlockAll = Scene.Add("UnlockAll", debug).AddComponent<cUnlockAllLevels>();
			Scene.Button(debug, "UnlockAllLevels", Scene.Invoke(unlockAll, 0), walk);
			Scene.Button(debug, "RefreshMapNodes", Scene.Event(eEventType.General_RefreshMapNodes, 0), Scene.Delay(0.1f), walk);
			Scene.Button(debug, "RefillLives", Scene.Event(eEventType.General_ResetCurrencyValue, LIVES));

			// The pre-level description on the puzzle screen, for the level being prepared.
			GameObject pre = Scene.Add("PreChallenge", puzzleScreen);
			cPreChallengeDescriptions descriptions = pre.AddComponent<cPreChallengeDescriptions>();
			descriptions.m_DescriptionText = Scene.Add("Description", pre).AddComponent<TextMeshProUGUI>();
			descriptions.m_LevelIcon = Scene.Add("Icon", pre).AddComponent<Image>();
			descriptions.m_DefaultDescription = "Collect the objectives";
			descriptions.m_Levels = new List<int>(new int[] { 3, 8, 10 });
			descriptions.m_Descriptions = new List<string>(new string[] { "Break the ice and the cobwebs", "Watch out for the naughty imps", "Defeat the dragon" });
			descriptions.m_Icons = new List<Sprite>(new Sprite[] { null, null, null });
		}

		// Lives: full at the start, capped, one more each LIVES_SPAN seconds of real time; their label and its timer.
		static void Lives(GameObject root, GameObject map)
		{
			cCurrencyManager.CurrencyData lives = root.transform.Find("CurrencyManager").GetComponent<cCurrencyManager>().m_CurrencyData[LIVES];
			lives.m_IsTimer = true;
			lives.m_StartMaxed = true;
			lives.m_HardCapped = true;
			lives.m_MaxValueAmount = LIVES_CAP;
			lives.m_MinRewardSpanSecs = LIVES_SPAN;
			lives.m_MaxRewardSpanSecs = LIVES_SPAN;
			cDynamicLabel label = Scene.Label(map, "Lives", cDynamicLabel.eDynamicVariable.CurrencyValue);
			label._VariableIndex = LIVES;
			cLivesIncreasedEvent increased = label.gameObject.AddComponent<cLivesIncreasedEvent>();
			increased.m_EventContainer_LivesChanged = Scene.Button(map, "OnLivesIncreased");
			cDynamicLabel timer = Scene.Label(map, "LivesTimer", cDynamicLabel.eDynamicVariable.CurrencyTimer);
			timer._VariableIndex = LIVES;
			timer._Caption = "Full";
		}

		// A map button whose content holds the badge (cDynamicObject's target) that cMapVisualRoot switches on and off.
		static cEasyButtonContainer Badged(GameObject map, string name)
		{
			cEasyButtonContainer button = Scene.Add(name, map).AddComponent<cEasyButtonContainer>();
			button.m_ContentTemplate = Scene.Template(name + "Content");
			button.m_ContentTemplate.AddComponent<Button>();
			button.m_ContentTemplate.AddComponent<Animator>();
			button.m_ContentTemplate.AddComponent<cDynamicObject>()._TargetObject = Scene.Add("Badge", button.m_ContentTemplate).transform;
			return button;
		}

		// A fork that waits: the first or the second target runs, and the sequence goes on when it is done.
		static cEvent Wait(Component fork, Component then, Component otherwise)
		{
			cEvent e = Scene.Event(eEventType.Visual_Condition_Wait, 0);
			e.m_TargetComponent = new Component[] { fork, then, otherwise };
			e.m_TargetFieldIndex = new int[] { 0, 0, 0 };
			return e;
		}
	}
}
