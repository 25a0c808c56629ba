/*
 * Reference-counts clients of a Java trunk class. The first clientAwake passes the Unity player
 * class and current activity to its p method. clientPause forwards a change to q only when the
 * state actually flips. The last clientDestroy sends a final pause if still resumed, then calls r.
 */
using UnityEngine;

public class RalsaTroTrunkInterface
{
	static bool gResumed;
	static int gNumClients = 0;

	//----------------------------------------------------------------------
	static AndroidJavaClass getTrunk() {
		return new AndroidJavaClass("com.elnerex.android.trunk.a");
	}

	//----------------------------------------------------------------------
	public static void clientAwake() {
		if (gNumClients++ == 0) {
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			object[] args = new object[] { unityPlayer, unityPlayer.GetStatic<AndroidJavaObject>("currentActivity") };
			AndroidJavaClass trunk = getTrunk();
			trunk.CallStatic("p", args);
			gResumed = true;
		}
	}

	//----------------------------------------------------------------------
	public static void clientPause(bool pauseStatus) {
		// gResumed equal to pauseStatus means the request differs from the current state. For
		// example, while resumed (true), a pause of true calls q(true); a repeated pause is
		// ignored.
		if (gResumed == pauseStatus && gNumClients > 0) {
			gResumed = !pauseStatus;
			object[] args = new object[] { pauseStatus };
			AndroidJavaClass trunk = getTrunk();
			trunk.CallStatic("q", args);
		}
	}

	//----------------------------------------------------------------------
	public static void clientDestroy() {
		if (--gNumClients == 0) {
			AndroidJavaClass trunk = getTrunk();
			if (gResumed) {
				gResumed = false;
				object[] args = new object[] { false };
				trunk.CallStatic("q", args);
			}
			trunk.CallStatic("r");
		}
	}
}
