/*
 * Builds the puzzle side of the scene that Scene.Build hands over while the root is still
 * inactive. It puts the puzzle managers on the root and links them through cPuzzleManager's
 * fields, then fills the gem pools, gem materials, effect slots, booster curves, screen labels and
 * win/lose popups. After that it hands the same root, screens and manager to the board, booster,
 * map, meta, tutorial and services builders. Objects made with Scene.Template are prefabs held
 * under the inactive holder. PopupAnimation is the timer that switches a shown popup text off
 * again.
 */
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using ElneRex.EasyUI.Effects;
using TMPro;
using UnityEngine;

namespace Host
{
	// The puzzle part of MainScene: managers with the fields the scene sets, board/gem/tile templates, labels, popups.
	public static class PuzzleScene
	{
		/// <summary>
		/// Element numbers: a Show event carries this number, and Popup sets the matching
		/// container's m_ElementIndex to it.
		/// </summary>
		public const int WIN_POPUP = 10;
		public const int LOSE_POPUP = 11;

		public static void Build(GameObject root, GameObject puzzleScreen, GameObject map)
		{
			GameObject puzzle = Scene.Add("Puzzle", root);
			// The puzzle object gets its cContextMap before the other managers are added, so it is
			// tied to the puzzle context (mask 1 << PUZZLE).
			cPuzzleManager pm = puzzle.AddComponent<cPuzzleManager>();
			InContext(puzzle);
			pm.GemManager = puzzle.AddComponent<cGemManager>();
			pm.GemMachine = puzzle.AddComponent<cGemMachine>();
			pm.MatchManager = puzzle.AddComponent<cMatchManager>();
			pm.CobwebManager = puzzle.AddComponent<cCobwebManager>();
			pm.VineManager = Scene.Add("VineManager", root).AddComponent<cVineManager>();
			pm.GameTextManager = Scene.Add("GameTextManager", root).AddComponent<cGameTextManager>();
			pm.ScoreManager = Scene.Add("ScoreManager", root).AddComponent<cScoreManager>();
			pm.MoveManager = Scene.Add("MoveManager", root).AddComponent<cMoveManager>();
			// An event container with one empty "On Press" list, for the move manager to fire
			// while it waits for input.
			pm.MoveManager.m_WaitingForInputEvents = Scene.Button(root, "WaitingForInput");
			pm.BossManager = Scene.Add("BossManager", root).AddComponent<cBossManager>();
			pm.AIManager = Scene.Add("AIManager", root).AddComponent<cAIManager>();
			pm.AIManager.m_ManagerSettings = new cAIManagerSettings();
			Scene.Add("Analytics", root).AddComponent<cAnalyticsManager>().m_Interface = Scene.Add("AnalyticsInterface", root).AddComponent<AnalyticsInterface>();

			cFxManager fx = Scene.Add("FxManager", root).AddComponent<cFxManager>();
			fx.m_Effects = new List<cEffectEntry>();
			// One entry per eEffects value from 0 through Vine_Cleared inclusive, so the list
			// holds Vine_Cleared + 1 entries, indexed by effect number, each with an empty event
			// list.
			for (int i = 0; i <= (int)eEffects.Vine_Cleared; ++i)
			{
				cEffectEntry entry = new cEffectEntry();
				entry.m_EventList = new cEasyEventList();
				fx.m_Effects.Add(entry);
			}

			Gems(pm.GemManager, root);
			GameObject clearAll = Scene.Template("ClearAll");
			pm.MatchManager.m_ClearAllTemplate = clearAll.AddComponent<cClearAll>();

			cGameBoard board = Scene.Add("GameBoard", root).AddComponent<cGameBoard>();
			board.m_TilePrefab = Scene.Template("Tile").AddComponent<cTile>();

			GameObject objectives = Scene.Add("LevelObjective", root);
			objectives.AddComponent<cGemSpawnSettings>();
			objectives.AddComponent<cIngredientSpawnSettings>();
			objectives.AddComponent<cImpSpawnSettings>();
			objectives.AddComponent<cLavaImpSpawnSettings>();
			// The objective object gets the same puzzle context map, added after its spawn
			// settings.
			InContext(objectives);
			cLevelObjective levelObjective = objectives.AddComponent<cLevelObjective>();
			levelObjective.m_EndLevelBonuses = objectives.AddComponent<cEndLevelBonuses>();
			levelObjective.m_OnFirstMove = Scene.Button(root, "OnFirstMove");
			levelObjective.m_OnObjectiveCompleted = Scene.Button(root, "OnObjectiveCompleted");
			// PromptScene later finds this container by name and appends its rate-me queue event
			// to field 0, so a win shows this popup and then queues the rate-me.
			levelObjective.m_OnLevelSuccess = Scene.Button(root, "OnLevelSuccess", Scene.Show(WIN_POPUP, true));
			levelObjective.m_OnNoMoves = Scene.Button(root, "OnNoMoves", Scene.Show(LOSE_POPUP, true));

			Boosters(Scene.Add("BoosterManager", root).AddComponent<cBoosterManager>());

			// The puzzle screen: labels, objectives, the score popups.
			cPuzzleVisualRoot visual = puzzleScreen.AddComponent<cPuzzleVisualRoot>();
			visual.m_PreLevelObjectives = Scene.Add("PreLevelObjectives", puzzleScreen).transform;
			GameObject popups = Scene.Add("PopupScores", puzzleScreen);
			// Eight pooled score popups, each with a TextMeshPro child, an Animation and a
			// cPopupScore.
			for (int i = 0; i < 8; ++i)
			{
				GameObject popup = Scene.Add("PopupScore", popups);
				Scene.Add("Text", popup).AddComponent<TextMeshProUGUI>();
				popup.AddComponent<Animation>();
				popup.AddComponent<cPopupScore>();
			}
			visual.m_PopupScorePool = popups.AddComponent<cPopupScorePool>();
			visual.m_PopupTextVisualRoot = Scene.Add("PopupTexts", puzzleScreen).transform;
			// The array index is the cGameTextManager.eTextTypes value. For each non-null entry, a
			// template named after that enum value is made, so index 1 gives a template holding
			// "Magical!". Index 0 adds null, which keeps each list slot at its enum number.
			string[] texts = { null, "Magical!", "Shuffle!", "Level Complete!", "Enchanting!", "Spellbinding!" };
			for (int i = 0; i < texts.Length; ++i)
			{
				RectTransform text = null;
				if (texts[i] != null)
				{
					GameObject popup = Scene.Template(((cGameTextManager.eTextTypes)i).ToString());
					text = popup.AddComponent<RectTransform>();
					popup.AddComponent<TextMeshProUGUI>().text = texts[i];
					popup.AddComponent<PopupAnimation>();
				}
				pm.GameTextManager.m_PopupTextTemplates.Add(text);
			}
			// Combo limits pair by position: the second entry gets limit 5 and the Enchanting
			// text.
			int[] combos = { 3, 5, 7 };
			cGameTextManager.eTextTypes[] comboTexts = { cGameTextManager.eTextTypes.Magical, cGameTextManager.eTextTypes.Enchanting, cGameTextManager.eTextTypes.Spellbinding };
			for (int i = 0; i < combos.Length; ++i)
			{
				ComboSetting combo = new ComboSetting();
				combo.m_Limit = combos[i];
				combo.m_Text = comboTexts[i];
				pm.GameTextManager.m_ComboLimits.Add(combo);
			}
			Scene.Label(puzzleScreen, "Level", cDynamicLabel.eDynamicVariable.PreparedLevelTitleAndID);
			Scene.Label(puzzleScreen, "Score", cDynamicLabel.eDynamicVariable.Score);
			Scene.Label(puzzleScreen, "Moves", cDynamicLabel.eDynamicVariable.Moves);
			Objectives(puzzleScreen);

			// Result popups, shown by the level's own events.
			GameObject win = Scene.Template("LevelComplete");
			Scene.Label(win, "FinalScore", cDynamicLabel.eDynamicVariable.Score);
			cStarContainer stars = Scene.Add("Stars", win).AddComponent<cStarContainer>();
			stars.m_StarTemplate = Scene.Template("Star");
			// Retry hides the win popup, then fires General_ResetLevelProgress. Map hides it, then
			// switches to the map context.
			Scene.Button(win, "RetryButton", Scene.Show(WIN_POPUP, false), Scene.Event(eEventType.General_ResetLevelProgress, 0));
			Scene.Button(win, "MapButton", Scene.Show(WIN_POPUP, false), Scene.SetContext(Scene.MAP));
			// Masked to the puzzle context, 1 << 1 = 2, and hidden until OnLevelSuccess shows
			// element WIN_POPUP.
			Scene.Popup(root, "WinPopup", WIN_POPUP, win, 1 << Scene.PUZZLE);
			GameObject lose = Scene.Template("OutOfMoves");
			Scene.Button(lose, "RetryButton", Scene.Show(LOSE_POPUP, false), Scene.Event(eEventType.General_ResetLevelProgress, 0));
			Scene.Button(lose, "MapButton", Scene.Show(LOSE_POPUP, false), Scene.SetContext(Scene.MAP));
			Scene.Popup(root, "LosePopup", LOSE_POPUP, lose, 1 << Scene.PUZZLE);

			// These builders run after the managers, board and screens exist, because they take
			// pm, board, puzzleScreen and map as built above.
			BoardPieces.Build(root, puzzleScreen, pm, board);
			BoosterScene.Build(root, puzzleScreen, map, pm);
			// The map: a node per level file, whose button prepares its level, switches to the puzzle and starts it.
			MapScene.Build(root, puzzleScreen, map);
			MetaScene.Build(root, map);
			TutorialScene.Build(root, puzzleScreen, pm);
			ServicesScene.Build(root, puzzleScreen, map);
		}

		static void InContext(GameObject go)
		{
			// The mask has one bit per context: PUZZLE is 1, so the mask is 2.
			go.AddComponent<cContextMap>().m_Context = 1 << Scene.PUZZLE;
		}

		static void Objectives(GameObject parent)
		{
			// The regular template holds a count text and a tick. The boss template shows the boss
			// health through a label that keeps updating.
			cObjectiveVisualContainer container = Scene.Add("Objectives", parent).AddComponent<cObjectiveVisualContainer>();
			GameObject template = Scene.Template("Objective");
			template.AddComponent<RectTransform>();
			cObjectiveText text = Scene.Add("Count", template).AddComponent<cObjectiveText>();
			text.m_Text = text.gameObject.AddComponent<TextMeshProUGUI>();
			text.m_FinishedTick = Scene.Add("Tick", template).AddComponent<RectTransform>();
			container.m_ObjectiveTemplate = template.AddComponent<cObjectiveVisual>();
			GameObject boss = Scene.Template("BossObjective");
			boss.AddComponent<RectTransform>();
			Scene.Label(boss, "BossHealth", cDynamicLabel.eDynamicVariable.BossHealth);
			container.m_ObjectiveBossTemplate = boss.AddComponent<cObjectiveVisual>();
			// One null sprite and a scale of 1 per eLevelObjective value below Count, so both
			// lists are indexed by objective number.
			for (int i = 0; i < (int)eLevelObjective.Count; ++i)
			{
				container.m_Sprites.Add(null);
				container.m_SpriteScales.Add(1f);
			}
		}

		static void Gems(cGemManager gems, GameObject root)
		{
			// Separate parent transforms for the gem, collected-gem, collected-ice, thrown-blocker
			// and ingredient pools.
			gems.m_MainPool = Scene.Add("MainPool", root).transform;
			gems.m_CollectedPool = Scene.Add("CollectedPool", root).transform;
			gems.m_CollectedIcePool = Scene.Add("CollectedIcePool", root).transform;
			gems.m_ThrownBlockerPool = Scene.Add("ThrownBlockerPool", root).transform;
			gems.m_IngredientPool = Scene.Add("IngredientPool", root).transform;

			// The gem prefab: collider for touches, an animator whose finished states fall back to idle.
			GameObject gem = Scene.Template("Gem");
			gem.AddComponent<BoxCollider>();
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			// The controller's finished states return to Gem Idle, while Idle, Inactive and Hint
			// keep looping.
			controller.exitState = "Gem.Gem Idle";
			controller.loopingStates.AddRange(new string[] { "Gem.Gem Idle", "Gem.Gem Inactive", "Gem.Gem Hint" });
			gem.AddComponent<Animator>().runtimeAnimatorController = controller;
			GameObject sprite = Scene.Add("Gem Sprite", gem);
			sprite.AddComponent<MeshRenderer>();
			GameObject rainbow = Scene.Add("Rainbow(Clone)", sprite);
			rainbow.AddComponent<cRainbow>();
			Scene.Add("bottle_bone", Scene.Add("Rainbow_Snitch", rainbow));
			cGem template = gem.AddComponent<cGem>();
			template.m_GemSprite = sprite;
			// Moves ease in and out over 0.3 s. The replacing vertical curve stays at 0. The
			// combine curve rises linearly from 0 to 1 over 1 s.
			template.m_MoveStyle = AnimationCurve.EaseInOut(0f, 0f, 0.3f, 1f);
			template.m_ReplacingVerticalCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
			template.m_MatchedCombineCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			gems.m_GemTemplate = template;

			GameObject collected = Scene.Template("CollectedGem");
			Scene.Add("Mesh", collected).AddComponent<MeshRenderer>();
			gems.m_CollectedGemTemplate = collected.AddComponent<cCollectedGem>();
			gems.m_CollectedIceTemplate = Scene.Template("CollectedIce").AddComponent<cCollectedIce>();
			GameObject thrown = Scene.Template("ThrownBlocker");
			Scene.Add("Mesh", thrown).AddComponent<MeshRenderer>();
			gems.m_ThrownBlockerTemplate = thrown.AddComponent<cThrownBlocker>();

			// One cGemSettings for each colour below Any, named after the colour, with five blank
			// materials for the standard gem and its special types.
			for (int i = 0; i < (int)cGem.eGemColour.Any; ++i)
			{
				cGemSettings settings = new cGemSettings();
				settings.m_Colour = (cGem.eGemColour)i;
				settings.m_Name = settings.m_Colour.ToString();
				settings.m_Standard = Scene.Material();
				settings.m_RowClear = Scene.Material();
				settings.m_ColumnClear = Scene.Material();
				settings.m_DiagonalClear = Scene.Material();
				settings.m_Bomb = Scene.Material();
				gems.m_GemSettings.Add(settings);
			}
			gems.m_ClearAllOfColour = Scene.Material();
			// Match shapes map to specials: four in a row horizontally gives a row clear, four
			// vertically gives a column clear, five gives clear-all-of-colour, and a square, L or
			// T gives a bomb.
			gems.m_FourInARowHorizontalSpecial = cGem.eGemTypes.RowClear;
			gems.m_FourInARowVerticalSpecial = cGem.eGemTypes.ColumnClear;
			gems.m_FiveInARowSpecial = cGem.eGemTypes.ClearAllOfColour;
			gems.m_SquareSpecial = cGem.eGemTypes.Bomb;
			gems.m_LShapeSpecial = cGem.eGemTypes.Bomb;
			gems.m_TShapeSpecial = cGem.eGemTypes.Bomb;
		}

		static void Boosters(cBoosterManager boosters)
		{
			GameObject root = boosters.gameObject;
			// Booster objects start inactive. The colour-clear booster reuses cPieceClearBoost
			// with m_ClearColour set.
			boosters.m_PieceClearBoost = Scene.Inactive("PieceClearBoost", root).AddComponent<cPieceClearBoost>();
			boosters.m_ColourClearBoost = Scene.Inactive("ColourClearBoost", root).AddComponent<cPieceClearBoost>();
			boosters.m_ColourClearBoost.m_ClearColour = true;
			boosters.m_RowClearBoost = Scene.Inactive("RowClearBoost", root).AddComponent<cRowClearBoost>();
			boosters.m_ColumnClearBoost = Scene.Inactive("ColumnClearBoost", root).AddComponent<cColumnClearBoost>();
			// Eight unlock levels, all 0.
			boosters.m_UnlockLevels = new List<int>(new int[] { 0, 0, 0, 0, 0, 0, 0, 0 });

			// The broom, firework and wand paths: one second across the board.
			boosters.m_RowClearBoost.m_MoveCurve = AnimationCurve.Linear(0f, 0f, 1f, 12f);
			// The column booster uses the same 0 to 12 path over 1 s, with both scale curves held
			// at 1.
			boosters.m_ColumnClearBoost.m_MoveCurve = AnimationCurve.Linear(0f, 0f, 1f, 12f);
			boosters.m_ColumnClearBoost.m_ScaleCurveX = AnimationCurve.Linear(0f, 1f, 1f, 1f);
			boosters.m_ColumnClearBoost.m_ScaleCurveY = AnimationCurve.Linear(0f, 1f, 1f, 1f);
			// Both wands share the same curves: position rises from 0 to 1 over 0.5 s, the offset
			// stays at 0, and the fade rises from 0 to 1.
			cPieceClearBoost[] wands = { boosters.m_PieceClearBoost, boosters.m_ColourClearBoost };
			for (int i = 0; i < wands.Length; ++i)
			{
				wands[i].m_PositionCurve = AnimationCurve.Linear(0f, 0f, 0.5f, 1f);
				wands[i].m_OffsetCurve = AnimationCurve.Linear(0f, 0f, 0.5f, 0f);
				wands[i].m_FadeCurve = AnimationCurve.Linear(0f, 0f, 0.5f, 1f);
			}
		}
	}

	// The popup's animation clip: shown for a moment, then switched off.
	public class PopupAnimation : MonoBehaviour
	{
		/// <summary>
		/// Seconds the popup stays active once enabled.
		/// </summary>
		public float m_Length = 1.5f;
		private float m_Shown;

		void OnEnable()
		{
			// The timer restarts on each enable, so a pooled popup shown again gets its full time.
			m_Shown = 0f;
		}

		void Update()
		{
			m_Shown += Time.deltaTime;
			// The check is strict: with frames of 0.5 s, m_Shown reaches exactly 1.5 after three
			// frames and is not yet greater, so the object turns off on the fourth frame.
			if (m_Shown > m_Length)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
