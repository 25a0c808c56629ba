// Stand-in for Soomla's StoreInventory (the Soomla SDK is not in this build); see README.
using System;
using UnityEngine;

namespace Soomla.Store
{
	public class StoreInventory
	{
		const string BalanceKey = "soomla.balance.";
		const string EquippedKey = "soomla.equipped.";

		/// <summary>
		/// An unknown id reads as 0 here, where Soomla throws VirtualItemNotFoundException.
		/// </summary>
		public static int GetItemBalance(string itemId)
		{
			return PlayerPrefs.GetInt(BalanceKey + itemId);
		}

		public static void GiveItem(string itemId, int amount)
		{
			ChangeBalance(StoreInfo.GetItemByItemId(itemId), amount);
		}

		public static void TakeItem(string itemId, int amount)
		{
			ChangeBalance(StoreInfo.GetItemByItemId(itemId), -amount);
		}

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			if (item.CanBuy())
			{
				item.PurchaseType.Buy(item, "");
			}
		}

		public static bool IsVirtualGoodEquipped(string goodItemId)
		{
			return PlayerPrefs.GetInt(EquippedKey + goodItemId) == 1;
		}

		public static void EquipVirtualGood(string goodItemId)
		{
			// With no balance this stub returns silently, where Soomla throws
			// NotEnoughGoodsException.
			if (GetItemBalance(goodItemId) < 1)
			{
				return;
			}
			VirtualCategory category = StoreInfo.GetCategoryForVirtualGood(goodItemId);
			if (category != null)
			{
				foreach (string other in category.GoodItemIds)
				{
					PlayerPrefs.SetInt(EquippedKey + other, 0);
				}
			}
			PlayerPrefs.SetInt(EquippedKey + goodItemId, 1);
		}

		internal static void ResetState()
		{
			foreach (VirtualItem item in StoreInfo.GetAllItems())
			{
				PlayerPrefs.SetInt(EquippedKey + item.ItemId, 0);
				int balance = GetItemBalance(item.ItemId);
				if (balance != 0)
				{
					ChangeBalance(item, -balance);
				}
			}
		}

		internal static void SetBalance(VirtualItem item, int balance)
		{
			ChangeBalance(item, balance - GetItemBalance(item.ItemId));
		}

		static void ChangeBalance(VirtualItem item, int amount)
		{
			SingleUsePackVG pack = item as SingleUsePackVG;
			if (pack != null)
			{
				ChangeBalance(StoreInfo.GetItemByItemId(pack.GoodItemId), pack.GoodAmount * amount);
				return;
			}
			VirtualCurrencyPack currencyPack = item as VirtualCurrencyPack;
			if (currencyPack != null)
			{
				ChangeBalance(StoreInfo.GetItemByItemId(currencyPack.CurrencyItemId), currencyPack.CurrencyAmount * amount);
				return;
			}
			int oldBalance = GetItemBalance(item.ItemId);
			int balance = Math.Max(oldBalance + amount, 0);
			if (item is LifetimeVG)
			{
				balance = Math.Min(balance, 1);
			}
			PlayerPrefs.SetInt(BalanceKey + item.ItemId, balance);
			if (item is VirtualCurrency)
			{
				StoreEvents.OnCurrencyBalanceChanged((VirtualCurrency)item, balance, balance - oldBalance);
			}
			else
			{
				StoreEvents.OnGoodBalanceChanged((VirtualGood)item, balance, balance - oldBalance);
			}
		}
	}
}
