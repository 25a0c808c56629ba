/*
 * Declares an empty special-tile component that inherits all its behaviour from cSpecialTileBase.
 */
using UnityEngine;

public class cBottleFiller : cSpecialTileBase
{
}
