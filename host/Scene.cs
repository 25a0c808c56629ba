using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using ElneRex.Store;
using UnityEngine;

namespace Host
{
	// Builds what the game's MainScene would hold: the fewest objects each job needs, blank art.
	public static class Scene
	{
		public const int MAP = 0;
		public const int PUZZLE = 1;
		public static readonly string[] ContextNames = { "Map", "Puzzle" };

		private static GameObject s_Prefabs;

		public static GameObject Build()
		{
			Frame.Reset();
			UnityEngine.Random.InitState(1);
			s_Prefabs = new GameObject("Prefabs");
			s_Prefabs.SetActive(false);
			GameObject root = new GameObject("MainScene");
			root.SetActive(false);

			GameObject camera = Add("Main Camera", root);
			camera.tag = "MainCamera";
			Camera cam = camera.AddComponent<Camera>();
			cam.orthographic = true;
			camera.transform.position = new Vector3(0f, 0f, -10f);

			Add("FatStoreManager", root).AddComponent<cFatStoreManager>();
			Add("ScenePrefs", root).AddComponent<cScenePrefs>().m_Context = MAP;

			GameObject controller = Add("GameController", root);
			controller.tag = "GameController";
			controller.AddComponent<cTouchController>();

			// Screens: one cElementContainer per context, showing its template while its context is on.
			GameObject map = Template("Map");
			Button(map, "PlayButton", SetContext(PUZZLE));
			AddScreen(root, "MapScreen", MAP, map);

			GameObject puzzle = Template("Puzzle");
			Button(puzzle, "MapButton", SetContext(MAP));
			AddScreen(root, "PuzzleScreen", PUZZLE, puzzle);

			PuzzleScene.Build(root, puzzle, map);
			SocialScene.Build(root, map);
			StoreScene.Build(root, map);
			PromptScene.Build(root);

			// A button outside the screens, always shown, that goes home.
			Button(root, "HomeButton", SetContext(MAP));

			root.SetActive(true);
			// The board's grid as the level editor left it in the scene.
			Main.Get<cGameBoard>().EditorUpdateGrid();
			return root;
		}

		public static GameObject Add(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent.transform, false);
			}
			return go;
		}

		// A prefab: kept under an inactive holder, so it gets no messages, and its clones start active.
		public static GameObject Template(string name)
		{
			return Add(name, s_Prefabs);
		}

		// A scene object that the game itself switches on.
		public static GameObject Inactive(string name, GameObject parent)
		{
			GameObject go = Add(name, parent);
			go.SetActive(false);
			return go;
		}

		public static cElementContainer AddScreen(GameObject root, string name, int context, GameObject template)
		{
			cElementContainer container = Add(name, root).AddComponent<cElementContainer>();
			container.m_ContextMask = 1 << context;
			container.m_ElementIndex = context;
			container.m_VisibleOnStart = true;
			container.m_ContentTemplate = template;
			return container;
		}

		public static cEventContainer Button(GameObject parent, string name, params cEvent[] events)
		{
			GameObject button = Add(name, parent);
			cEventContainer container = button.AddComponent<cEventContainer>();
			cEventField field = new cEventField();
			field.m_Name = "On Press";
			field.m_Events.AddRange(events);
			container.m_EventField.Add(field);
			return container;
		}

		public static cEvent Event(eEventType type, int index)
		{
			cEvent e = new cEvent();
			e.m_Type = type;
			e.m_Index = index;
			e.m_Target = new GameObject[0];
			e.m_TargetComponent = new Component[0];
			e.m_TargetFieldIndex = new int[0];
			e.m_TargetComponentPath = new string[0];
			return e;
		}

		// A General_SetElementVisibility event that shows or hides an element.
		public static cEvent Show(int element, bool show)
		{
			cEvent e = Event(eEventType.General_SetElementVisibility, element);
			e.m_Switch = (int)(show ? cBaseManager.VisibilityState.Show : cBaseManager.VisibilityState.Hide);
			return e;
		}

		// A popup element, hidden until an event shows it, in the contexts of the mask.
		public static void Popup(GameObject root, string name, int element, GameObject template, int contextMask)
		{
			cElementContainer popup = AddScreen(root, name, MAP, template);
			popup.m_ContextMask = contextMask;
			popup.m_ElementIndex = element;
			popup.m_VisibleOnStart = false;
		}

		// A gem material with blank art.
		public static cGemMaterial Material()
		{
			cGemMaterial material = new cGemMaterial();
			material.m_Material = new Material((Shader)null);
			return material;
		}

		// A Visual_SetVisibility event that shows or hides the object.
		public static cEvent SetVisible(GameObject target, bool show)
		{
			cEvent e = Event(eEventType.Visual_SetVisibility, 0);
			e.m_Target = new GameObject[] { target };
			e.m_Switch = (int)(show ? cBaseManager.VisibilityState.Show : cBaseManager.VisibilityState.Hide);
			return e;
		}

		// A General_Invoke event: the target's Invoke(index).
		public static cEvent Invoke(Component target, int index)
		{
			cEvent e = Event(eEventType.General_Invoke, 0);
			e.m_TargetComponent = new Component[] { target };
			e.m_TargetFieldIndex = new int[] { index };
			return e;
		}

		// A fork: when the condition holds, the target is invoked.
		public static cEvent Condition(Component fork, Component target)
		{
			cEvent e = Event(eEventType.General_Condition, 0);
			e.m_TargetComponent = new Component[] { fork, target, null };
			e.m_TargetFieldIndex = new int[] { 0, 0, 0 };
			return e;
		}

		public static cEvent SetContext(int context)
		{
			return Event(eEventType.General_SetContext, context);
		}
	}
}
