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
			case "level":
				Press("Level" + words[1]);
				Settle();
				break;
			case "tap":
				Tap(int.Parse(words[1]), int.Parse(words[2]));
				break;
			case "swipe":
				Swipe(int.Parse(words[1]), int.Parse(words[2]), words[3]);
				break;
			case "settle":
				Settle();
				break;
			case "services":
				ServicesScene.Print(m_Out);
				break;
			case "turn":
				ServicesScene.Turn();
				Frames(2);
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

		// Runs frames until the board waits for a move and every gem is idle (at most 60 s of game time).
		public void Settle()
		{
			cPuzzleManager pm = Main.GetIfExists<cPuzzleManager>();
			for (int i = 0; i < 1800; ++i)
			{
				Frames(1);
				if (i >= 10 && pm.MoveManager.IsInState(eMoveState.WaitingForMove) && pm.GemMachine.AreAllGemsIdle() && pm.MatchManager.AreAnyClearsActive() == false && UnityEngine.Object.FindObjectOfType<cCollectedBase>() == null)
				{
					Frames(10);
					return;
				}
			}
		}

		private Vector2 GemOnScreen(int row, int column)
		{
			cTile tile = Main.Get<cGameBoard>().GetTile(row, column);
			Vector3 position = tile != null ? tile.transform.position : Vector3.zero;
			return Camera.main.WorldToScreenPoint(position);
		}

		private void Touch(TouchPhase phase, Vector2 position)
		{
			Touch touch = new Touch();
			touch.phase = phase;
			touch.position = position;
			Input.SetMousePosition(position);
			Input.SetTouches(touch);
			Frames(1);
			Input.SetTouches();
		}

		public void Tap(int row, int column)
		{
			Vector2 position = GemOnScreen(row, column);
			Touch(TouchPhase.Began, position);
			Touch(TouchPhase.Ended, position);
			Frames(10);
		}

		public void Swipe(int row, int column, string direction)
		{
			Vector2 step = direction == "up" ? Vector2.up : direction == "down" ? -Vector2.up : direction == "left" ? -Vector2.right : Vector2.right;
			Vector2 position = GemOnScreen(row, column);
			Touch(TouchPhase.Began, position);
			Touch(TouchPhase.Moved, position + step * 15f);
			Touch(TouchPhase.Moved, position + step * 60f);
			Touch(TouchPhase.Ended, position + step * 60f);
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
			if (context == Scene.PUZZLE)
			{
				ShowBoard();
			}
			TMPro.TextMeshProUGUI[] labels = UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshProUGUI>();
			for (int i = 0; i < labels.Length; ++i)
			{
				cObjectiveText objective = labels[i].GetComponent<cObjectiveText>();
				if (objective != null)
				{
					m_Out.WriteLine("objective " + objective.m_objective + ": " + labels[i].text);
				}
				else if (!string.IsNullOrEmpty(labels[i].text) && labels[i].GetComponentInParent<cPopupScore>() == null)
				{
					m_Out.WriteLine(Path(labels[i].transform) + ": " + labels[i].text);
				}
			}
			cStarContainer[] stars = UnityEngine.Object.FindObjectsOfType<cStarContainer>();
			for (int i = 0; i < stars.Length; ++i)
			{
				m_Out.WriteLine(Path(stars[i].transform) + ": " + new string('*', stars[i].m_CurrentStarsCount));
			}
		}

		// A label's name with its parent's, e.g. "Objective(Clone)/Count".
		private static string Path(Transform t)
		{
			return t.parent != null ? t.parent.name + "/" + t.name : t.name;
		}

		// One cell a tile: gem colour letter (lower case while hinted), a special mark, then the obstacle mark; "  " no tile, ". " empty tile.
		public const string COLOURS = "BGOPRY";

		public void ShowBoard()
		{
			cGameBoard board = Main.Get<cGameBoard>();
			StringBuilder text = new StringBuilder("   ");
			for (int column = 0; column < board.m_Columns; ++column)
			{
				text.Append(column).Append("  ");
			}
			m_Out.WriteLine(text.ToString().TrimEnd());
			for (int row = 0; row < board.m_Rows; ++row)
			{
				text.Length = 0;
				text.Append(row).Append("  ");
				for (int column = 0; column < board.m_Columns; ++column)
				{
					cTile tile = board.GetTile(row, column);
					text.Append(Cell(tile)).Append(tile != null ? BoardPieces.Mark(tile) : ' ');
				}
				m_Out.WriteLine(text.ToString().TrimEnd());
			}
		}

		public static string Cell(cTile tile)
		{
			if (tile == null || tile.IsABlankTile())
			{
				return "  ";
			}
			cGem gem = tile.GetGem();
			if (gem == null)
			{
				return ". ";
			}
			int colour = (int)gem.m_GemColour;
			char letter = colour >= 0 && colour < COLOURS.Length ? COLOURS[colour] : '?';
			if (gem.m_State == eGemStates.Hint)
			{
				letter = char.ToLower(letter);
			}
			switch (gem.m_Type)
			{
			case cGem.eGemTypes.Standard: return letter + " ";
			case cGem.eGemTypes.RowClear: return letter + "-";
			case cGem.eGemTypes.ColumnClear: return letter + "|";
			case cGem.eGemTypes.DiagonalClear: return letter + "/";
			case cGem.eGemTypes.Bomb: return letter + "*";
			case cGem.eGemTypes.ClearAllOfColour: return "@ ";
			// Pieces: I+digit ingredient (0 = 10), Q orb, Z+hits left rune stone, colour+i imp, L lava imp (+turns stunned), colour+u empty bottle.
			case cGem.eGemTypes.Orb: return "Q ";
			case cGem.eGemTypes.NaughtyImp: return letter + "i";
			case cGem.eGemTypes.EmptyBottle: return letter + "u";
			case cGem.eGemTypes.LavaImp:
				int stunned = gem.GetComponentInChildren<cLavaImp>().GetTurnsStunned();
				return "L" + (stunned > 0 ? stunned.ToString() : " ");
			case cGem.eGemTypes.RuneStone_Cracked: case cGem.eGemTypes.RuneStone_Two_Light_2: case cGem.eGemTypes.RuneStone_Three_Light_3: return "Z1";
			case cGem.eGemTypes.RuneStone: case cGem.eGemTypes.RuneStone_Two_Light_1: case cGem.eGemTypes.RuneStone_Three_Light_2: return "Z2";
			case cGem.eGemTypes.RuneStone_Two: case cGem.eGemTypes.RuneStone_Three_Light_1: return "Z3";
			case cGem.eGemTypes.RuneStone_Three: return "Z4";
			default:
				if (gem.IsAnIngredient())
				{
					return "I" + ((int)(gem.m_Type - cGem.eGemTypes.Ingredient1 + 1) % 10);
				}
				return letter + "+";
			}
		}
	}
}
