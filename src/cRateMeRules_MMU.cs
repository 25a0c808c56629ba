/*
 * Rate-me rules that allow every request type on iPhone and Android players and refuse it on any
 * other platform, including the editor; the setup and upgrade hooks do nothing.
 */
using UnityEngine;

public class cRateMeRules_MMU : ElneRex.cRateMeRules {

    public override void SetupRules()
    {
    }

    public override void OnVersionUpgraded()
    {
    }

    public override bool PassRulesForFirstRequest()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return true;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            return true;
        }

        return false;
    }

    public override bool PassRulesForNewVersionRequest()
    {
        return PassRulesForFirstRequest();
    }

    public override bool PassRulesForReRequest()
    {
        return PassRulesForFirstRequest();
    }
}
