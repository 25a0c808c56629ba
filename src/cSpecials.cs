/*
 * Pairs a special gem type with a tile, with no behaviour.
 */
using UnityEngine;

public class cSpecials
{
    public cGem.eGemTypes m_Special;
    public cTile m_Tile;
}
