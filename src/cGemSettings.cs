/*
 * Serializable entry pairing a gem colour's RGB value and name with one cGemMaterial for each gem
 * variant.
 */
using ElneRex.EasyUI.Effects;
using System;
using UnityEngine;

[Serializable]
public class cGemSettings
{
  public cGem.eGemColour m_Colour;
  public Color m_ColourRGB;
  public string m_Name = string.Empty;
  public cGemMaterial m_Standard;
  public cGemMaterial m_RowClear;
  public cGemMaterial m_ColumnClear;
  public cGemMaterial m_DiagonalClear;
  public cGemMaterial m_Bomb;
  public cGemMaterial m_Imp;
  public cGemMaterial m_EmptyBottle;
  [HideInInspector]
  public cGem.eGemTypes m_GemType;
}
