/*
 * Drives the game from typed commands and prints what the game shows. The constructor builds the
 * scene and runs a few frames. Execute splits each line into words and passes them to one method.
 * Each action either feeds touches through Input or calls a component directly, then runs
 * fixed-step frames through Frames so the game reacts before the next command. The show and status
 * commands read live objects found with FindObjectsOfType. The only state the class holds is the
 * output writer. Level needs the map to be shown, and Settle expects a puzzle to be running.
 */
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
		/// <summary>
		/// One frame is 1/30 s of game time, so 30 frames make one second. Settle's cap of 1800
		/// frames is 60 s.
		/// </summary>
		public const float FRAME = 1f / 30f;
		private TextWriter m_Out;

		public Shell(TextWriter output)
		{
			m_Out = output;
			// The whole scene exists before the first command. The five frames let the components'
			// start-up code run before anything is pressed or printed.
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
			// Runs of spaces and tabs count as one separator. "press" joins the remaining words
			// back together with single spaces, so "press  Close   Button" looks for "Close
			// Button".
			string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				// A blank line does nothing and keeps the shell running.
				return true;
			}
			switch (words[0])
			{
			case "quit":
				return false;
			case "frames":
				// Arguments are read by position and parsed without checks. A missing or
				// non-numeric argument throws out of Execute.
				Frames(int.Parse(words[1]));
				break;
			case "press":
				Press(string.Join(" ", words, 1, words.Length - 1));
				break;
			case "show":
				Show();
				break;
			case "level":
				Level(int.Parse(words[1]));
				break;
			case "wait":
				// The invariant culture reads "1.5" the same way in every locale.
				Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "tap":
				Tap(int.Parse(words[1]), int.Parse(words[2]));
				break;
			case "swipe":
				// Any direction word other than up, down or left swipes right (see Swipe).
				Swipe(int.Parse(words[1]), int.Parse(words[2]), words[3]);
				break;
			case "settle":
				Settle();
				break;
			case "sync":
				Sync(words[1]);
				break;
			case "tick":
				Tick(int.Parse(words[1]));
				break;
			case "tickall":
				TickAll();
				break;
			case "social":
				ShowSocial();
				break;
			case "drag":
				Drag(words[1], float.Parse(words[2]));
				break;
			case "tutorial":
				ShowTutorial();
				break;
			case "status":
				ShowStatus();
				break;
			case "services":
				ServicesScene.Print(m_Out);
				break;
			case "turn":
				ServicesScene.Turn();
				// Two frames give the components that read Screen a chance to react before the
				// next show or services command.
				Frames(2);
				break;
			default:
				// An unknown command is reported, and the shell keeps running.
				m_Out.WriteLine("unknown command: " + words[0]);
				break;
			}
			return true;
		}

		// The shown object called NAME that a touch meets first: the one under the scene's child drawn last (a popup over its screen).
		public static GameObject FindActive(string name)
		{
			// Ties keep the first match found, because a later match must sit on a strictly higher
			// layer to replace it.
			GameObject top = null;
			Transform[] all = UnityEngine.Object.FindObjectsOfType<Transform>();
			for (int i = 0; i < all.Length; ++i)
			{
				if (all[i].name == name && all[i].gameObject.activeInHierarchy && (top == null || Layer(all[i]) > Layer(top.transform)))
				{
					top = all[i].gameObject;
				}
			}
			return top;
		}

		// The sibling index of the scene's child that holds the object.
		static int Layer(Transform t)
		{
			// Climbs until t is a direct child of a root object, then returns that child's index.
			// For Root/Popup(index 3)/Content/Button, t moves from Button to Content to Popup and
			// the result is 3. A root object returns its own index.
			while (t.parent != null && t.parent.parent != null)
			{
				t = t.parent;
			}
			return t.GetSiblingIndex();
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
			// An easy-button container comes first. Otherwise the first component that implements
			// IInvokable is used, in the order GetComponents returns them.
			IInvokable target = button.GetComponent<cEasyButtonContainer>();
			for (int i = 0; target == null && i < components.Length; ++i)
			{
				target = components[i] as IInvokable;
			}
			UnityEngine.UI.Button uGUI = button.GetComponent<UnityEngine.UI.Button>();
			if (target != null)
			{
				target.Invoke(0);
			}
			else if (uGUI != null)
			{
				// a uGUI button: its OnClick
				uGUI.OnPointerClick(null);
			}
			else
			{
				m_Out.WriteLine(name + " is not a button");
				return;
			}
			// Ten frames let the events the press started play out before the next command.
			Frames(10);
		}

		// Runs frames until the board waits for a move and every gem is idle (at most 60 s of game time).
		public void Settle()
		{
			// The checks below call into pm on every frame, so a puzzle manager must exist when
			// this is called.
			cPuzzleManager pm = Main.GetIfExists<cPuzzleManager>();
			for (int i = 0; i < 1800; ++i)
			{
				Frames(1);
				// Waiting at least 11 frames gives a move that was just made time to leave
				// WaitingForMove. The board counts as settled only when no gem moves, no clear is
				// running and no collected piece is still on screen. If the board never settles,
				// the method returns quietly after 1800 frames.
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
			// A missing tile maps to the world origin, so the touch lands wherever the origin
			// projects on screen.
			Vector3 position = tile != null ? tile.transform.position : Vector3.zero;
			return Camera.main.WorldToScreenPoint(position);
		}

		private void Touch(TouchPhase phase, Vector2 position)
		{
			// Each touch lasts exactly one frame. The touch is set, one frame runs, then the
			// touches are cleared so the same phase is not seen again on the next frame.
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
			// The finger passes through 15 px and then 60 px along the direction and lifts at 60
			// px. This gives the game two Moved updates before Ended.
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
			// The context is -1 when there is no context manager. A context outside ContextNames
			// prints as its number.
			int context = contexts != null ? contexts.GetContext() : -1;
			m_Out.WriteLine("context: " + (context >= 0 && context < Scene.ContextNames.Length ? Scene.ContextNames[context] : context.ToString()));
			StringBuilder screens = new StringBuilder();
			cElementContainer[] containers = UnityEngine.Object.FindObjectsOfType<cElementContainer>();
			for (int i = 0; i < containers.Length; ++i)
			{
				// A screen counts as shown only when its content instance exists and is active in
				// the hierarchy. The screen's template name is printed.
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
			// Objective texts are printed with their objective index. Other non-empty labels are
			// printed by path, except those under popup scores or map nodes. ShowMap prints the
			// map nodes itself.
			TMPro.TextMeshProUGUI[] labels = UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshProUGUI>();
			for (int i = 0; i < labels.Length; ++i)
			{
				cObjectiveText objective = labels[i].GetComponent<cObjectiveText>();
				if (objective != null)
				{
					m_Out.WriteLine("objective " + objective.m_objective + ": " + labels[i].text);
				}
				else if (!string.IsNullOrEmpty(labels[i].text) && labels[i].GetComponentInParent<cPopupScore>() == null && labels[i].GetComponentInParent<cMapNode>() == null)
				{
					m_Out.WriteLine(Path(labels[i].transform) + ": " + labels[i].text);
				}
			}
			ShowMap();
			cStarContainer[] stars = UnityEngine.Object.FindObjectsOfType<cStarContainer>();
			for (int i = 0; i < stars.Length; ++i)
			{
				// Stars under map nodes are skipped here, because ShowMap prints them with their
				// node.
				if (stars[i].GetComponentInParent<cMapNode>() == null)
				{
					m_Out.WriteLine(Path(stars[i].transform) + ": " + new string('*', stars[i].m_CurrentStarsCount));
				}
			}
		}

		// A finger dragging the shown scroll view called NAME by DX points sideways, then 30 frames while it settles.
		public void Drag(string name, float dx)
		{
			GameObject view = FindActive(name);
			UnityEngine.UI.ScrollRect scroll = view != null ? view.GetComponent<UnityEngine.UI.ScrollRect>() : null;
			if (scroll == null)
			{
				m_Out.WriteLine("no scroll view shown named " + name);
				return;
			}
			UnityEngine.EventSystems.PointerEventData drag = new UnityEngine.EventSystems.PointerEventData();
			scroll.OnBeginDrag(drag);
			// The content is moved directly between the begin and end of the drag. Thirty frames,
			// one second, then let the view settle.
			scroll.content.anchoredPosition += new Vector2(dx, 0f);
			scroll.OnEndDrag(drag);
			Frames(30);
		}

		// A label's name with its parent's, e.g. "Objective(Clone)/Count".
		private static string Path(Transform t)
		{
			// Only one parent level is included, so two labels with the same parent and name print
			// the same way.
			return t.parent != null ? t.parent.name + "/" + t.name : t.name;
		}

		// One cell a tile: gem colour letter (lower case while hinted), a special mark, then the obstacle mark; "  " no tile, ". " empty tile.
		public const string COLOURS = "BGOPRY";

		public void ShowBoard()
		{
			cGameBoard board = Main.Get<cGameBoard>();
			// Every cell is three characters wide: the two from Cell, then the mark. The header
			// starts with three spaces and gives each column number two spaces, so single-digit
			// columns line up. TrimEnd drops the trailing padding.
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
					// Positions without a tile get a space instead of a mark, so the row stays
					// aligned.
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
			// The gem colour's enum value indexes COLOURS. A value outside the string prints as
			// '?'.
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
			// A gem that clears all of one colour shows "@" whatever its own colour.
			case cGem.eGemTypes.ClearAllOfColour: return "@ ";
			// Pieces: I+digit ingredient (0 = 10), Q orb, Z+hits left rune stone, colour+i imp, L lava imp (+turns stunned), colour+u empty bottle.
			case cGem.eGemTypes.Orb: return "Q ";
			case cGem.eGemTypes.NaughtyImp: return letter + "i";
			case cGem.eGemTypes.EmptyBottle: return letter + "u";
			case cGem.eGemTypes.LavaImp:
				// The stun count comes from the child lava-imp component. Zero turns shows "L ".
				int stunned = gem.GetComponentInChildren<cLavaImp>().GetTurnsStunned();
				return "L" + (stunned > 0 ? stunned.ToString() : " ");
			case cGem.eGemTypes.RuneStone_Cracked: case cGem.eGemTypes.RuneStone_Two_Light_2: case cGem.eGemTypes.RuneStone_Three_Light_3: return "Z1";
			case cGem.eGemTypes.RuneStone: case cGem.eGemTypes.RuneStone_Two_Light_1: case cGem.eGemTypes.RuneStone_Three_Light_2: return "Z2";
			case cGem.eGemTypes.RuneStone_Two: case cGem.eGemTypes.RuneStone_Three_Light_1: return "Z3";
			case cGem.eGemTypes.RuneStone_Three: return "Z4";
			default:
				if (gem.IsAnIngredient())
				{
					// Ingredients are numbered from Ingredient1 upward, and the tenth wraps to 0
					// through % 10. Ingredient1 prints "I1" and the tenth ingredient prints "I0".
					return "I" + ((int)(gem.m_Type - cGem.eGemTypes.Ingredient1 + 1) % 10);
				}
				// Any other type prints its colour letter with "+".
				return letter + "+";
			}
		}

		// Soomla's state sync, the server's state read from the file (see stubs/Soomla/SoomlaSync.cs).
		public void Sync(string remoteStateFile)
		{
			Soomla.Sync.SoomlaSync.SyncWithRemoteState(remoteStateFile);
			// Ten frames let the game apply the synced state.
			Frames(10);
		}

		// A touch on the tick of row N (from 0) of the shown friends list (send lives or invite).
		public void Tick(int row)
		{
			List<ElneRex.Gifting.cSendLivesAvatar> lives = Shown<ElneRex.Gifting.cSendLivesAvatar>();
			List<ElneRex.ZendeNor.cInviteFriendsAvatarDisaply> invites = Shown<ElneRex.ZendeNor.cInviteFriendsAvatarDisaply>();
			// Send-lives rows come first. An invite row is used only when the number is past the
			// send-lives rows. With no send rows and three invite rows, "tick 2" toggles invite
			// row 2. The numbering matches ShowSocial, which lists the rows through Shown in the
			// same way.
			if (row < lives.Count)
			{
				lives[row].ToggleTick();
			}
			else if (row < invites.Count)
			{
				invites[row].ToggleTick();
			}
			else
			{
				m_Out.WriteLine("no row " + row);
			}
		}

		public void TickAll()
		{
			List<ElneRex.ZendeNor.cInviteFriendsController> shown = Shown<ElneRex.ZendeNor.cInviteFriendsController>();
			if (shown.Count == 0)
			{
				m_Out.WriteLine("no invite screen shown");
				return;
			}
			// Only the first invite controller shown is toggled.
			shown[0].ToggleTickAll();
		}

		static List<T> Shown<T>() where T : Component
		{
			// Keeps only the components active in the hierarchy, in the order FindObjectsOfType
			// returned them.
			List<T> shown = new List<T>();
			T[] all = UnityEngine.Object.FindObjectsOfType<T>();
			for (int i = 0; i < all.Length; ++i)
			{
				if (all[i].gameObject.activeInHierarchy)
				{
					shown.Add(all[i]);
				}
			}
			return shown;
		}

		// What the social screens show beyond their labels: ticks, the mail badge, friends on the map, a leaderboard.
		public void ShowSocial()
		{
			List<ElneRex.Gifting.cSendLivesAvatar> lives = Shown<ElneRex.Gifting.cSendLivesAvatar>();
			for (int i = 0; i < lives.Count; ++i)
			{
				m_Out.WriteLine("send row " + i + ": " + lives[i].m_PlayerName.text + (lives[i].IsTicked() ? " [x]" : " [ ]"));
			}
			List<ElneRex.ZendeNor.cInviteFriendsAvatarDisaply> invites = Shown<ElneRex.ZendeNor.cInviteFriendsAvatarDisaply>();
			for (int i = 0; i < invites.Count; ++i)
			{
				m_Out.WriteLine("invite row " + i + ": " + invites[i].m_PlayerName.text + (invites[i].IsTicked() ? " [x]" : " [ ]"));
			}
			cMapVisualRoot map = UnityEngine.Object.FindObjectOfType<cMapVisualRoot>();
			if (map == null)
			{
				return;
			}
			// The badge is "animating" while its Animation plays. It is "on" while its target
			// object is active.
			m_Out.WriteLine("mail badge: " + (map.m_MailButton.GetInstance().GetComponent<Animation>().isPlaying ? "animating" : "still") + (map.m_MailButton.GetInstance().GetComponent<cDynamicObject>()._TargetObject.gameObject.activeSelf ? ", on" : ", off"));
			cMapNode[] nodes = map.m_LevelsRoot.GetComponentsInChildren<cMapNode>(true);
			foreach (ElneRex.ZendeNor.cSocialPlayer friend in ElneRex.ZendeNor.cSocialPlayerManager.GetInstance().GetFriends())
			{
				cPlayerPosition avatar = map.GetPlayerPositionForSocialPlayer(friend);
				// A friend's node is found when the avatar's position exactly matches the node
				// button's position. A missing or inactive avatar means the friend is not on the
				// map.
				cMapNode node = avatar == null || !avatar.gameObject.activeSelf ? null : Array.Find(nodes, n => n.m_EasyButtonContainer.transform.position == avatar.transform.position);
				m_Out.WriteLine("friend " + friend.GetFullName(ElneRex.ZendeNor.eSocialType.SOCIAL_FACEBOOK) + ": " + (node != null ? "on the map at level " + node.m_LevelNum : "not on the map"));
			}
			List<ElneRex.ZendeNor.cSocialPlayer> board = ElneRex.ZendeNor.cSocialPlayerManager.GetInstance().GetLeaderboard(SocialScene.LEADERBOARD, 0);
			for (int i = 0; i < board.Count; ++i)
			{
				string name = board[i].GetFullName(ElneRex.ZendeNor.eSocialType.SOCIAL_FACEBOOK);
				// An entry with an empty name is printed as "me".
				m_Out.WriteLine("leaderboard " + (i + 1) + ": " + (name.Length > 0 ? name : "me") + " " + board[i].GetScore(SocialScene.LEADERBOARD));
			}
			// An index of -1 means the sticker book has no page to open at.
			if (Main.Get<cStickerManager>().GetOpenStickerBookToIndex() != -1)
			{
				m_Out.WriteLine("sticker book opens at " + Main.Get<cPetManager>().GetPetSoomlaID(Main.Get<cStickerManager>().GetOpenStickerBookToIndex()));
			}
		}

		// The map's nodes shown: open or locked (a disabled button), the stars saved for the level, where the avatar stands.
		private void ShowMap()
		{
			cMapVisualRoot map = ShownMap();
			if (map == null)
			{
				return;
			}
			cMapNode[] nodes = map.m_LevelsRoot.GetComponentsInChildren<cMapNode>();
			for (int i = 0; i < nodes.Length; ++i)
			{
				bool open = nodes[i].m_EasyButtonContainer.IsInteractable();
				// The avatar counts as standing on a node when it is within 0.01 units of that
				// node's button.
				bool avatar = Vector3.Distance(map.m_PlayerPosition.transform.position, nodes[i].m_EasyButtonContainer.transform.position) < 0.01f;
				m_Out.WriteLine("node " + nodes[i].m_LevelNum + ": " + (open ? "open" : "locked") + " " + new string('*', nodes[i].m_StarContainer.m_CurrentStarsCount) + (avatar ? " (avatar)" : string.Empty));
			}
		}

		// The map's root while the map shows, else null.
		static cMapVisualRoot ShownMap()
		{
			cMapVisualRoot map = UnityEngine.Object.FindObjectOfType<cMapVisualRoot>();
			return map != null && map.gameObject.activeInHierarchy ? map : null;
		}

		// level N: the map comes up again (its on-show events run: locks from the saved progress, the avatar walks to a
		// newly opened node), then node N's button is clicked; a locked node's disabled button does nothing.
		public void Level(int level)
		{
			cMapVisualRoot map = ShownMap();
			if (map == null)
			{
				m_Out.WriteLine("no map shown");
				return;
			}
			bool shown = false;
			// Turning the map off and on again reruns its on-enable events. The listener notes
			// when those events finish, so the node is clicked only after the locks are set and
			// the avatar has walked. The wait is capped at 300 frames, 10 s. The listener is
			// removed afterwards, so later shows do not call it.
			cEventContainer onShow = (cEventContainer)map.GetComponentInChildren<cOnEnable>().m_OnEnableEvent;
			cBaseListener.CallbackListenerDelegate done = delegate { shown = true; };
			onShow.RegisterListener(done);
			map.gameObject.SetActive(false);
			map.gameObject.SetActive(true);
			for (int i = 0; i < 300 && !shown; ++i)
			{
				Frames(1);
			}
			onShow.UnregisterListener(done);
			cMapNode[] nodes = map.m_LevelsRoot.GetComponentsInChildren<cMapNode>();
			for (int i = 0; i < nodes.Length; ++i)
			{
				if (nodes[i].m_LevelNum == level)
				{
					// The click goes through the node's uGUI button, so a locked node's disabled
					// button ignores it.
					nodes[i].m_EasyButtonContainer.GetInstance().GetComponent<UnityEngine.UI.Button>().OnPointerClick(null);
					Frames(10);
					if (Main.Get<cContextManager>().GetContext() == Scene.PUZZLE)
					{
						Settle();
					}
					return;
				}
			}
			m_Out.WriteLine("no map node " + level);
		}

		// Runs frames while real time passes (the lives' timers count real seconds), at most 60 s.
		public void Wait(float seconds)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			// Frames run only while real time passes, because the lives' timers read the clock. A
			// request of more than 60 s is cut to 60.
			while (watch.Elapsed.TotalSeconds < Math.Min(seconds, 60f))
			{
				Frames(1);
				System.Threading.Thread.Sleep(30);
			}
		}

		// The tutorial on screen: which one runs, the backgrounds shown, the hand, the highlighted gems (its texts are labels: show).
		public void ShowTutorial()
		{
			cTutorialManager tutorials = Main.Get<cTutorialManager>();
			m_Out.WriteLine("tutorial: " + (tutorials.IsAnyTutorialActive() ? tutorials.m_ActiveTutorial.m_TutorialID.ToString() : "none"));
			cTutorialVisualRoot visual = UnityEngine.Object.FindObjectOfType<cTutorialVisualRoot>();
			StringBuilder text = new StringBuilder("overlay:");
			// Each index of m_BackgroundVisible is printed as the modal background type with that
			// value.
			for (int i = 0; i < visual.m_BackgroundVisible.Length; ++i)
			{
				if (visual.m_BackgroundVisible[i])
				{
					text.Append(' ').Append((cTutorialManager.eModalBackgroundType)i);
				}
			}
			m_Out.WriteLine(text);
			m_Out.WriteLine("hand: " + (visual.m_HelpingHand.gameObject.activeSelf ? "shown" : "hidden"));
			text = new StringBuilder("highlighted:");
			cGameBoard board = Main.Get<cGameBoard>();
			for (int row = 0; row < board.m_Rows; ++row)
			{
				for (int column = 0; column < board.m_Columns; ++column)
				{
					cTile tile = board.GetTile(row, column);
					if (tile != null && tile.GetGem() != null && tile.GetGem().m_TutorialHighlight == cBaseManager.VisibilityState.Show)
					{
						text.Append(' ').Append(row).Append(',').Append(column);
					}
				}
			}
			m_Out.WriteLine(text);
		}

		// The prompts' saved state: the rate-me status, the notification permission and the free-gift counters.
		public void ShowStatus()
		{
			cRateMeManager rateMe = cRateMeManager.GetInstance();
			// A given rating is reported before a denied one. The raw RateMeStatus value is
			// printed beside it, and it reads 0 when the key was never saved.
			string status = rateMe.HasRatingBeenGiven() ? "RATED" : rateMe.HasRatingBeenDenied() ? "DENIED" : "NOT_ASKED";
			m_Out.WriteLine("rate-me: " + status + " (RateMeStatus " + PlayerPrefs.GetInt("RateMeStatus") + ")");
			m_Out.WriteLine("notifications: " + (cUserNotificationManager.GetInstance().ArePermissionsGranted() ? "granted" : "not granted") + " (free gifts counted " + PlayerPrefs.GetInt("playerpref_notif_giftcounter") + ", request " + PlayerPrefs.GetInt("playerpref_notif_giftindex") + ")");
		}
	}
}
