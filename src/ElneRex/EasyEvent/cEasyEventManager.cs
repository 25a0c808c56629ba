/*
 * Declares a manager type deriving from cBaseManager that adds no members.
 */
using UnityEngine;
using ElneRex;

namespace ElneRex.EasyEvent
{
    public class cEasyEventManager : cBaseManager
    {
    }
}
