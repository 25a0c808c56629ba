/*
 * Collected cobweb piece: it targets the level objective position, and on finishing records one
 * cobweb and changes the cauldron colour before the base finish runs.
 */
using UnityEngine;
using System.Collections;using System.Xml.Serialization;using System.Xml;using System.Collections.Generic;using System;
using ElneRex;

public class cCollectedCobweb : cCollectedBase
{
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	public override void SetEndPos()
	{
		m_EndPosition = Main.Get<cLevelObjective>().GetLevelObjectivePosition();
		base.SetEndPos();
	}
	
	public override void Finished()
	{ 
		Main.Get<cLevelObjective>().CobwebCollected();
		Main.Get<cLevelObjective>().TriggerCauldronColourChange(eLevelObjective.Cobwebs, transform);
		base.Finished();
	}
	
	public override bool HasObjectBeenCollected(GameObject startObject)
	{
		// True once the remaining cobweb count is zero or below; startObject is not used.
		return (Main.Get<cLevelObjective>().GetRemainingCobweb() <= 0);
	}
}
