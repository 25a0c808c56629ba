// Stand-in for the scene's Soomla Highway object (the Soomla SDK is not in this build); see README.
// When the game starts it runs a state sync; with no sync server here, it finishes a frame later on the local state.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Highway
{
	public class SoomlaHighway : MonoBehaviour
	{
		IEnumerator Start()
		{
			HighwayEvents.OnStateSyncStarted();
			yield return null;
			HighwayEvents.OnStateSyncFinished(new List<string>(), new List<string>());
		}
	}
}
