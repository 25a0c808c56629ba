using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using ElneRex.Store;
using TMPro;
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
			Add("SoomlaHighway", root).AddComponent<Soomla.Highway.SoomlaHighway>();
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
			PromptScene.Build(root, map);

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
			Field(container, events).m_Name = "On Press";
			return container;
		}

		// A further event list of the container (its field index is the count before).
		public static cEventField Field(cEventContainer container, params cEvent[] events)
		{
			cEventField field = new cEventField();
			field.m_Events.AddRange(events);
			container.m_EventField.Add(field);
			return field;
		}

		// More events at the end of a button's event list.
		public static void AddEvents(Transform button, params cEvent[] events)
		{
			button.GetComponent<cEventContainer>().m_EventField[0].m_Events.AddRange(events);
		}

		// A button whose own component T runs when pressed (T needs the cEasyButtonContainer that presses it).
		public static T PressedBy<T>(GameObject parent, string name) where T : InvokableListenerBehaviour
		{
			T pressed = Add(name, parent).AddComponent<T>();
			pressed.GetComponent<cEasyButtonContainer>().m_EventContainer = pressed;
			return pressed;
		}

		// A label the game keeps showing the variable.
		public static cDynamicLabel Label(GameObject parent, string name, cDynamicLabel.eDynamicVariable variable)
		{
			cDynamicLabel label = DynamicLabel(Add(name, parent));
			label._Variable = variable;
			label.m_AlwaysUpdate = true;
			return label;
		}

		// A dynamic label on the object itself, with no caption until the game gives it one.
		public static cDynamicLabel DynamicLabel(GameObject go)
		{
			cDynamicLabel label = go.AddComponent<cDynamicLabel>();
			label._TargetTMProTextObject = go.AddComponent<TextMeshProUGUI>();
			label._Caption = string.Empty;
			return label;
		}

		// A label with fixed text, as the art would show it.
		public static GameObject Text(GameObject parent, string name, string text)
		{
			GameObject go = Add(name, parent);
			go.AddComponent<TextMeshProUGUI>().text = text;
			return go;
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
		public static cElementContainer Popup(GameObject root, string name, int element, GameObject template, int contextMask)
		{
			cElementContainer popup = AddScreen(root, name, MAP, template);
			popup.m_ContextMask = contextMask;
			popup.m_ElementIndex = element;
			popup.m_VisibleOnStart = false;
			return popup;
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

		// A Visual_InvokeAndWait event: the target's Invoke(index), the sequence going on when it is done.
		public static cEvent InvokeAndWait(Component target, int index)
		{
			cEvent e = Event(eEventType.Visual_InvokeAndWait, 0);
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

		// A Visual_Delay event: the sequence waits the seconds.
		public static cEvent Delay(float seconds)
		{
			cEvent e = Event(eEventType.Visual_Delay, 0);
			e.m_DeltaTime = seconds;
			return e;
		}

		// A General_ModifyCurrencyValue event: the currency changes by what the value component (an IValuable) gives.
		public static cEvent ModifyCurrency(int currency, Component value)
		{
			cEvent e = Event(eEventType.General_ModifyCurrencyValue, currency);
			e.m_TargetComponent = new Component[] { value };
			return e;
		}

		// The currency changes by a fixed amount, held by a RewardValue added to the object.
		public static cEvent ModifyCurrency(int currency, GameObject holder, float amount)
		{
			RewardValue value = holder.AddComponent<RewardValue>();
			value.m_Value = amount;
			return ModifyCurrency(currency, value);
		}

		// A General_LogEvent event for the analytics.
		public static cEvent Log(eLogEvent log)
		{
			return Event(eEventType.General_LogEvent, (int)log);
		}

		// A General_LogEvent event with the action logged beside it.
		public static cEvent Log(eLogEvent log, string action)
		{
			cEvent e = Log(log);
			e.m_StringValue = action;
			return e;
		}
	}
}
