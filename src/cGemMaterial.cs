/*
 * Serializable rendering data for one gem variant: body, shadow and glow materials and textures,
 * an optional replacement mesh, collected visuals, tint colours, scale, and the effects played
 * when collected or removed.
 */
using ElneRex.EasyUI.Effects;
using System;
using UnityEngine;

[Serializable]
public class cGemMaterial
{
  public Material m_Material;
  public Texture m_Texture;
  public Material m_ShadowMaterial;
  public Texture m_ShadowAlpha;
  public Texture m_GlowTexture;
  public GameObject m_AlternateMesh;
  public cCollectedBase m_CollectedTemplate;
  public Material m_CollectedMaterial;
  public Color m_ShadowColour = Color.white;
  public Color m_GlowColour = Color.white;
  public float m_Scale = 1f;
  public eEffects m_CollectedEffect = eEffects.PieceCollected;
  public eEffects m_RemovedEffect = eEffects.PieceRemoved;
}
