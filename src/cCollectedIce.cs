/*
 * Collected ice piece that flies to the level objective position, adds one to the Ice objective
 * and changes the cauldron colour on finishing, and counts as collected once no Ice remains.
 */
using UnityEngine;
using System.Collections;using System.Xml.Serialization;using System.Xml;using System.Collections.Generic;using System;
using ElneRex;

public class cCollectedIce : cCollectedBase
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
		Main.Get<cLevelObjective>().ObjectiveCollected(eLevelObjective.Ice, 1);
		Main.Get<cLevelObjective>().TriggerCauldronColourChange(eLevelObjective.Ice, transform);
		base.Finished();
	}
	
	public override bool HasObjectBeenCollected(GameObject startObject)
	{
		return (Main.Get<cLevelObjective>().GetRemainingObjective(eLevelObjective.Ice) <= 0);
	}
	
	public override void OnTriggered()
	{
		// Takes the ice template's scale and does not call a base step.
		transform.localScale = Main.Get<cPuzzleManager>().GemManager.m_IceTemplate.transform.localScale;
	}
}
