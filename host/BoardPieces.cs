using ElneRex;
using UnityEngine;

namespace Host
{
	// The scene's templates for board obstacles, collectables and the boss.
	public static class BoardPieces
	{
		public static void Build(GameObject root, GameObject puzzleScreen, cPuzzleManager pm, cGameBoard board)
		{
		}

		// One character for what lies on or under a tile's gem; ' ' for nothing.
		public static char Mark(cTile tile)
		{
			return ' ';
		}
	}
}
