/*
 * Notification rules that pass both the first permission request and any re-request only when
 * running as an iOS or Android player. Every other platform, the editor included, fails both, and
 * SetupRules adds no rules.
 */
using UnityEngine;

public class cLocalNotificationRules_MMU : ElneRex.cLocalNotificationManagerRules {

    public override void SetupRules()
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

    public override bool PassRulesForReRequest()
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
}
