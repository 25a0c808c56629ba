/*
 * Holds a single public target transform for other code to read.
 */
using UnityEngine;

public class cDynamicObject : MonoBehaviour
{
	public Transform _TargetObject;
}
