/*
 * Keeps a count label in step with the booster manager while enabled and starts a store purchase
 * when invoked. OnEnable registers RefreshCount with the currency manager and refreshes at once;
 * OnDisable unregisters only if that manager still exists. Invoke and PurchaseItem both go through
 * the store, whose callbacks forward success or failure to the optional events.
 */
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.Store;
using TMPro;

// a booster visual: shows how many the player owns, and as a store item buys its good with coins
public class cRewardBooster : cRewardBase, IInvokable
{
	public eBoosterType m_Type;
	// the good bought; empty: the pack of the booster chosen to buy (cBoosterManager.GetBoosterToBuy)
	public string m_SoomlaItemID;
	public TextMeshProUGUI m_Count;
	public InvokableListenerBehaviour m_OnPurchaseSuccessEvent;
	public InvokableListenerBehaviour m_OnPurchaseFailedEvent;

	private string GetItemID()
	{
		// Resolved on each purchase, so an empty ID follows whichever booster is chosen at that
		// moment.
		return string.IsNullOrEmpty(m_SoomlaItemID) ? Main.Get<cBoosterManager>().GetPackItemID(Main.Get<cBoosterManager>().GetBoosterToBuy()) : m_SoomlaItemID;
	}

	private void OnEnable()
	{
		Main.Get<cCurrencyManager>().RegisterListener(RefreshCount);
		RefreshCount();
	}

	private void OnDisable()
	{
		// GetIfExists lets disabling during teardown skip unregistering when the manager is
		// already gone.
		cCurrencyManager currencyManager = Main.GetIfExists<cCurrencyManager>();
		if (currencyManager != null)
		{
			currencyManager.UnregisterListener(RefreshCount);
		}
	}

	private void RefreshCount()
	{
		if (m_Count != null)
		{
			m_Count.text = Main.Get<cBoosterManager>().GetBoosterCount(m_Type).ToString();
		}
	}

	public void GetInvokeDescriptions(List<string> reference)
	{
		// A single invokable action is exposed, and Invoke ignores its index, so any index
		// purchases.
		reference.Add("Purchase");
	}

	public void Invoke(int index)
	{
		PurchaseItem();
	}

	public void PurchaseItem()
	{
		string itemID = GetItemID();
		// Whether this is a real-money purchase is asked of the store for the same item ID.
		cFatStoreManager.GetInstance().StartPurchaseItem(itemID,
														cFatStoreManager.GetInstance().IsRealMoneyPurchase(itemID),
														new cFatStoreManager.StartPurchaseCallback(OnPurchaseStart),
														new cFatStoreManager.SuccessfulPurchaseCallback(OnPurchaseSuccess),
														new cFatStoreManager.FailedPurchaseCallback(OnPurchaseFailed));
	}

	public void OnPurchaseStart()
	{}

	public void OnPurchaseSuccess()
	{
		// Each event is optional and is fired with field index 0.
		if (m_OnPurchaseSuccessEvent != null)
		{
			m_OnPurchaseSuccessEvent.Invoke(0);
		}
	}

	public void OnPurchaseFailed()
	{
		if (m_OnPurchaseFailedEvent != null)
		{
			m_OnPurchaseFailedEvent.Invoke(0);
		}
	}
}
