// Stand-in for Soomla's StoreInfo (the Soomla SDK is not in this build); see README.
using System.Collections.Generic;

namespace Soomla.Store
{
	public class StoreInfo
	{
		static Dictionary<string, VirtualItem> s_Items = new Dictionary<string, VirtualItem>();
		static VirtualCategory[] s_Categories = new VirtualCategory[0];

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			s_Items.Clear();
			List<VirtualItem> items = new List<VirtualItem>(assets.GetCurrencies());
			items.AddRange(assets.GetGoods());
			items.AddRange(assets.GetCurrencyPacks());
			foreach (VirtualItem item in items)
			{
				s_Items[item.ItemId] = item;
			}
			s_Categories = assets.GetCategories();
		}

		internal static ICollection<VirtualItem> GetAllItems()
		{
			return s_Items.Values;
		}

		/// <summary>
		/// An unknown id gives null in this stub, unlike Soomla, which throws
		/// VirtualItemNotFoundException.
		/// </summary>
		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			s_Items.TryGetValue(itemId, out item);
			return item;
		}

		public static VirtualCategory GetCategoryForVirtualGood(string goodItemId)
		{
			foreach (VirtualCategory category in s_Categories)
			{
				if (category.GoodItemIds.Contains(goodItemId))
				{
					return category;
				}
			}
			return null;
		}
	}
}
