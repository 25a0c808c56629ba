/*
 * Checks the event framework beneath the game: button-driven context switches that notify
 * listeners, the priority order of listener calls, and how Main looks managers up, creating a
 * missing one or finding one already in the scene.
 */
using System.Collections.Generic;
using System.IO;
using ElneRex;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Scene")]
	public class FrameworkTests
	{
		[Fact]
		public void ScreenNavigationSwitchesContextThroughTheButtonsEvents()
		{
			StringWriter output = new StringWriter();
			Shell shell = TestScene.Start(output);
			int notified = 0;
			Main.Get<cContextManager>().RegisterListener(delegate { notified++; });
			shell.Execute("press PlayButton");
			shell.Execute("show");
			// The count reaches 2 after PlayButton and 4 after MapButton and HomeButton, though
			// HomeButton leaves the context at Map, as the joined lines show.
			Assert.Equal(2, notified);
			shell.Execute("press MapButton");
			shell.Execute("show");
			shell.Execute("press HomeButton");
			shell.Execute("show");
			Assert.Equal(4, notified);
			Assert.Equal("context: Puzzle|screens: Puzzle|context: Map|screens: Map|context: Map|screens: Map", TestScene.Lines(output, "context", "screens"));
		}

		[Fact]
		public void ListenersAreCalledHighThenNormalThenLowOnce()
		{
			TestScene.Start(new StringWriter());
			cBaseListenerManager manager = Main.Get<cLevelManager>();
			List<string> calls = new List<string>();
			ElneRex.EasyEvent.cBaseListener.CallbackListenerDelegate low = delegate { calls.Add("low"); };
			ElneRex.EasyEvent.cBaseListener.CallbackListenerDelegate high = null;
			// high unregisters itself during its own call, so the second NotifyListeners reaches
			// only normal and low.
			high = delegate { calls.Add("high"); manager.UnregisterListener(high, cBaseListenerManager.ePriority.HIGH); };
			manager.RegisterListener(low, cBaseListenerManager.ePriority.LOW);
			manager.RegisterListener(high, cBaseListenerManager.ePriority.HIGH);
			manager.RegisterListener(delegate { calls.Add("normal"); });
			// low is registered twice yet called once per notification.
			manager.RegisterListener(low, cBaseListenerManager.ePriority.LOW);
			manager.NotifyListeners();
			manager.NotifyListeners();
			Assert.Equal(new[] { "high", "normal", "low", "normal", "low" }, calls.ToArray());
		}

		[Fact]
		public void MainCreatesAMissingManagerOnceAndFindsOneInTheScene()
		{
			TestScene.Start(new StringWriter());
			Assert.Null(Main.GetIfExists<cAnimatorDisabler>());
			cAnimatorDisabler created = Main.Get<cAnimatorDisabler>();
			Assert.Same(created, Main.Get<cAnimatorDisabler>());
			Frame.Run(0.1f);
			Assert.True(created != null);
			Assert.Same(created, Main.GetIfExists(typeof(cAnimatorDisabler)));
			// After a frame, the created manager is the only one of its type in the scene.
			Assert.Single(Object.FindObjectsOfType<cAnimatorDisabler>());
			Object.Destroy(created.gameObject);
			Frame.Run(0.1f);
			Assert.Null(Main.GetIfExists<cAnimatorDisabler>());
			cUIEventsManager placed = new GameObject("UIEvents").AddComponent<cUIEventsManager>();
			// A manager placed in the scene by hand is found rather than a new one created.
			Assert.Same(placed, Main.Get<cUIEventsManager>());
		}
	}
}
