/*
 * Decides whether an arriving gift is discarded at once, and records the senders of gifts that
 * must be unique. Two inspector-set rule arrays drive both overrides. Removal rules drop a
 * matching gift when the player's store balance of a linked item is above zero. Uniqueness rules
 * drop it when the player's save data reports the gift id, type and sender as not unique.
 * SaveGiftToPlayerData records the sender in that same save data object for gifts matching a
 * uniqueness rule.
 */
using System; using ElneRex.Gifting; using ElneRex.Store; using UnityEngine; public class cGiftManager_MMU : cGiftManager {
[System.Serializable]
public class cGiftImmediateRemoval
{
    public cGiftManager.eGiftType m_GiftType;
    [Tooltip("This is the id of the gift item as sent through FB app requests (e.g. energy_gift_01")]
    public string m_GiftItemId = string.Empty;
    [Tooltip("This is the id of the store item we want to check to see if we already own it (i.e. pet_09)")]
    public string m_StoreItemId = string.Empty;
}

[System.Serializable]
public class cGiftEnsureUnique
{
    public cGiftManager.eGiftType m_GiftType;
    public string m_GiftItemId = string.Empty;
}

public cGiftImmediateRemoval[] m_ImmediateRemovalRules;
public cGiftEnsureUnique[] m_EnsureUniqueRules;

protected override bool ShouldDeleteGiftImmediatly(string soomlaItemID, cGiftManager.eGiftType giftType, string senderId)
{
    bool _delete = false;

    int l = m_ImmediateRemovalRules.Length;
    for (int i = 0; i < l; i++)
    {
        // Entries missing either id are skipped, so a half-filled rule never removes gifts.
        if (string.IsNullOrEmpty(m_ImmediateRemovalRules[i].m_GiftItemId) == false && string.IsNullOrEmpty(m_ImmediateRemovalRules[i].m_StoreItemId) == false)
        {
            if (giftType == m_ImmediateRemovalRules[i].m_GiftType && string.Compare(soomlaItemID, m_ImmediateRemovalRules[i].m_GiftItemId) == 0)
            {
                // If no store manager instance exists, this rule cannot trigger and the gift is
                // kept as far as it goes.
                if (cFatStoreManager.GetInstance() != null && cFatStoreManager.GetInstance().GetItemBalance(m_ImmediateRemovalRules[i].m_StoreItemId) > 0)
                {
                    _delete = true;
                    break;
                }
            }
        }
    }


    // Uniqueness rules are checked only when no removal rule matched.
    if (_delete != true)
    {
        l = m_EnsureUniqueRules.Length;
        for (int i = 0; i < l; i++)
        {
            if (string.IsNullOrEmpty(m_EnsureUniqueRules[i].m_GiftItemId) == false)
            {
                if (giftType == m_EnsureUniqueRules[i].m_GiftType && string.Compare(soomlaItemID, m_EnsureUniqueRules[i].m_GiftItemId) == 0)
                {
                    if (cSaveDataComponent_Player.GetInstance().GetSaveData().IsGiftUnique(m_EnsureUniqueRules[i].m_GiftItemId, giftType, senderId) == false)
                    {
                        _delete = true;
                        break;
                    }
                }
            }
        }
    }
    
    if (_delete == true)
    {
        return true;
    }

    // Rules can only add deletions; the base decision still applies to gifts no rule drops.
    return base.ShouldDeleteGiftImmediatly(soomlaItemID, giftType, senderId);
}

protected override void SaveGiftToPlayerData(string soomlaItemID, cGiftManager.eGiftType giftType, string senderId)
{
    int l = m_EnsureUniqueRules.Length;
    for (int i = 0; i < l; i++)
    {
        if (string.IsNullOrEmpty(m_EnsureUniqueRules[i].m_GiftItemId) == false)
        {
            if (giftType == m_EnsureUniqueRules[i].m_GiftType && string.Compare(soomlaItemID, m_EnsureUniqueRules[i].m_GiftItemId) == 0)
            {
                // There is no break here, so duplicate matching rules save the sender once per
                // rule.
                cSaveDataComponent_Player.GetInstance().GetSaveData().SaveGiftSender(soomlaItemID, giftType, senderId);                
            }
        }
    }
} }
