using System.Collections.Generic;
using ElneRex.EasyEvent;
using ElneRex.Store;
using TMPro;
using UnityEngine;

// an item of the store screen (a coin pack): shows its name and price, and is bought through the store manager
public class cStoreItem : MonoBehaviour, iStoreItem, IInvokable
{
	public string m_SoomlaItemID;
	public TextMeshProUGUI m_NameText;
	public TextMeshProUGUI m_PriceText;

	public string m_UniqueName { get { return cFatStoreManager.GetInstance().GetItemName(m_SoomlaItemID, false); } }
	public string m_Description { get { return cFatStoreManager.GetInstance().GetItemDescription(m_SoomlaItemID, false); } }
	public string m_Price { get { return cFatStoreManager.GetInstance().GetItemCost(m_SoomlaItemID, string.Empty); } }

	void OnEnable()
	{
		m_NameText.text = m_UniqueName;
		m_PriceText.text = m_Price;
	}

	public void GetInvokeDescriptions(List<string> reference)
	{
		reference.Add("Purchase");
	}

	public void Invoke(int index)
	{
		PurchaseItem();
	}

	public void PurchaseItem()
	{
		cFatStoreManager.GetInstance().StartPurchaseItem(m_SoomlaItemID,
														cFatStoreManager.GetInstance().IsRealMoneyPurchase(m_SoomlaItemID),
														new cFatStoreManager.StartPurchaseCallback(OnPurchaseStart),
														new cFatStoreManager.SuccessfulPurchaseCallback(OnPurchaseSuccess),
														new cFatStoreManager.FailedPurchaseCallback(OnPurchaseFailed));
	}

	public void OnPurchaseStart()
	{}

	public void OnPurchaseSuccess()
	{}

	public void OnPurchaseFailed()
	{}
}
