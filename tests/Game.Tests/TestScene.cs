using System;
using System.IO;
using System.Linq;
using ElneRex;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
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
			// A player who has been through the first-time tutorials, saved as the game saves them.
			foreach (int tutorial in Main.Get<cTutorialManager>().m_Tutorials.Keys)
			{
				Main.Get<cBackupManager>().BackupTutorial(tutorial);
			}
			return shell;
		}

		// Starts the game as a first-time player: empty saved data, the tutorials still to come.
		public static Shell StartFirstTime(TextWriter output)
		{
			string prefs = Path.Combine(Path.GetTempPath(), "match3-tests-" + Environment.ProcessId);
			Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefs);
			PlayerPrefs.Reload();
			PlayerPrefs.DeleteAll();
			Shell shell = new Shell(output);
			return shell;
		}

		// The lines a shell printed that start with one of the prefixes, joined with '|'.
		public static string Lines(StringWriter output, params string[] prefixes)
		{
			return string.Join("|", output.ToString().Split('\n').Select(l => l.Trim()).Where(l => prefixes.Any(p => l.StartsWith(p))));
		}
	}
}
