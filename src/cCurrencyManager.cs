/*
 * Tracks a list of currencies, each described by a CurrencyData entry and matched by index to the
 * key at m_DataManager.m_Currencies. Balances of currencies flagged m_ManagedBySoomla live in the
 * store through cFatStoreManager; the rest are saved through cBackupManager, where -1 means
 * nothing is stored. Timer currencies gain one unit per elapsed span, checked every half second by
 * UpdateTimers once OnInitialise has run. Bonus multipliers shorten those spans. Store, sync and
 * download events, as well as saved value changes, trigger NotifyListeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Highway;
using ElneRex;
using ElneRex.Sync;
using ElneRex.Store;
using System;
using Soomla.Store;
using ElneRex.EasyUI;
using Soomla;

[System.Serializable]
public class cCurrencyManager : cBaseListenerManager
{
    [SerializeField]
    public List<CurrencyData> m_CurrencyData;
    public cEditorDataManager m_DataManager;
    /// <summary>
    /// Keeps OnInitialise from attaching the store, sync and download handlers a second time when
    /// it runs again.
    /// </summary>
    private bool m_SoomlaEventsRegistered;
    public bool m_OutOfMoney;

    /// <summary>
    /// Per-currency settings plus live timer state. m_TimerSecs is the start of the current span in
    /// whole seconds since 1970, and m_TimerSpan is its length in seconds. m_BonusMultiplier is a
    /// fraction (0.25 for 25%) that shortens spans, and m_BonusMultiplierBackup holds the value
    /// that ResetBonuses last cleared.
    /// </summary>
    [System.Serializable]
    public class CurrencyData
    {
        public bool m_ManagedBySoomla;
        public string m_SoomlaItemId;
        public bool m_StartMaxed;
        public bool m_HardCapped;
        public int m_MaxValueAmount;

        public bool m_IsTimer;
        public float m_SpanMultiplier;
        public int m_MinRewardSpanSecs;
        public int m_MaxRewardSpanSecs;
        public long m_TimerSecs;
        public int m_TimerSpan;
        public float m_BonusMultiplier;
        public bool m_TimerFrozen;

        public float m_BonusMultiplierBackup;
    }

    private void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {
        this.NotifyListeners();
    }

    private void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        this.NotifyListeners();
    }

    private void onRestoreTransactions(bool success)
    {
        this.NotifyListeners();
    }

    public void onStateSyncFinished(IList<string> x, IList<string> y)
    {
        this.NotifyListeners();
    }    

    public void onDownloadedStoreData()
    {
        this.NotifyListeners();
    }

    protected override void OnInitialise()
    {
        if (!m_SoomlaEventsRegistered)
        {
            HighwayEvents.OnStateSyncFinished += onStateSyncFinished;
            StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
            StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
            StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactions;
            cFFDatabaseController.OnDownloadedStoreData += onDownloadedStoreData;
            m_SoomlaEventsRegistered = true;
        }

        base.OnInitialise();
        // Polls UpdateTimers every 0.5 seconds, starting without delay.
        InvokeRepeating("UpdateTimers", 0, 0.5f);
        this.ResetData();
    }

    /// <summary>
    /// For each currency whose multiplier differs from its backup, converts the remaining time back
    /// to an unboosted span by dividing by (1 - backup), then scales it by (1 - current) and
    /// restarts the span at the current time. Example: 80 s left with a backup of 0.2 gives 100 s,
    /// and a current multiplier of 0.5 turns that into a 50 s span starting now.
    /// </summary>
    public void ApplyBonuses()
    {
        for (int i = 0; i < m_CurrencyData.Count; ++i)
        {
            if (m_CurrencyData[i].m_BonusMultiplier == m_CurrencyData[i].m_BonusMultiplierBackup)
                continue;

            float time = m_CurrencyData[i].m_TimerSecs - this.GetSecondTotal() + m_CurrencyData[i].m_TimerSpan;
            m_CurrencyData[i].m_TimerSpan = (int)(time / (1 - m_CurrencyData[i].m_BonusMultiplierBackup));
            m_CurrencyData[i].m_TimerSecs = GetSecondTotal();
            time = m_CurrencyData[i].m_TimerSecs - this.GetSecondTotal() + m_CurrencyData[i].m_TimerSpan;
            m_CurrencyData[i].m_TimerSpan = (int)(time * (1 - m_CurrencyData[i].m_BonusMultiplier));
            m_CurrencyData[i].m_TimerSecs = GetSecondTotal();
        }
    }

    private float GetSecsToEnd(CurrencyData data)
    {
        // Computes the time left to the span end in milliseconds, converts it to seconds and
        // divides by (1 - bonus); for example, 30 s left with a bonus of 0.25 reads as 40 s. The
        // result is negative once the span end has passed.
        var timeLeftInMilliseconds = (data.m_TimerSecs + data.m_TimerSpan) * 1000 - this.GetMillisecondsTotal();
        return (float)(timeLeftInMilliseconds * 0.001f / (1 - data.m_BonusMultiplier));
    }

    public void ResetBonuses()
    {
        for (int i = 0; i < m_CurrencyData.Count; ++i)
        {
            m_CurrencyData[i].m_BonusMultiplierBackup = m_CurrencyData[i].m_BonusMultiplier;
            m_CurrencyData[i].m_BonusMultiplier = 0;
        }
    }

    public void AddBonus(int currencyIndex, int percent)
    {
        this.m_CurrencyData[currencyIndex].m_BonusMultiplier += percent * 0.01f;
    }

    /// <summary>
    /// Restores each currency's multiplier, span length and span start from cBackupManager. A -1
    /// length or start means none was saved, so the minimum span or the current time is used
    /// instead and saved at once; nothing is restored when the manager is missing.
    /// </summary>
    private void ResetData()
    {
        // Load backed up data
        cBackupManager backupManager = ElneRex.Main.Get<cBackupManager>();
        if (backupManager == null) return;

        for (int i = 0; i < m_CurrencyData.Count; i++)
        {
            //Reset bonuses
            m_CurrencyData[i].m_BonusMultiplier = backupManager.RestoreCurrencyBonusMultiplier(m_DataManager.m_Currencies[i]);

            // Reset timers
            m_CurrencyData[i].m_TimerSpan = backupManager.RestoreCurrencyTimerSpan(m_DataManager.m_Currencies[i]);
            if (m_CurrencyData[i].m_TimerSpan == -1)
            {
                m_CurrencyData[i].m_TimerSpan = m_CurrencyData[i].m_MinRewardSpanSecs;
                backupManager.BackupCurrencyTimerSpan(m_DataManager.m_Currencies[i], m_CurrencyData[i].m_TimerSpan);
            }

            m_CurrencyData[i].m_TimerSecs = backupManager.RestoreCurrencyTimerLastTime(m_DataManager.m_Currencies[i]);
            if (m_CurrencyData[i].m_TimerSecs == -1)
            {
                m_CurrencyData[i].m_TimerSecs = this.GetSecondTotal();
                backupManager.BackupCurrencyTimerLastTime(m_DataManager.m_Currencies[i], m_CurrencyData[i].m_TimerSecs);
            }
        }

        // Moves the restored multipliers into their backups and zeroes the live values, so
        // ApplyBonuses sees a difference once bonuses are added again.
        ResetBonuses();
    }

    public void ResetProgress()
    {
        this.ResetData();
    }

    /// <summary>
    /// For a store-managed currency, an uninitialised store reads as 0. A negative store balance is
    /// topped up by its absolute value (a balance of -3 gets 3 for free) and reported as 0.
    /// </summary>
    private int RestoreCurrencyValue(int index)
    {
        if (m_CurrencyData[index].m_ManagedBySoomla)
        {
            cFatStoreManager store = cFatStoreManager.GetInstance();

            if (store != null && store.HasSoomlaBeenInitialised())
            {
                int value = store.GetItemBalance(m_CurrencyData[index].m_SoomlaItemId);

                if (value < 0)
                {
                    var amountToGive = value * -1;

                    store.GiveItemForFree(m_CurrencyData[index].m_SoomlaItemId, amountToGive, "Detected Negative Balance: Fixing", true);

                    return 0;
                }

                return value;
            }
            else
                return 0;
        }
        else
        {
            cBackupManager backupManager = ElneRex.Main.GetIfExists<cBackupManager>();
            if (backupManager == null) return 0;

            int value = backupManager.RestoreCurrencyValue(m_DataManager.m_Currencies[index]);
            // -1 means no saved value, so the currency reads as its start value: m_MaxValueAmount
            // when m_StartMaxed is set, otherwise 0.
            if (value == -1) return m_CurrencyData[index].m_StartMaxed ? m_CurrencyData[index].m_MaxValueAmount : 0;

            return value;
        }
    }

    public float GetTimer(int index)
    {
        // Returns -1 for a frozen (capped) timer; otherwise returns the bonus-scaled seconds until
        // the next unit.
        return this.m_CurrencyData[index].m_TimerFrozen ? -1 : this.GetSecsToEnd(this.m_CurrencyData[index]);
    }

    public int GetValue(int index)
    {
        return RestoreCurrencyValue(index);
    }

    public void ResetValue(int index, string why)
    {
        // A store-managed currency loses its whole positive balance; any other currency gets -1
        // saved, so its next read returns the start value.
        if (m_CurrencyData[index].m_ManagedBySoomla)
        {
            cFatStoreManager store = cFatStoreManager.GetInstance();

            if (store != null)
            {
                int value = store.GetItemBalance(m_CurrencyData[index].m_SoomlaItemId);

                if (value > 0)
                    store.TakeItem(m_CurrencyData[index].m_SoomlaItemId, value, why);
            }
        }
        else
        {
            SetValue(index, -1);
        }
    }

    public int GetCap(int index)
    {
        // -1 means the currency has no hard cap.
        if (m_CurrencyData[index].m_HardCapped == false) return -1;
        return m_CurrencyData[index].m_MaxValueAmount;
    }

    public int GetMinRewardSpan(int index)
    {
        return m_CurrencyData[index].m_MinRewardSpanSecs;
    }

    private void SetValue(int index, int newValue)
    {
        if (m_CurrencyData[index].m_ManagedBySoomla)
            return;
        else
        {
            ElneRex.Main.Get<cBackupManager>().BackupCurrencyValue(m_DataManager.m_Currencies[index], newValue);

            NotifyListeners();
        }
    }

    void UpdateTimers()
    {
        // Iterates over the key list, so m_CurrencyData needs at least as many entries as
        // m_DataManager.m_Currencies.
        int count = m_DataManager.m_Currencies.Count;
        for (int i = 0; i < count; i++)
            ManageTimers(m_DataManager.m_Currencies[i], i);
    }

    bool IsTimerActive(CurrencyData data)
    {
        return data.m_TimerFrozen == false;
    }

    public void ModifyMaxValueCount(int index, int value)
    {
        CurrencyData data = m_CurrencyData[index];
        data.m_MaxValueAmount += value;
    }

    /// <summary>
    /// For a store-managed currency, a positive value is given and a negative one taken; a balance
    /// short of the amount is left unchanged. Saved currencies are floored at 0 and, when hard
    /// capped, limited to the max: 3 - 5 gives 0, and 8 + 5 with a cap of 10 gives 10.
    /// </summary>
    public void ModifyValue(int index, int value, string why = "")
    {
        if (m_CurrencyData[index].m_ManagedBySoomla)
        {
            if (value == 0) return;

            if (value > 0)
                this.GiveCurrencyItemForFree(index, value, why);
            else
                this.TakeCurrencyItem(index, -value, why);
        }
        else
        {
            CurrencyData data = m_CurrencyData[index];

            int cur_value = RestoreCurrencyValue(index);
            cur_value = Mathf.Max(cur_value + value, 0);

            if (data.m_HardCapped)
                cur_value = Mathf.Min(cur_value, data.m_MaxValueAmount);

            this.SetValue(index, cur_value);
        }
    }

    public bool GiveCurrencyItemForFree(int index, int numGiven, string why)
    {
        // Returns whether the request was passed to the store. The currency must be store-managed
        // with a non-empty item id, and a store instance must exist.
        if (m_CurrencyData[index].m_ManagedBySoomla && !string.IsNullOrEmpty(m_CurrencyData[index].m_SoomlaItemId) && cFatStoreManager.GetInstance())
        {
            cFatStoreManager.GetInstance().GiveItemForFree(m_CurrencyData[index].m_SoomlaItemId, numGiven, why, false);
            return true;
        }

        return false;
    }

    public bool TakeCurrencyItem(int index, int numUsed, string why)
    {
        // Also requires the store balance to cover numUsed; otherwise nothing is taken and false
        // is returned.
        if (m_CurrencyData[index].m_ManagedBySoomla && !string.IsNullOrEmpty(m_CurrencyData[index].m_SoomlaItemId) && cFatStoreManager.GetInstance() && cFatStoreManager.GetInstance().GetItemBalance(m_CurrencyData[index].m_SoomlaItemId) >= numUsed)
        {
            cFatStoreManager.GetInstance().TakeItem(m_CurrencyData[index].m_SoomlaItemId, numUsed, why);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Only timer currencies are processed. At or above a hard cap, the saved value is clamped to
    /// the cap and the timer frozen, once. Below the cap, a frozen timer restarts from the current
    /// time and that start is saved.
    /// </summary>
    void ManageTimers(string type, int index)
    {
        if (!m_CurrencyData[index].m_IsTimer)
            return;

        CurrencyData data = m_CurrencyData[index];

        // Get the current value
        int value = RestoreCurrencyValue(index);

        // Check against max 
        if (data.m_HardCapped && value >= data.m_MaxValueAmount)
        {
            if (data.m_TimerFrozen == false)
            {
                // Only set min of value and max
                SetValue(index, Mathf.Min(value, data.m_MaxValueAmount));
                data.m_TimerFrozen = true;
            }

            return;
        }

        // Restart the timer
        if (data.m_TimerFrozen)
        {
            data.m_TimerFrozen = false;
            data.m_TimerSecs = this.GetSecondTotal();

            ElneRex.Main.Get<cBackupManager>().BackupCurrencyTimerLastTime(type, data.m_TimerSecs);
        }

        //The difference between end of the timer and current time. If negative, the timer has been reached
        if (GetSecsToEnd(data) < 0)
        {
            // Catches up on each whole span that has elapsed, adding one unit per span until any
            // hard cap is reached. The span start advances by the old span, and the next span is
            // span × m_SpanMultiplier, clamped to the min and max, then shortened by the bonus.
            // With span 60, multiplier 1.5, min 30, max 120 and no bonus, 300 s away covers spans
            // 60, 90 and 120, adding three units.
            while (this.GetSecondTotal() - data.m_TimerSecs > data.m_TimerSpan && (!data.m_HardCapped || value < data.m_MaxValueAmount))
            {
                Debug.Log(" We reached the timer " + index + " with exceeding " + (this.GetSecondTotal() - data.m_TimerSecs));

                value++;

                //Increase timer
                data.m_TimerSecs += data.m_TimerSpan;

                data.m_TimerSpan = (int)((Mathf.Clamp((int)(data.m_TimerSpan * data.m_SpanMultiplier), data.m_MinRewardSpanSecs, data.m_MaxRewardSpanSecs)) * (1f - data.m_BonusMultiplier));
            }

            // The span, value and span start are saved after the loop, even when no unit was
            // added.
            ElneRex.Main.Get<cBackupManager>().BackupCurrencyTimerSpan(type, data.m_TimerSpan);

            SetValue(index, value);

            ElneRex.Main.Get<cBackupManager>().BackupCurrencyTimerLastTime(type, data.m_TimerSecs);
        }
    }

    /// <summary>
    /// Every clock helper reads DateTime.Now, the local device time. The 1970-based totals subtract
    /// a plain date with no time-zone conversion, so they count local wall-clock time rather than
    /// UTC.
    /// </summary>
    public System.DateTime GetRealDate()
    {
        return System.DateTime.Now;
    }

    public long GetSecondSince(System.DateTime reference)
    {
        return (long)this.GetRealDate().Subtract(reference).TotalSeconds;
    }

    public double GetMillisecondsTotal()
    {
        return this.GetRealDate().Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds;
    }

    public long GetSecondTotal()
    {
        return (long)this.GetRealDate().Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
    }

    public long GetDayTotal()
    {
        return (long)this.GetRealDate().Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalDays;
    }

    public int GetHour()
    {
        return this.GetRealDate().Hour;
    }

    public int GetMinute()
    {
        return this.GetRealDate().Minute;
    }

    public int GetSecond()
    {
        return this.GetRealDate().Second;
    }
}
