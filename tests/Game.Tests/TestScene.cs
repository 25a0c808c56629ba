using System;
using System.IO;
using System.Linq;
using ElneRex;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The scene tests share static state (Main.Get, PlayerPrefs, environment variables,
	/// Console.Out), so they must never run in parallel.
	/// </summary>
	[CollectionDefinition("Scene", DisableParallelization = true)]
	public class SceneCollection
	{
	}

	// Starts the game as the host does, with empty saved data.
	public static class TestScene
	{
		public static Shell Start(TextWriter output)
		{
			Shell shell = StartFirstTime(output);
			// A player who has been through the first-time tutorials (the puzzle screen holds them), saved as the game saves them.
			foreach (cTutorialContainer tutorial in Shell.FindActive("PuzzleScreen").GetComponent<ElneRex.EasyUI.cElementContainer>().m_ContentTemplate.GetComponentsInChildren<cTutorialContainer>(true))
			{
				Main.Get<cBackupManager>().BackupTutorial(tutorial.m_TutorialID);
			}
			return shell;
		}

		// Starts the game as a first-time player: empty saved data, the tutorials still to come.
		public static Shell StartFirstTime(TextWriter output)
		{
			// The folder is per process, so separate test processes don't read each other's saved
			// data.
			string prefs = Path.Combine(Path.GetTempPath(), "match3-tests-" + Environment.ProcessId);
			Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefs);
			// The variable is set first so the reload reads from this process's folder; DeleteAll
			// then clears whatever an earlier test saved there.
			PlayerPrefs.Reload();
			PlayerPrefs.DeleteAll();
			Shell shell = new Shell(output);
			return shell;
		}

		// A second start of the host on the same saved data.
		public static Shell Restart(TextWriter output)
		{
			// No DeleteAll here, so what the previous shell saved is kept.
			PlayerPrefs.Reload();
			return new Shell(output);
		}

		// Opens level N from the map as a player who has reached it.
		public static void Level(Shell shell, int level)
		{
			// The high level is stored as level - 1, e.g. 86 for level 87 and 0 for level 1.
			Main.Get<cBackupManager>().BackupHighLevel(level - 1);
			shell.Execute("level " + level);
		}

		// Level 87 (tests/Game.Tests/Resources) won: one swap lines up the three blue gems it asks for.
		public static void WinLevel87(Shell shell)
		{
			Level(shell, 87);
			shell.Execute("swipe 0 2 right");
			shell.Execute("settle");
			shell.Execute("frames 200");
		}

		// The social services' answers from the JSON given (single quotes stand for double ones), until ResetSocialData.
		public static void SetSocialData(string json)
		{
			string path = Path.Combine(Path.GetTempPath(), "match3-social-" + Environment.ProcessId + ".json");
			// Every apostrophe is turned into a double quote, so the JSON can't hold a literal
			// single quote.
			File.WriteAllText(path, json.Replace('\'', '"'));
			Environment.SetEnvironmentVariable("SOCIAL_DATA", path);
			Social.SocialData.Reload();
		}

		public static void ResetSocialData()
		{
			// A null value removes the variable.
			Environment.SetEnvironmentVariable("SOCIAL_DATA", null);
			Social.SocialData.Reload();
		}

		// The lines a shell printed that start with one of the prefixes, joined with '|'.
		public static string Lines(StringWriter output, params string[] prefixes)
		{
			// Trim also drops the '\r' of CRLF endings. With no prefixes, nothing matches and the
			// result is "".
			return string.Join("|", output.ToString().Split('\n').Select(l => l.Trim()).Where(l => prefixes.Any(p => l.StartsWith(p))));
		}

		// The screens shown, as show prints them.
		public static string Screens(Shell shell, StringWriter output)
		{
			shell.Execute("show");
			// Output builds up over every show, so the last screens line is the current one. If
			// none was printed, this gives "".
			return Lines(output, "screens").Split('|').Last();
		}

		// Runs the commands with the console (the game's Debug lines) caught; returns what it printed.
		public static string Console(Shell shell, params string[] commands)
		{
			TextWriter console = System.Console.Out;
			StringWriter caught = new StringWriter();
			System.Console.SetOut(caught);
			try
			{
				foreach (string command in commands)
				{
					shell.Execute(command);
				}
			}
			finally
			{
				// Restored in finally so a failing command doesn't leave the console caught for
				// later tests.
				System.Console.SetOut(console);
			}
			return caught.ToString();
		}

		// The text of the shown label of that name, null when none is shown.
		public static string Label(string name)
		{
			GameObject label = Shell.FindActive(name);
			return label != null ? label.GetComponent<TMPro.TextMeshProUGUI>().text : null;
		}

		// The board's rows as the host shows their cells, joined with '/'.
		public static string Board()
		{
			cGameBoard board = Main.Get<cGameBoard>();
			return string.Join("/", Enumerable.Range(0, board.m_Rows).Select(r => string.Concat(Enumerable.Range(0, board.m_Columns).Select(c => Shell.Cell(board.GetTile(r, c))))));
		}

		// The gems on the board that pass the test.
		public static int Count(Func<cGem, bool> test)
		{
			cGameBoard board = Main.Get<cGameBoard>();
			int count = 0;
			for (int r = 0; r < board.m_Rows; ++r)
			{
				for (int c = 0; c < board.m_Columns; ++c)
				{
					cGem gem = board.GetTile(r, c).GetGem();
					// Tiles with no gem are never counted.
					count += gem != null && test(gem) ? 1 : 0;
				}
			}
			return count;
		}
	}
}
