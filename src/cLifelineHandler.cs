/*
 * Chooses which lifeline offer is shown each time its object is enabled. Enabling hides every
 * offer, then shows either the discount offer, saving it as not yet bought, or the offer at the
 * current retry index. Invoke index 0 moves to the next offer, marks the discount as bought and
 * hides it. Index 1 resets the retry index. The discount state is saved and restored through
 * cBackupManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class cLifelineHandler : ElneRex.EasyEvent.InvokableListenerBehaviour
{
    public int m_CurrencyIndex;
    public int m_LifelineContext;
    public List<Transform> m_LifelineOffers;
    public Transform m_LifelineDiscount;
    public string m_DiscountSoomlaCostID;

    private int m_RetryCounter;
    private bool m_DiscountBought = true;

    public override void GetInvokeDescriptions(List<string> reference)
    {
        reference.Add("Prepare Next Offer");
        reference.Add("Reset Offers");
    }

    public override void Invoke(int index)
    {
        switch(index)
        {
            case 0:
                // The index stops at the last offer, so with three offers it goes 0, 1, 2 and then
                // the last offer repeats.
                if(m_RetryCounter < m_LifelineOffers.Count - 1)
                {
                    m_LifelineOffers[m_RetryCounter].gameObject.SetActive(false);
                    m_RetryCounter++;
                }

                m_DiscountBought = true;
                ElneRex.Main.Get<cBackupManager>().BackupDiscountBought(m_DiscountBought);

                m_LifelineDiscount.gameObject.SetActive(false);
                break;
            case 1:
                m_RetryCounter = 0;
                break;
        }
    }

    private void Awake()
    {
        // The saved discount state is restored before the offers are hidden, so OnEnable decides
        // from the stored value.
        m_DiscountBought = ElneRex.Main.Get<cBackupManager>().RestoreDiscountBought();
        HideAllLifelines();
    }

    private void HideAllLifelines()
    {
        for (int i = 0; i < m_LifelineOffers.Count; ++i )
        {
            m_LifelineOffers[i].gameObject.SetActive(false);
        }
        m_LifelineDiscount.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Hiding everything first ensures only one offer is visible after the choice below.
        HideAllLifelines();

        if(CanShowDiscount())
        {
            m_LifelineDiscount.gameObject.SetActive(true);
            m_DiscountBought = false;
            ElneRex.Main.Get<cBackupManager>().BackupDiscountBought(m_DiscountBought);
        }
        else
        {
            m_LifelineOffers[m_RetryCounter].gameObject.SetActive(true);
        }

        cPetManager petManager = ElneRex.Main.Get<cPetManager>();
        if(petManager != null)
        {
            petManager.DisablePetEffects();
        }
    }

    private bool CanShowDiscount()
    {
        if (ElneRex.Main.Get<ElneRex.cContextManager>().GetContext() != m_LifelineContext)
        {
            return false;
        }

        // The discount can appear only on the first offer of a run and only in the matching
        // context.
        if(m_RetryCounter != 0)
        {
            return false;
        }

        // A discount that was shown but not bought keeps appearing, without the store or currency
        // checks below.
        if(m_DiscountBought == false)
        {
            return true;
        }

        if(ElneRex.Store.cFatStoreManager.GetInstance() == null ||
            string.IsNullOrEmpty(m_DiscountSoomlaCostID))
        {
            return false; 
        }

        if( ElneRex.Store.cFatStoreManager.GetInstance().HasSoomlaBeenInitialised() == false)
        {
            return false;
        }

        int discountCost = Convert.ToInt32(ElneRex.Store.cFatStoreManager.GetInstance().GetItemCost(m_DiscountSoomlaCostID, string.Empty));

        // The discount is offered only when the player cannot afford it: with a cost of 50 and 30
        // held, this returns true.
        if (ElneRex.Main.Get<cCurrencyManager>().GetValue(m_CurrencyIndex) >= discountCost)
        {
            return false;
        }

        return true;
    }
}
