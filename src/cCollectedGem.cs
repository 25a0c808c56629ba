/*
 * A collected piece that looks like the gem it came from and flies to the level objective's
 * position. On finishing, it adds one to its objective and tints the cauldron before the base
 * deactivates it.
 */
using UnityEngine;
using ElneRex;

public class cCollectedGem : cCollectedBase
{
	private cGem.eGemTypes m_GemType;

	public override void SetMaterial(GameObject startObject)
	{
		cGem gem = startObject.GetComponent<cGem>();
		m_GemType = gem.m_Type;

		cGemMaterial gemMaterial = Main.Get<cPuzzleManager>().GemManager.GetGemMaterialForGem(gem.m_GemColour, gem.m_Type);
		MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
		// Without a gem material, the renderer keeps its current material and no collected
		// material is set, but the scale is still copied.
		if (gemMaterial != null && meshRenderer != null)
		{
			meshRenderer.material = gemMaterial.m_Material;
			meshRenderer.material.SetTexture("_MainTex", gemMaterial.m_Texture);
			m_CollectedMaterial = gemMaterial.m_CollectedMaterial;
		}
		transform.localScale = startObject.transform.localScale;

		base.SetMaterial(startObject);
	}

	public override void SetEndPos()
	{
		m_EndPosition = Main.Get<cLevelObjective>().GetLevelObjectivePosition();
		base.SetEndPos();
	}

	public override void OnTriggered()
	{
		Main.Get<cPuzzleManager>().GemManager.PlayIngredientCollectedSFX(m_GemType);
	}

	public override void Finished()
	{
		Main.Get<cLevelObjective>().ObjectiveCollected(m_Objective, 1);
		Main.Get<cLevelObjective>().TriggerCauldronColourChange(m_Objective, transform);
		base.Finished();
	}
}
