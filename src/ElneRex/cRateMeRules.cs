/*
 * Abstract rule set that cRateMeManager needs beside it, which decides when first, new-version and
 * repeat rate-me requests may be shown.
 */
using UnityEngine;

namespace ElneRex
{
	public abstract class cRateMeRules : MonoBehaviour
	{
		public abstract void SetupRules();

		public abstract void OnVersionUpgraded();

		public abstract bool PassRulesForFirstRequest();
		public abstract bool PassRulesForNewVersionRequest();
		public abstract bool PassRulesForReRequest();
	}
}
