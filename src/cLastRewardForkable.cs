/*
 * Answers a fork condition by checking whether the reward manager's last reward group equals
 * m_RewardType.
 */
using ElneRex;
using ElneRex.EasyEvent;
using UnityEngine;

public class cLastRewardForkable : MonoBehaviour, IForkable
{
    public cRewardManager.eRewardGroup m_RewardType;
    public string GetForkDescription()
    {
        return string.Format("Was last reward a " + m_RewardType.ToString() + "?");
    }

    public bool SolveCondition()
    {
        return Main.Get<cRewardManager>().m_LastReward == m_RewardType;
    }
}
