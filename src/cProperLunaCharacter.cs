/*
 * Empty marker component; cLunaIngame.Start looks for it on its parent.
 */
using UnityEngine;
using ElneRex;

public class cProperLunaCharacter : MonoBehaviour
{
    void Start () 
    {
    
    }
    void Update () 
    {

    }
}
