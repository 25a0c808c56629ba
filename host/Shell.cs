using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using UnityEngine;

namespace Host
{
	// Turns typed commands into what Unity's player would feed the game, and prints what the screen shows.
	public class Shell
	{
		public const float FRAME = 1f / 30f;
		private TextWriter m_Out;

		public Shell(TextWriter output)
		{
			m_Out = output;
			Scene.Build();
			Frames(5);
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; ++i)
			{
				Frame.Run(FRAME);
			}
		}

		// Returns false on quit.
		public bool Execute(string line)
		{
			string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return true;
			}
			switch (words[0])
			{
			case "quit":
				return false;
			case "frames":
				Frames(int.Parse(words[1]));
				break;
			case "press":
				Press(string.Join(" ", words, 1, words.Length - 1));
				break;
			case "show":
				Show();
				break;
			default:
				m_Out.WriteLine("unknown command: " + words[0]);
				break;
			}
			return true;
		}

		public static GameObject FindActive(string name)
		{
			Transform[] all = UnityEngine.Object.FindObjectsOfType<Transform>();
			for (int i = 0; i < all.Length; ++i)
			{
				if (all[i].name == name && all[i].gameObject.activeInHierarchy)
				{
					return all[i].gameObject;
				}
			}
			return null;
		}

		public void Press(string name)
		{
			GameObject button = FindActive(name);
			if (button == null)
			{
				m_Out.WriteLine("no button shown named " + name);
				return;
			}
			Component[] components = button.GetComponents<Component>();
			IInvokable target = button.GetComponent<cEasyButtonContainer>();
			for (int i = 0; target == null && i < components.Length; ++i)
			{
				target = components[i] as IInvokable;
			}
			if (target == null)
			{
				m_Out.WriteLine(name + " is not a button");
				return;
			}
			target.Invoke(0);
			Frames(10);
		}

		public void Show()
		{
			cContextManager contexts = Main.GetIfExists<cContextManager>();
			int context = contexts != null ? contexts.GetContext() : -1;
			m_Out.WriteLine("context: " + (context >= 0 && context < Scene.ContextNames.Length ? Scene.ContextNames[context] : context.ToString()));
			StringBuilder screens = new StringBuilder();
			cElementContainer[] containers = UnityEngine.Object.FindObjectsOfType<cElementContainer>();
			for (int i = 0; i < containers.Length; ++i)
			{
				if (containers[i].m_ContentInstance != null && containers[i].m_ContentInstance.activeInHierarchy)
				{
					screens.Append(' ').Append(containers[i].m_ContentTemplate.name);
				}
			}
			m_Out.WriteLine("screens:" + screens);
		}
	}
}
