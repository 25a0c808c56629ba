/*
 * Blocker thrown at a board gem: TriggerThrownBlocker stores the target gem and blocker kind, then
 * starts the base collect flight toward that gem. On arrival it turns the target into an orb, rune
 * stone, double rune stone or ice block, sets falling and clearing, and refreshes tile info.
 */
using UnityEngine;
using System.Collections;using System.Xml.Serialization;using System.Xml;using System.Collections.Generic;using System;
using ElneRex;

public class cThrownBlocker : cCollectedBase
{
	private eBossBlockers m_Type;
	private cGem m_EndGem = null;
	public Material m_IceMaterial;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	public void TriggerThrownBlocker(GameObject startObject, cGem endGem, eBossBlockers type)
	{
		// Both fields are stored before the collect call; SetEndPos reads m_EndGem, and
		// SetMaterial and Finished switch on m_Type.
		m_EndGem = endGem;
		m_Type = type;
		TriggerCollected(eLevelObjective.Count, startObject, 0, Vector3.zero);
		transform.localScale = Vector3.one;
	}
	
	public override void SetEndPos()
	{
		m_EndPosition =  m_EndGem.transform.position;
		base.SetEndPos();
	}
	
	public override void SetMaterial(GameObject startObject)
	{
		// Only the first child's MeshRenderer is used; if it is missing, no material is set and
		// only the base step runs.
		MeshRenderer materialRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
		if(materialRenderer)
		{
			cGemMaterial gemMaterial = null;
			
			switch(m_Type)
			{
			case eBossBlockers.RuneStone:
			{
			 	gemMaterial = Main.Get<cPuzzleManager>().GemManager.GetGemMaterialForGem(cGem.eGemColour.None,cGem.eGemTypes.RuneStone);
			}break;
			case eBossBlockers.DoubleRuneStone:
			{
			 	gemMaterial = Main.Get<cPuzzleManager>().GemManager.GetGemMaterialForGem(cGem.eGemColour.None,cGem.eGemTypes.RuneStone_Two);
			}break;
			case eBossBlockers.Orb:
			{
			 	gemMaterial = Main.Get<cPuzzleManager>().GemManager.GetGemMaterialForGem(cGem.eGemColour.None,cGem.eGemTypes.Orb);
			}break;
			case eBossBlockers.Ice:
			{
				// Ice assigns its material directly and leaves gemMaterial null, so the texture
				// step below is skipped.
				materialRenderer.material = m_IceMaterial;
			}break;
			default:
			{
				//no current Material
			}break;
			}
			
			if(gemMaterial != null)
			{
				// The material is reassigned only when it differs, but the gem texture is set on
				// it either way.
				if(materialRenderer.material != gemMaterial.m_Material)
				{
					materialRenderer.material = gemMaterial.m_Material;
				}
				
				materialRenderer.material.SetTexture("_MainTex", gemMaterial.m_Texture);
			}
		}
		
		base.SetMaterial(startObject);
	}
	
	public override void Finished()
	{ 
		switch(m_Type)
		{
		case eBossBlockers.Orb:
		{
			m_EndGem.m_Type = cGem.eGemTypes.Orb;
			m_EndGem.SetState(eGemStates.Changing);
			// Every converting case follows the gem change with the same idle check and
			// falling-and-clearing state.
			Main.Get<cGameBoard>().SetAreAllGemsIdle();
			Main.Get<cPuzzleManager>().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
		}break;
		case eBossBlockers.RuneStone:
		{
			m_EndGem.m_Type = cGem.eGemTypes.RuneStone;
			m_EndGem.SetState(eGemStates.Changing);
			Main.Get<cGameBoard>().SetAreAllGemsIdle();
			Main.Get<cPuzzleManager>().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
		}break;
		case eBossBlockers.DoubleRuneStone:
		{
			m_EndGem.m_Type = cGem.eGemTypes.RuneStone_Two;
			m_EndGem.SetState(eGemStates.Changing);
			Main.Get<cGameBoard>().SetAreAllGemsIdle();
			Main.Get<cPuzzleManager>().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
		}break;
		case eBossBlockers.Ice:
		{
			m_EndGem.SetIceBlock();
			Main.Get<cGameBoard>().SetAreAllGemsIdle();
			Main.Get<cPuzzleManager>().MoveManager.SetState(eMoveState.GemsFallingAndClearing);
		}break;
		// Other blocker kinds change no gem but still refresh tile info and finish.
		default:
		{
			//no current Material
		}break;
		}
		Main.Get<cGameBoard>().RefreshTileInfo();
		base.Finished();
	}
	
	public override bool HasObjectBeenCollected(GameObject startObject)
	{
		// Always false, so this blocker is never treated as already collected.
		return false;
	}
}
