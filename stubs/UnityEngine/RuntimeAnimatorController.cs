// Stand-in for Unity's RuntimeAnimatorController (the engine is not in this build); see README.
// The animation asset reduced to its timing: states not listed as looping play for stateLength, then go to exitState.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public float stateLength = 0.25f;
		public string exitState = string.Empty;
		public List<string> loopingStates = new List<string>();
	}
}
