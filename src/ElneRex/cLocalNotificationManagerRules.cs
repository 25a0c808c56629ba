/*
 * Abstract hooks whose subclasses decide whether a first or repeated notification request may
 * proceed.
 */
using UnityEngine;

namespace ElneRex
{
	public abstract class cLocalNotificationManagerRules : MonoBehaviour
	{
		public abstract void SetupRules();
		public abstract bool PassRulesForFirstRequest();
		public abstract bool PassRulesForReRequest();
	}
}
