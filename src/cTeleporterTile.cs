/*
 * Declares the teleporter role a tile can have: none, entrance or exit.
 */
using UnityEngine;

using ElneRex;

public class cTeleporterTile : MonoBehaviour
{
	public enum eTeleporter
	{
		NONE,
		ENTRANCE,
		EXIT,
	}
}
