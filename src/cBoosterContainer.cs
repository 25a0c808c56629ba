/*
 * Serializable container of cBooster events keyed by eBoosterType; all behaviour is inherited.
 */
using UnityEngine;

using ElneRex.EasyEvent;

[System.Serializable]
public class cBoosterContainer : cBaseEventContainer<cBooster, eBoosterType>
{
    public cBoosterContainer() { }
}
