/*
 * Answers a fork condition with whether Facebook is logged in; a missing Facebook manager counts
 * as not logged in.
 */
using ElneRex.EasyEvent;
using ElneRex.ZendeNor;
using UnityEngine;

public class cFacebookLoginForkable : MonoBehaviour, IForkable
{
    public string GetForkDescription()
    {
        return "Is Facebook logged in?";
    }

    public bool SolveCondition()
    {
        cFacebookManager manager = cFacebookManager.GetInstance();
        if (manager == null)
        {
            return false;
        }
        return manager.IsLoggedIn();
    }
}
