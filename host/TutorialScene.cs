using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using UnityEngine;

namespace Host
{
	// The scene's first-time tutorials: the tutorial visual root (backgrounds, hand, description, popup), the tutorial
	// containers with their steps, the level -> tutorial list checked when the pre-level header shows, and the broom's tutorial.
	public static class TutorialScene
	{
		public const int POPUP = 40;
		public const int LEVEL_1 = 1;
		public const int ROW_CLEAR = 2;
		// Level 1's taught move: the orange gem at row 2, column 4 swapped down lines up three orange in row 3
		// (the gems of the match and the one it swaps with are highlighted).
		static readonly int[,] s_Highlighted = { { 2, 4 }, { 3, 4 }, { 3, 2 }, { 3, 3 } };

		public static void Build(GameObject root, GameObject puzzleScreen, cPuzzleManager pm)
		{
			GameObject tutorial = Scene.Add("Tutorial", root);
			cTutorialVisualRoot visual = tutorial.AddComponent<cTutorialVisualRoot>();

			// Backgrounds (fullscreen, partial, lock-controllers): one event list shows them (fields 0-2) and hides them (3-5).
			// The lock-controllers overlay lies in front of the board and catches touches; highlighted gems come in front of it.
			visual.m_FullscreenBackground = Scene.Add("FullscreenBackground", tutorial);
			visual.m_PartialBackground = Scene.Add("PartialBackground", tutorial);
			GameObject overlay = Scene.Inactive("LockControllers", tutorial);
			overlay.transform.position = new Vector3(0f, 0f, -1f);
			overlay.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 0.1f);
			pm.GemManager.m_GemTemplate.m_TutorialHighlightOffsetZ = -5f;
			GameObject[] backgrounds = { visual.m_FullscreenBackground, visual.m_PartialBackground, overlay };
			cEventContainer switches = Scene.Add("Backgrounds", tutorial).AddComponent<cEventContainer>();
			visual.m_OnBackgroundEnable = new InvokableListenerBehaviour[backgrounds.Length];
			visual.m_OnBackgroundDisable = new InvokableListenerBehaviour[backgrounds.Length];
			visual.m_OnBackgroundEnableFieldIndex = new int[backgrounds.Length];
			visual.m_OnBackgroundDisableFieldIndex = new int[backgrounds.Length];
			for (int i = 0; i < backgrounds.Length; ++i)
			{
				visual.m_OnBackgroundEnable[i] = switches;
				visual.m_OnBackgroundDisable[i] = switches;
				visual.m_OnBackgroundEnableFieldIndex[i] = i;
				visual.m_OnBackgroundDisableFieldIndex[i] = backgrounds.Length + i;
			}
			for (int show = 1; show >= 0; --show)
			{
				for (int i = 0; i < backgrounds.Length; ++i)
				{
					Scene.Field(switches, Scene.SetVisible(backgrounds[i], show == 1));
				}
			}

			// The description frame with its label (and Luna's), shown and hidden by its own event list.
			GameObject frame = Scene.Add("DescriptionFrame", tutorial);
			visual.m_DescriptionFrame = frame.AddComponent<RectTransform>();
			visual.m_DescriptionLabel = Scene.Label(frame, "Description", cDynamicLabel.eDynamicVariable.None);
			visual.m_Luna = Scene.Add("Luna", frame).transform;
			visual.m_LunaDescriptionLabel = Scene.Label(visual.m_Luna.gameObject, "LunaDescription", cDynamicLabel.eDynamicVariable.None);
			visual.m_DescriptionButton = Scene.Add("DescriptionButton", frame).AddComponent<cEasyButtonContainer>();
			visual.m_DescriptionButton.m_ContentTemplate = Scene.Template("DescriptionButtonContent");
			cEventContainer description = Scene.Button(tutorial, "DescriptionEvents", Scene.SetVisible(frame, true));
			Scene.Field(description, Scene.SetVisible(frame, false));
			visual.m_OnDescriptionEnable = description;
			visual.m_OnDescriptionDisable = description;
			visual.m_OnDescriptionDisableFieldIndex = 1;

			visual.m_ContentRoot = Scene.Add("Content", tutorial).transform;
			GameObject hand = Scene.Add("HelpingHand", tutorial);
			Scene.Add("Hand", hand).AddComponent<Animator>();
			visual.m_HelpingHand = hand.transform;

			// The tutorial popup: its caption, and an OK button that hides it and tells the tutorial manager it is finished.
			GameObject popup = Scene.Template("TutorialPopup");
			Scene.DynamicLabel(popup);
			cTutorialPopupNotification finished = popup.AddComponent<cTutorialPopupNotification>();
			Scene.Button(popup, "TutorialOkButton", Scene.Show(POPUP, false), Scene.Invoke(finished, 0));
			visual.m_PopupContainer = Scene.Popup(root, "TutorialPopupScreen", POPUP, popup, (1 << Scene.MAP) | (1 << Scene.PUZZLE));

			// Level 1: once the board has spawned and settled, the overlay, the highlighted gems, the hand and the description
			// show until the taught match is made; then a popup, and the tutorial is saved as done. The level tutorials go with the
			// puzzle screen: leaving the puzzle switches them off, which stops their steps.
			GameObject tutorials = Scene.Add("Tutorials", puzzleScreen);
			List<cEvent> steps = new List<cEvent>();
			cEvent settled = Scene.Event(eEventType.Tutorial_Delay, 0);
			settled.m_DeltaTime = 0.75f;
			steps.Add(settled);
			steps.Add(LockScreen(cBaseManager.VisibilityState.Show));
			for (int i = 0; i < s_Highlighted.GetLength(0); ++i)
			{
				cEvent gem = Scene.Event(eEventType.Tutorial_SetHighlightedGem, s_Highlighted[i, 0]);
				gem.m_AltIndex = s_Highlighted[i, 1];
				gem.m_Switch = (int)cBaseManager.VisibilityState.Show;
				steps.Add(gem);
			}
			steps.Add(Hand(cTutorialManager.eHelpingHandAnimation.Drag));
			steps.Add(Text(eEventType.Tutorial_DisplayDescription, "Swap the orange gem down to line up three of a kind!"));
			steps.Add(Scene.Event(eEventType.Tutorial_WaitForSuccessGemMatch, 0));
			steps.Add(LockScreen(cBaseManager.VisibilityState.Hide));
			steps.Add(Text(eEventType.Tutorial_DisplayPopupWindow, "Well done! Collect 10 blue gems to win the level."));
			steps.Add(Finish());
			Tutorial(tutorials, "Level1Tutorial", LEVEL_1, steps.ToArray());

			// The broom's tutorial, triggered by its button the first time: the description and hand until the board is tapped.
			Tutorial(tutorials, "RowClearTutorial", ROW_CLEAR, Text(eEventType.Tutorial_DisplayDescription, "Tap a gem: the broom sweeps its whole row."), Hand(cTutorialManager.eHelpingHandAnimation.Press), Scene.Event(eEventType.Tutorial_WaitForFullscreenTap, 0), Finish());
			puzzleScreen.transform.Find("RowClear/RowClearButton").GetComponent<cEventContainer>().m_EventField[0].m_Events.Insert(0, Scene.Event(eEventType.General_TriggerTutorial, ROW_CLEAR));

			// The pre-level header: each time a level starts it shows, plays the level's tutorial, and hides a moment later.
			GameObject header = puzzleScreen.GetComponent<cPuzzleVisualRoot>().m_PreLevelObjectives.gameObject;
			header.SetActive(false);
			cTutorialCheckPuzzle check = header.AddComponent<cTutorialCheckPuzzle>();
			check.m_LevelSpecificTutorials = new List<SerializedKeyValueIntPair>();
			SerializedKeyValueIntPair level1 = new SerializedKeyValueIntPair();
			level1.Key = 1;
			level1.Value = LEVEL_1;
			check.m_LevelSpecificTutorials.Add(level1);
			header.AddComponent<cOnEnable>().m_OnEnableEvent = Scene.Button(header, "OnShown", Scene.Invoke(check, 0), Scene.Delay(1f), Scene.SetVisible(header, false));
		}

		static cTutorialContainer Tutorial(GameObject parent, string name, int id, params cEvent[] steps)
		{
			cTutorialContainer container = Scene.Add(name, parent).AddComponent<cTutorialContainer>();
			container.m_TutorialID = id;
			container.m_HighlightedObjects = new List<cTutorialContainer.ActiveObject>();
			for (int i = 0; i < steps.Length; ++i)
			{
				cTutorialEvent step = new cTutorialEvent();
				step.m_Type = eTutorialEventType.Event;
				step.m_Event = steps[i];
				container.m_Events.Add(step);
			}
			return container;
		}

		static cEvent LockScreen(cBaseManager.VisibilityState state)
		{
			cEvent e = Scene.Event(eEventType.General_LockScreen, 0);
			e.m_Switch = (int)state;
			return e;
		}

		static cEvent Hand(cTutorialManager.eHelpingHandAnimation animation)
		{
			cEvent e = Scene.Event(eEventType.Tutorial_PointingHand, (int)animation);
			e.m_Target = new GameObject[] { null };
			e.m_Switch = (int)cBaseManager.VisibilityState.Show;
			return e;
		}

		static cEvent Text(eEventType type, string text)
		{
			cEvent e = Scene.Event(type, 0);
			e.m_StringValue = text;
			return e;
		}

		static cEvent Finish()
		{
			cEvent e = Scene.Event(eEventType.Tutorial_FinishTutorial, 0);
			e.m_Switch = (int)cTutorialManager.eTutorialEndType.Now;
			return e;
		}
	}
}
