/// <summary>
/// Store item contract: name, description and price as strings, plus purchase calls.
/// </summary>
public interface iStoreItem
{
	string m_UniqueName { get; }
	string m_Description { get; }
	string m_Price { get; }

	void PurchaseItem();
	void OnPurchaseStart();
	void OnPurchaseSuccess();
	void OnPurchaseFailed();
}
