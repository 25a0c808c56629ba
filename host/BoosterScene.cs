using ElneRex;
using UnityEngine;

namespace Host
{
	// The scene's booster buttons, coin label and lifeline popup.
	public static class BoosterScene
	{
		public static void Build(GameObject root, GameObject puzzleScreen, GameObject map, cPuzzleManager pm)
		{
		}
	}
}
