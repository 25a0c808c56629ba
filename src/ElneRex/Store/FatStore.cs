/*
 * Declares the game's whole catalogue for the Soomla store library: two virtual currencies, six
 * real-money coin packs, coin-priced goods (lifelines, energy, boosts, boost packs, sticker packs,
 * sticker pieces, pets and a starting-coins value), and seven categories that group them. Each
 * item is a public static field built once, when the class is first used, and is paired with a
 * const string item ID. Every cross reference goes through those IDs: prices, the boost packs'
 * target goods and the category lists. The four IStoreAssets getters collect those fields into a
 * fresh array on each call, so an item reaches the store only if it is both declared and listed in
 * its getter. GetVersion decides when the stored definitions on a device are replaced.
 */
using System.Collections.Generic;

using Soomla.Store;

namespace ElneRex.Store {
	/// <summary>
	/// This class defines our game's economy and the assets that it uses (its coins, goods and their prices etc.)
	/// </summary>
	public class FatStore : IStoreAssets {
		/// <summary>
		/// The getter for the version of our IStoreAssets. You can handle versions yourself. If we recognize that it's different
		/// from the one we have in our local storage (the one that's already in the device), we update it with one that you pass.
		/// </summary>
		public int GetVersion() {
			// Raise this number whenever any item, price, pack amount or category in the class
			// changes. As the summary explains, the definitions already saved on a device are
			// replaced only when the version differs, so an edit shipped with 22 left as it is
			// would not replace what players already have stored.
			return 22;
		}

		/// <summary>
		/// The getter for the virtual currencies.
		/// </summary>
		/// <returns>The virtual currencies that are supposed to be defined.</returns>
		public VirtualCurrency[] GetCurrencies() {
			// Both currencies are listed here because goods and packs refer to them only by item
			// ID string, so each ID has to resolve to a declared currency. COINS_CURRENCY_ITEM_ID
			// prices nearly every good and backs every coin pack. FRIENDS_PET_09_CURRENCY_ITEM_ID
			// prices PET_09_GOOD and nothing else.
			return new VirtualCurrency[]{COINS_CURRENCY,
										FRIENDS_PET_09_CURRENCY};
		}

		/// <summary>
		/// The getter for the virtual goods.
		/// </summary>
		/// <returns>The virtual goods that are supposed to be defined.</returns>
		public VirtualGood[] GetGoods() {
			//purchase items
			return new [] {
				LIFELINE_01_GOOD,
				LIFELINE_02_GOOD,
				LIFELINE_03_GOOD,
				LIFELINE_04_GOOD,
				LIFELINE_DISCOUNTED_01_GOOD,

				ENERGY_REFILL_01_GOOD,
				ENERGY_GIFT_01_GOOD,

				BOOST_REMOVE_SINGLE_01_GOOD,
				BOOST_REMOVE_ROW_01_GOOD,
				BOOST_REMOVE_COLUMN_01_GOOD,
				BOOST_REMOVE_COLOUR_01_GOOD,

				//PET STICKER PIECES
				STICKER_PET_02_01_GOOD,
				STICKER_PET_02_02_GOOD,
				STICKER_PET_02_03_GOOD,
				STICKER_PET_02_04_GOOD,
				STICKER_PET_02_05_GOOD,
				STICKER_PET_02_06_GOOD,
				STICKER_PET_02_07_GOOD,
				STICKER_PET_02_08_GOOD,
				STICKER_PET_02_09_GOOD,
				STICKER_PET_02_10_GOOD,

				STICKER_PET_03_01_GOOD,
				STICKER_PET_03_02_GOOD,
				STICKER_PET_03_03_GOOD,
				STICKER_PET_03_04_GOOD,
				STICKER_PET_03_05_GOOD,
				STICKER_PET_03_06_GOOD,
				STICKER_PET_03_07_GOOD,
				STICKER_PET_03_08_GOOD,
				STICKER_PET_03_09_GOOD,
				STICKER_PET_03_10_GOOD,

				STICKER_PET_04_01_GOOD,
				STICKER_PET_04_02_GOOD,
				STICKER_PET_04_03_GOOD,
				STICKER_PET_04_04_GOOD,
				STICKER_PET_04_05_GOOD,
				STICKER_PET_04_06_GOOD,
				STICKER_PET_04_07_GOOD,
				STICKER_PET_04_08_GOOD,
				STICKER_PET_04_09_GOOD,
				STICKER_PET_04_10_GOOD,

				STICKER_PET_05_01_GOOD,
				STICKER_PET_05_02_GOOD,
				STICKER_PET_05_03_GOOD,
				STICKER_PET_05_04_GOOD,
				STICKER_PET_05_05_GOOD,
				STICKER_PET_05_06_GOOD,
				STICKER_PET_05_07_GOOD,
				STICKER_PET_05_08_GOOD,
				STICKER_PET_05_09_GOOD,
				STICKER_PET_05_10_GOOD,

				STICKER_PET_06_01_GOOD,
				STICKER_PET_06_02_GOOD,
				STICKER_PET_06_03_GOOD,
				STICKER_PET_06_04_GOOD,
				STICKER_PET_06_05_GOOD,
				STICKER_PET_06_06_GOOD,
				STICKER_PET_06_07_GOOD,
				STICKER_PET_06_08_GOOD,
				STICKER_PET_06_09_GOOD,
				STICKER_PET_06_10_GOOD,

				STARTING_VALUE_COINS_01_GOOD,

				//MORE PET STICKER PIECES
				STICKER_PET_07_01_GOOD,
				STICKER_PET_07_02_GOOD,
				STICKER_PET_07_03_GOOD,
				STICKER_PET_07_04_GOOD,
				STICKER_PET_07_05_GOOD,
				STICKER_PET_07_06_GOOD,
				STICKER_PET_07_07_GOOD,
				STICKER_PET_07_08_GOOD,
				STICKER_PET_07_09_GOOD,
				STICKER_PET_07_10_GOOD,

				STICKER_PET_08_01_GOOD,
				STICKER_PET_08_02_GOOD,
				STICKER_PET_08_03_GOOD,
				STICKER_PET_08_04_GOOD,
				STICKER_PET_08_05_GOOD,
				STICKER_PET_08_06_GOOD,
				STICKER_PET_08_07_GOOD,
				STICKER_PET_08_08_GOOD,
				STICKER_PET_08_09_GOOD,
				STICKER_PET_08_10_GOOD,

				STICKER_PET_10_01_GOOD,
				STICKER_PET_10_02_GOOD,
				STICKER_PET_10_03_GOOD,
				STICKER_PET_10_04_GOOD,
				STICKER_PET_10_05_GOOD,
				STICKER_PET_10_06_GOOD,
				STICKER_PET_10_07_GOOD,
				STICKER_PET_10_08_GOOD,
				STICKER_PET_10_09_GOOD,
				STICKER_PET_10_10_GOOD,

				//PETS
				PET_01_GOOD,
				PET_02_GOOD,
				PET_03_GOOD,
				PET_04_GOOD,
				PET_05_GOOD,
				PET_06_GOOD,
				PET_07_GOOD,
				PET_08_GOOD,
				PET_09_GOOD,
				PET_10_GOOD,

				//STICKER PACKS
				STICKER_PACK_01_GOOD,
				STICKER_PACK_02_GOOD,
				STICKER_PACK_03_GOOD,

				//boosts pack
				BOOST_PURCHASE_PACK_REMOVE_SINGLE_01_GOOD,
				BOOST_PURCHASE_PACK_REMOVE_ROW_01_GOOD,
				BOOST_PURCHASE_PACK_REMOVE_COLUMN_01_GOOD,
				BOOST_PURCHASE_PACK_REMOVE_COLOUR_01_GOOD
			};
		}

		/// <summary>
		/// The getter for the virtual currency packs.
		/// </summary>
		/// <returns>The virtual currency packs that are supposed to be defined. 
		/// Those will be available in the market to purchase.</returns>
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			// Only coin packs are bought through the platform market. Each pairs a coin amount
			// with a product ID and a price, and the coin rate per unit of price rises with pack
			// size: 10/0.99 ≈ 10.1, 55/4.99 ≈ 11.0, 115/9.99 ≈ 11.5, 275/22.99 ≈ 12.0, 550/44.99 ≈
			// 12.2 and 1275/99.99 ≈ 12.75. None of the six yields FRIENDS_PET_09_CURRENCY.
			return new VirtualCurrencyPack[] {IAP_SMALL_PACK,
											IAP_MEDIUM_PACK,
											IAP_LARGE_PACK,
											IAP_XL_PACK,
											IAP_HUGE_PACK,
											IAP_GIGANTIC_PACK};
		}

		/// <summary>
		/// The getter for the virtual categories.
		/// </summary>
		/// <returns>The virtual categories that are supposed to be defined.</returns>
		public VirtualCategory[] GetCategories() {
			// Every good returned by GetGoods sits in exactly one of these seven categories. The
			// counts match on both sides: lifelines 5, energy 2, sticker packs 3, sticker pieces
			// 80, boosts 8 (four singles plus four packs), pets 10 and starting items 1, which
			// gives 109 IDs. GetGoods also lists 109 goods. A good added to GetGoods without being
			// added to a category breaks this pairing.
			return new VirtualCategory[] {LIFELINE_CATEGORY,
											ENERGY_CATEGORY,
											STICKER_PACK_CATEGORY,
											STICKER_PET_PIECES_CATEGORY,
											BOOSTS_CATEGORY,
											PETS_CATEGORY,
											STARTING_VALUES_CATEGORY
											};
		}

		#region Currencies
		/// <summary>
		/// This is a const, so it is a compile-time constant. Packs, purchase types and categories
		/// can use it no matter where their static fields are declared. The store tracks the coin
		/// balance under this exact string, so it has to stay distinct from every other item ID in
		/// the class.
		/// </summary>
		public const string COINS_CURRENCY_ITEM_ID = "currency_coins";

		/// <summary>
		/// The empty second argument is the currency's description. The field is static but not
		/// readonly, and GetCurrencies reads it at call time, so any reassignment made before the
		/// store reads its assets would change what is returned.
		/// </summary>
		public static VirtualCurrency COINS_CURRENCY = new VirtualCurrency(
			"Coins",							//name
			"",									//description (appears in the market place)
			COINS_CURRENCY_ITEM_ID				//current item ID
			);

		/// <summary>
		/// This is the second currency, and exactly one good is priced in it: PET_09_GOOD costs 3
		/// of it.
		/// </summary>
		public const string FRIENDS_PET_09_CURRENCY_ITEM_ID = "friends_pet_09_currency";

		/// <summary>
		/// Its balance is kept apart from COINS_CURRENCY, so coins bought in any pack can never pay
		/// for pet 09. Only a balance of this currency can.
		/// </summary>
		public static VirtualCurrency FRIENDS_PET_09_CURRENCY = new VirtualCurrency(
			"Tokens for Pet_09",					//name
			"Tokens needed for getting the special pet 09",	//description (appears in the market place)
			FRIENDS_PET_09_CURRENCY_ITEM_ID			//current item ID
			);

		/** MARKET ITEMS **/

		public const string IAP_SMALL_ITEM_ID = "iap_coin_pack_small";
		/// <summary>
		/// The product ID is the identifier sent to the platform's app store through MarketItem and
		/// must match a product set up there. The item ID above it is how the game's store refers
		/// to the pack. The six product IDs differ only in their size word.
		/// </summary>
		public const string IAP_SMALL_PRODUCT_ID = "mmu_small_coin";
		/// <summary>
		/// The description "10" repeats the coin amount given two arguments later. If you change
		/// one, change the other, or the market text will disagree with what the buyer receives.
		/// The price 0.99 is the value given to MarketItem for this product.
		/// </summary>
		public static VirtualCurrencyPack IAP_SMALL_PACK = new VirtualCurrencyPack(
			"Small coins",					// name
			"10",							// description (you can see it in the market place)
			IAP_SMALL_ITEM_ID,				// item id
			10,								// number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,			// the currency associated with this pack

			new PurchaseWithMarket(new MarketItem(IAP_SMALL_PRODUCT_ID, 0.99))
			);

		public const string IAP_MEDIUM_ITEM_ID = "iap_coin_pack_medium";
		/// <summary>
		/// This product ID identifies the medium pack to the platform store, separately from
		/// IAP_MEDIUM_ITEM_ID.
		/// </summary>
		public const string IAP_MEDIUM_PRODUCT_ID = "mmu_medium_coin";
		/// <summary>
		/// 55 coins for 4.99 is about 11.0 coins per unit of price. Five small packs would give 50
		/// coins for 4.95, so this pack gives 5 more coins for 0.04 more. Its description "55" must
		/// track the amount argument.
		/// </summary>
		public static VirtualCurrencyPack IAP_MEDIUM_PACK = new VirtualCurrencyPack(
			"Medium coins",					// name
			"55",							// description (you can see it in the market place)
			IAP_MEDIUM_ITEM_ID,				// item id
			55,								// number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,			// the currency associated with this pack

			new PurchaseWithMarket(new MarketItem(IAP_MEDIUM_PRODUCT_ID, 4.99))
			);

		public const string IAP_LARGE_ITEM_ID = "iap_coin_pack_large";
		/// <summary>
		/// This product ID identifies the large pack to the platform store, separately from
		/// IAP_LARGE_ITEM_ID.
		/// </summary>
		public const string IAP_LARGE_PRODUCT_ID = "mmu_large_coin";
		/// <summary>
		/// 115 coins for 9.99 is about 11.5 per unit. Two medium packs give 110 coins for 9.98, so
		/// this pack adds 5 coins for 0.01. The description "115" mirrors the amount.
		/// </summary>
		public static VirtualCurrencyPack IAP_LARGE_PACK = new VirtualCurrencyPack(
			"Large coins",					// name
			"115",							// description (you can see it in the market place)
			IAP_LARGE_ITEM_ID,				// item id
			115,							// number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,			// the currency associated with this pack

			new PurchaseWithMarket(new MarketItem(IAP_LARGE_PRODUCT_ID, 9.99))
			);
		public const string IAP_XL_ITEM_ID = "iap_coin_pack_xl";
		/// <summary>
		/// This product ID identifies the XL pack to the platform store, separately from
		/// IAP_XL_ITEM_ID.
		/// </summary>
		public const string IAP_XL_PRODUCT_ID = "mmu_xl_coin";
		/// <summary>
		/// 275 coins for 22.99 is about 11.96 per unit. The description "275" mirrors the amount
		/// and has to change with it.
		/// </summary>
		public static VirtualCurrencyPack IAP_XL_PACK = new VirtualCurrencyPack(
			"XL coins",							// name
			"275",								// description (you can see it in the market place)
			IAP_XL_ITEM_ID,						// item id
			275,								// number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,				// the currency associated with this pack

			new PurchaseWithMarket(new MarketItem(IAP_XL_PRODUCT_ID, 22.99))
			);

		public const string IAP_HUGE_ITEM_ID = "iap_coin_pack_huge";
		/// <summary>
		/// This product ID identifies the huge pack to the platform store, separately from
		/// IAP_HUGE_ITEM_ID.
		/// </summary>
		public const string IAP_HUGE_PRODUCT_ID = "mmu_huge_coin";
		/// <summary>
		/// 550 coins is exactly twice the XL pack's count. The price of 44.99 is 0.99 less than
		/// twice the XL price (2 × 22.99 = 45.98), which gives about 12.2 coins per unit. The
		/// description "550" mirrors the amount.
		/// </summary>
		public static VirtualCurrencyPack IAP_HUGE_PACK = new VirtualCurrencyPack(
			"Huge coins",						// name
			"550",								// description (you can see it in the market place)
			IAP_HUGE_ITEM_ID,					// item id
			550,								// number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,				// the currency associated with this pack

			new PurchaseWithMarket(new MarketItem(IAP_HUGE_PRODUCT_ID, 44.99))
			);

		public const string IAP_GIGANTIC_ITEM_ID = "iap_coin_pack_gigantic";
		/// <summary>
		/// This product ID identifies the largest pack to the platform store, separately from
		/// IAP_GIGANTIC_ITEM_ID.
		/// </summary>
		public const string IAP_GIGANTIC_PRODUCT_ID = "mmu_gigantic_coin";
		/// <summary>
		/// 1275 coins for 99.99 is about 12.75 per unit, the best rate of the six packs. The name
		/// string given here is the one the store uses as written. The description "1275" mirrors
		/// the amount.
		/// </summary>
		public static VirtualCurrencyPack IAP_GIGANTIC_PACK = new VirtualCurrencyPack(
			"Gigatic coins",						// name
			"1275",								// description (you can see it in the market place)
			IAP_GIGANTIC_ITEM_ID,					// item id
			1275,								// number of currencies in the pack
			COINS_CURRENCY_ITEM_ID,				// the currency associated with this pack

			new PurchaseWithMarket(new MarketItem(IAP_GIGANTIC_PRODUCT_ID, 99.99))
			);
		#endregion

		#region Goods

		/// <summary>
		/// The string ends in _01 while this const name does not. Code that looks the good up by ID
		/// must use this const rather than rebuild the string from the field name
		/// STARTING_VALUE_COINS_01_GOOD.
		/// </summary>
		public const string STARTING_VALUE_COINS_ITEM_ID = "starting_value_coins_01";

		/// <summary>
		/// This is a lifetime good, so it is owned at most once. The only number it carries is the
		/// 20 in its purchase type, which the trailing comment marks as the default. It is priced
		/// in coins like the other goods, and it is the sole member of STARTING_VALUES_CATEGORY.
		/// </summary>
		public static VirtualGood STARTING_VALUE_COINS_01_GOOD = new LifetimeVG(
			"Starting Coins",				// name
			"Number of coins to give player when starting the game",			// description
			STARTING_VALUE_COINS_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 20) //default = 20
			);

		//lives
		public const string LIFELINE_01_ITEM_ID = "lifeline_01";
		/// <summary>
		/// Single-use goods accumulate. Each purchase at 9 coins adds one to this item's balance,
		/// and using one takes one away. Buying one of each layer from 1 to 4 costs 9 + 9 + 15 + 25
		/// = 58 coins.
		/// </summary>
		public static VirtualGood LIFELINE_01_GOOD = new SingleUseVG(
			"Lifeline",						// name
			"Basic Lifeline",	// description
			LIFELINE_01_ITEM_ID, 			// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 9)
			);

		/// <summary>
		/// This is its own item ID, so the discounted lifeline keeps a separate balance from
		/// LIFELINE_01_GOOD.
		/// </summary>
		public const string LIFELINE_DISCOUNTED_01_ITEM_ID = "lifeline_discounted_01";
		/// <summary>
		/// The price is 6 coins against 9 for LIFELINE_01_GOOD, 3 coins cheaper. Buying this good
		/// never changes LIFELINE_01_GOOD's balance, so code that counts lifelines has to read both
		/// IDs.
		/// </summary>
		public static VirtualGood LIFELINE_DISCOUNTED_01_GOOD = new SingleUseVG(
			"Lifeline Discounted",						// name
			"Lifeline Dicsounted",	// description
			LIFELINE_DISCOUNTED_01_ITEM_ID, 			// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 6)
			);

		public const string LIFELINE_02_ITEM_ID = "lifeline_02";
		/// <summary>
		/// Layer 2 costs the same 9 coins as layer 1 but is a separate single-use good with its own
		/// balance.
		/// </summary>
		public static VirtualGood LIFELINE_02_GOOD = new SingleUseVG(
			"Lifeline 2",						// name
			"Lifeline Layer 2",	// description
			LIFELINE_02_ITEM_ID, 			// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 9)
			);

		public const string LIFELINE_03_ITEM_ID = "lifeline_03";
		/// <summary>
		/// Layer 3 costs 15 coins, 6 more than layers 1 and 2.
		/// </summary>
		public static VirtualGood LIFELINE_03_GOOD = new SingleUseVG(
			"Lifeline 3",						// name
			"Lifeline Layer 3",	// description
			LIFELINE_03_ITEM_ID, 			// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 15)
			);

		public const string LIFELINE_04_ITEM_ID = "lifeline_04";
		/// <summary>
		/// Layer 4 costs 25 coins, the highest lifeline price. All four layers plus the discounted
		/// lifeline are grouped in LIFELINE_CATEGORY.
		/// </summary>
		public static VirtualGood LIFELINE_04_GOOD = new SingleUseVG(
			"Lifeline 4",						// name
			"Lifeline Layer 4",	// description
			LIFELINE_04_ITEM_ID, 			// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 25)
			);

		public const string ENERGY_REFILL_01_ITEM_ID = "energy_refill_01";
		/// <summary>
		/// An energy refill costs 45 coins, the trailing comment repeating the value. That is the
		/// same as 4.5 small coin packs' worth of coins (10 each).
		/// </summary>
		public static VirtualGood ENERGY_REFILL_01_GOOD = new SingleUseVG(
			"Refill",								// name
			"Energy Refill",	// description
			ENERGY_REFILL_01_ITEM_ID, 				// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 45)//45
			);

		public const string ENERGY_GIFT_01_ITEM_ID = "energy_gift_01";
		/// <summary>
		/// This single-use good is priced at 0 coins, so a purchase through the store deducts
		/// nothing from the coin balance, yet each one still adds one to this good's balance.
		/// </summary>
		public static VirtualGood ENERGY_GIFT_01_GOOD = new SingleUseVG(
			"Gift",						// name
			"Energy Gift",	// description
			ENERGY_GIFT_01_ITEM_ID, 			// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		//sticker packs
		public const string STICKER_PACK_01_ITEM_ID = "sticker_pack_01";
		/// <summary>
		/// This is a plain single-use good at 40 coins. Nothing in this class ties a sticker pack
		/// to a number of stickers.
		/// </summary>
		public static VirtualGood STICKER_PACK_01_GOOD = new SingleUseVG(
			"Sticker Pack",								// name
			"Sticker Pack",	// description
			STICKER_PACK_01_ITEM_ID, 				// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 40)
			);

		public const string STICKER_PACK_02_ITEM_ID = "sticker_pack_02";
		/// <summary>
		/// The "x2" appears only in the name and description. If the pack is worth two single
		/// packs, the price of 75 works out to 37.5 coins per pack, against 40 for
		/// STICKER_PACK_01_GOOD.
		/// </summary>
		public static VirtualGood STICKER_PACK_02_GOOD = new SingleUseVG(
			"Sticker Pack x2",								// name
			"Sticker Pack x2",	// description
			STICKER_PACK_02_ITEM_ID, 				// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 75)
			);

		public const string STICKER_PACK_03_ITEM_ID = "sticker_pack_03";
		/// <summary>
		/// The "x5" likewise lives only in the strings. At 180 coins this pack would cost 36 per
		/// single pack if it yields five, the lowest rate of the three sticker packs.
		/// </summary>
		public static VirtualGood STICKER_PACK_03_GOOD = new SingleUseVG(
			"Sticker Pack x5",								// name
			"Sticker Pack x5",	// description
			STICKER_PACK_03_ITEM_ID, 				// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 180)
			);

		//Stickers / Unlocking pets
		public const string STICKER_PET_02_01_ITEM_ID = "sticker_pet_02_01";
		/// <summary>
		/// Sticker pieces are lifetime goods priced at 0 coins. Each piece can be owned once, and a
		/// purchase through the store deducts no coins. Pet 02 has ten pieces, 01 to 10, each with
		/// its own item ID following the pattern sticker_pet_PP_NN.
		/// </summary>
		public static VirtualGood STICKER_PET_02_01_GOOD = new LifetimeVG(
			"Pet 02 Piece 01",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_01_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_02_02_ITEM_ID = "sticker_pet_02_02";
		public static VirtualGood STICKER_PET_02_02_GOOD = new LifetimeVG(
			"Pet 02 Piece 02",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_02_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_02_03_ITEM_ID = "sticker_pet_02_03";
		public static VirtualGood STICKER_PET_02_03_GOOD = new LifetimeVG(
			"Pet 02 Piece 03",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_03_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_02_04_ITEM_ID = "sticker_pet_02_04";
		public static VirtualGood STICKER_PET_02_04_GOOD = new LifetimeVG(
			"Pet 02 Piece 04",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_04_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_02_05_ITEM_ID = "sticker_pet_02_05";
		public static VirtualGood STICKER_PET_02_05_GOOD = new LifetimeVG(
			"Pet 02 Piece 05",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_05_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_02_06_ITEM_ID = "sticker_pet_02_06";
		public static VirtualGood STICKER_PET_02_06_GOOD = new LifetimeVG(
			"Pet 02 Piece 06",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_06_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_02_07_ITEM_ID = "sticker_pet_02_07";
		public static VirtualGood STICKER_PET_02_07_GOOD = new LifetimeVG(
			"Pet 02 Piece 07",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_07_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_02_08_ITEM_ID = "sticker_pet_02_08";
		public static VirtualGood STICKER_PET_02_08_GOOD = new LifetimeVG(
			"Pet 02 Piece 08",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_08_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_02_09_ITEM_ID = "sticker_pet_02_09";
		public static VirtualGood STICKER_PET_02_09_GOOD = new LifetimeVG(
			"Pet 02 Piece 09",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_09_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_02_10_ITEM_ID = "sticker_pet_02_10";
		/// <summary>
		/// This is the last of pet 02's ten pieces. The IDs run to _10 with two digits, so any code
		/// that builds IDs from numbers must zero-pad both parts.
		/// </summary>
		public static VirtualGood STICKER_PET_02_10_GOOD = new LifetimeVG(
			"Pet 02 Piece 10",				// name
			"Sticker Piece",			// description
			STICKER_PET_02_10_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_01_ITEM_ID = "sticker_pet_03_01";
		/// <summary>
		/// Pet 03's ten pieces follow, with the same 0-coin lifetime definition and only the
		/// numbers in the name and ID changed.
		/// </summary>
		public static VirtualGood STICKER_PET_03_01_GOOD = new LifetimeVG(
			"Pet 03 Piece 01",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_01_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_02_ITEM_ID = "sticker_pet_03_02";
		public static VirtualGood STICKER_PET_03_02_GOOD = new LifetimeVG(
			"Pet 03 Piece 02",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_02_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_03_ITEM_ID = "sticker_pet_03_03";
		public static VirtualGood STICKER_PET_03_03_GOOD = new LifetimeVG(
			"Pet 03 Piece 03",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_03_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_04_ITEM_ID = "sticker_pet_03_04";
		public static VirtualGood STICKER_PET_03_04_GOOD = new LifetimeVG(
			"Pet 03 Piece 04",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_04_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_05_ITEM_ID = "sticker_pet_03_05";
		public static VirtualGood STICKER_PET_03_05_GOOD = new LifetimeVG(
			"Pet 03 Piece 05",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_05_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_06_ITEM_ID = "sticker_pet_03_06";
		public static VirtualGood STICKER_PET_03_06_GOOD = new LifetimeVG(
			"Pet 03 Piece 06",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_06_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_07_ITEM_ID = "sticker_pet_03_07";
		public static VirtualGood STICKER_PET_03_07_GOOD = new LifetimeVG(
			"Pet 03 Piece 07",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_07_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_08_ITEM_ID = "sticker_pet_03_08";
		public static VirtualGood STICKER_PET_03_08_GOOD = new LifetimeVG(
			"Pet 03 Piece 08",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_08_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_09_ITEM_ID = "sticker_pet_03_09";
		public static VirtualGood STICKER_PET_03_09_GOOD = new LifetimeVG(
			"Pet 03 Piece 09",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_09_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_03_10_ITEM_ID = "sticker_pet_03_10";
		/// <summary>
		/// This closes pet 03's group. All of pet 03's pieces appear both in GetGoods and in
		/// STICKER_PET_PIECES_CATEGORY, as do every other group's pieces.
		/// </summary>
		public static VirtualGood STICKER_PET_03_10_GOOD = new LifetimeVG(
			"Pet 03 Piece 10",				// name
			"Sticker Piece",			// description
			STICKER_PET_03_10_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_01_ITEM_ID = "sticker_pet_04_01";
		/// <summary>
		/// Pet 04's ten pieces follow, defined the same way as the groups above.
		/// </summary>
		public static VirtualGood STICKER_PET_04_01_GOOD = new LifetimeVG(
			"Pet 04 Piece 01",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_01_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_02_ITEM_ID = "sticker_pet_04_02";
		public static VirtualGood STICKER_PET_04_02_GOOD = new LifetimeVG(
			"Pet 04 Piece 02",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_02_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_03_ITEM_ID = "sticker_pet_04_03";
		public static VirtualGood STICKER_PET_04_03_GOOD = new LifetimeVG(
			"Pet 04 Piece 03",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_03_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_04_ITEM_ID = "sticker_pet_04_04";
		public static VirtualGood STICKER_PET_04_04_GOOD = new LifetimeVG(
			"Pet 04 Piece 04",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_04_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_05_ITEM_ID = "sticker_pet_04_05";
		public static VirtualGood STICKER_PET_04_05_GOOD = new LifetimeVG(
			"Pet 04 Piece 05",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_05_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_06_ITEM_ID = "sticker_pet_04_06";
		public static VirtualGood STICKER_PET_04_06_GOOD = new LifetimeVG(
			"Pet 04 Piece 06",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_06_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_07_ITEM_ID = "sticker_pet_04_07";
		public static VirtualGood STICKER_PET_04_07_GOOD = new LifetimeVG(
			"Pet 04 Piece 07",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_07_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_08_ITEM_ID = "sticker_pet_04_08";
		public static VirtualGood STICKER_PET_04_08_GOOD = new LifetimeVG(
			"Pet 04 Piece 08",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_08_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_09_ITEM_ID = "sticker_pet_04_09";
		public static VirtualGood STICKER_PET_04_09_GOOD = new LifetimeVG(
			"Pet 04 Piece 09",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_09_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_04_10_ITEM_ID = "sticker_pet_04_10";
		public static VirtualGood STICKER_PET_04_10_GOOD = new LifetimeVG(
			"Pet 04 Piece 10",				// name
			"Sticker Piece",			// description
			STICKER_PET_04_10_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_01_ITEM_ID = "sticker_pet_05_01";
		/// <summary>
		/// Pet 05's ten pieces follow, again as 0-coin lifetime goods.
		/// </summary>
		public static VirtualGood STICKER_PET_05_01_GOOD = new LifetimeVG(
			"Pet 05 Piece 01",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_01_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_02_ITEM_ID = "sticker_pet_05_02";
		public static VirtualGood STICKER_PET_05_02_GOOD = new LifetimeVG(
			"Pet 05 Piece 02",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_02_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_03_ITEM_ID = "sticker_pet_05_03";
		public static VirtualGood STICKER_PET_05_03_GOOD = new LifetimeVG(
			"Pet 05 Piece 03",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_03_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_04_ITEM_ID = "sticker_pet_05_04";
		public static VirtualGood STICKER_PET_05_04_GOOD = new LifetimeVG(
			"Pet 05 Piece 04",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_04_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_05_ITEM_ID = "sticker_pet_05_05";
		public static VirtualGood STICKER_PET_05_05_GOOD = new LifetimeVG(
			"Pet 05 Piece 05",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_05_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_06_ITEM_ID = "sticker_pet_05_06";
		public static VirtualGood STICKER_PET_05_06_GOOD = new LifetimeVG(
			"Pet 05 Piece 06",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_06_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_07_ITEM_ID = "sticker_pet_05_07";
		public static VirtualGood STICKER_PET_05_07_GOOD = new LifetimeVG(
			"Pet 05 Piece 07",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_07_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_08_ITEM_ID = "sticker_pet_05_08";
		public static VirtualGood STICKER_PET_05_08_GOOD = new LifetimeVG(
			"Pet 05 Piece 08",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_08_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_09_ITEM_ID = "sticker_pet_05_09";
		public static VirtualGood STICKER_PET_05_09_GOOD = new LifetimeVG(
			"Pet 05 Piece 09",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_09_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_05_10_ITEM_ID = "sticker_pet_05_10";
		public static VirtualGood STICKER_PET_05_10_GOOD = new LifetimeVG(
			"Pet 05 Piece 10",				// name
			"Sticker Piece",			// description
			STICKER_PET_05_10_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_01_ITEM_ID = "sticker_pet_06_01";
		/// <summary>
		/// Pet 06's ten pieces follow. In GetGoods, STARTING_VALUE_COINS_01_GOOD sits between this
		/// group and pet 07's group, but the order has no effect on the categories.
		/// </summary>
		public static VirtualGood STICKER_PET_06_01_GOOD = new LifetimeVG(
			"Pet 06 Piece 01",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_01_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_02_ITEM_ID = "sticker_pet_06_02";
		public static VirtualGood STICKER_PET_06_02_GOOD = new LifetimeVG(
			"Pet 06 Piece 02",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_02_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_03_ITEM_ID = "sticker_pet_06_03";
		public static VirtualGood STICKER_PET_06_03_GOOD = new LifetimeVG(
			"Pet 06 Piece 03",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_03_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_04_ITEM_ID = "sticker_pet_06_04";
		public static VirtualGood STICKER_PET_06_04_GOOD = new LifetimeVG(
			"Pet 06 Piece 04",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_04_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_05_ITEM_ID = "sticker_pet_06_05";
		public static VirtualGood STICKER_PET_06_05_GOOD = new LifetimeVG(
			"Pet 06 Piece 05",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_05_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_06_ITEM_ID = "sticker_pet_06_06";
		public static VirtualGood STICKER_PET_06_06_GOOD = new LifetimeVG(
			"Pet 06 Piece 06",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_06_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_07_ITEM_ID = "sticker_pet_06_07";
		public static VirtualGood STICKER_PET_06_07_GOOD = new LifetimeVG(
			"Pet 06 Piece 07",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_07_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_08_ITEM_ID = "sticker_pet_06_08";
		public static VirtualGood STICKER_PET_06_08_GOOD = new LifetimeVG(
			"Pet 06 Piece 08",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_08_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_09_ITEM_ID = "sticker_pet_06_09";
		public static VirtualGood STICKER_PET_06_09_GOOD = new LifetimeVG(
			"Pet 06 Piece 09",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_09_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_06_10_ITEM_ID = "sticker_pet_06_10";
		public static VirtualGood STICKER_PET_06_10_GOOD = new LifetimeVG(
			"Pet 06 Piece 10",				// name
			"Sticker Piece",			// description
			STICKER_PET_06_10_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);


		public const string STICKER_PET_07_01_ITEM_ID = "sticker_pet_07_01";
		/// <summary>
		/// Pet 07's ten pieces follow, defined in the same form as the groups above.
		/// </summary>
		public static VirtualGood STICKER_PET_07_01_GOOD = new LifetimeVG(
			"Pet 07 Piece 01",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_01_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_07_02_ITEM_ID = "sticker_pet_07_02";
		public static VirtualGood STICKER_PET_07_02_GOOD = new LifetimeVG(
			"Pet 07 Piece 02",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_02_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_07_03_ITEM_ID = "sticker_pet_07_03";
		public static VirtualGood STICKER_PET_07_03_GOOD = new LifetimeVG(
			"Pet 07 Piece 03",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_03_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_07_04_ITEM_ID = "sticker_pet_07_04";
		public static VirtualGood STICKER_PET_07_04_GOOD = new LifetimeVG(
			"Pet 07 Piece 04",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_04_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_07_05_ITEM_ID = "sticker_pet_07_05";
		public static VirtualGood STICKER_PET_07_05_GOOD = new LifetimeVG(
			"Pet 07 Piece 05",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_05_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_07_06_ITEM_ID = "sticker_pet_07_06";
		public static VirtualGood STICKER_PET_07_06_GOOD = new LifetimeVG(
			"Pet 07 Piece 06",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_06_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_07_07_ITEM_ID = "sticker_pet_07_07";
		public static VirtualGood STICKER_PET_07_07_GOOD = new LifetimeVG(
			"Pet 07 Piece 07",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_07_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_07_08_ITEM_ID = "sticker_pet_07_08";
		public static VirtualGood STICKER_PET_07_08_GOOD = new LifetimeVG(
			"Pet 07 Piece 08",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_08_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_07_09_ITEM_ID = "sticker_pet_07_09";
		public static VirtualGood STICKER_PET_07_09_GOOD = new LifetimeVG(
			"Pet 07 Piece 09",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_09_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_07_10_ITEM_ID = "sticker_pet_07_10";
		public static VirtualGood STICKER_PET_07_10_GOOD = new LifetimeVG(
			"Pet 07 Piece 10",				// name
			"Sticker Piece",			// description
			STICKER_PET_07_10_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		//Stickers / Unlocking pets
		public const string STICKER_PET_08_01_ITEM_ID = "sticker_pet_08_01";
		/// <summary>
		/// Pet 08's ten pieces follow. The section comment above repeats the one at the start of
		/// the sticker goods.
		/// </summary>
		public static VirtualGood STICKER_PET_08_01_GOOD = new LifetimeVG(
			"Pet 08 Piece 01",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_01_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_08_02_ITEM_ID = "sticker_pet_08_02";
		public static VirtualGood STICKER_PET_08_02_GOOD = new LifetimeVG(
			"Pet 08 Piece 02",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_02_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_08_03_ITEM_ID = "sticker_pet_08_03";
		public static VirtualGood STICKER_PET_08_03_GOOD = new LifetimeVG(
			"Pet 08 Piece 03",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_03_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_08_04_ITEM_ID = "sticker_pet_08_04";
		public static VirtualGood STICKER_PET_08_04_GOOD = new LifetimeVG(
			"Pet 08 Piece 04",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_04_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_08_05_ITEM_ID = "sticker_pet_08_05";
		public static VirtualGood STICKER_PET_08_05_GOOD = new LifetimeVG(
			"Pet 08 Piece 05",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_05_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_08_06_ITEM_ID = "sticker_pet_08_06";
		public static VirtualGood STICKER_PET_08_06_GOOD = new LifetimeVG(
			"Pet 08 Piece 06",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_06_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_08_07_ITEM_ID = "sticker_pet_08_07";
		public static VirtualGood STICKER_PET_08_07_GOOD = new LifetimeVG(
			"Pet 08 Piece 07",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_07_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_08_08_ITEM_ID = "sticker_pet_08_08";
		public static VirtualGood STICKER_PET_08_08_GOOD = new LifetimeVG(
			"Pet 08 Piece 08",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_08_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_08_09_ITEM_ID = "sticker_pet_08_09";
		public static VirtualGood STICKER_PET_08_09_GOOD = new LifetimeVG(
			"Pet 08 Piece 09",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_09_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_08_10_ITEM_ID = "sticker_pet_08_10";
		public static VirtualGood STICKER_PET_08_10_GOOD = new LifetimeVG(
			"Pet 08 Piece 10",				// name
			"Sticker Piece",			// description
			STICKER_PET_08_10_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_01_ITEM_ID = "sticker_pet_10_01";
		/// <summary>
		/// The sticker groups jump from pet 08 to pet 10. Pet 09 has no pieces in this class and is
		/// priced in FRIENDS_PET_09_CURRENCY instead, while pet 01 is priced at 0 coins.
		/// </summary>
		public static VirtualGood STICKER_PET_10_01_GOOD = new LifetimeVG(
			"Pet 10 Piece 01",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_01_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_02_ITEM_ID = "sticker_pet_10_02";
		public static VirtualGood STICKER_PET_10_02_GOOD = new LifetimeVG(
			"Pet 10 Piece 02",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_02_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_03_ITEM_ID = "sticker_pet_10_03";
		public static VirtualGood STICKER_PET_10_03_GOOD = new LifetimeVG(
			"Pet 10 Piece 03",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_03_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_04_ITEM_ID = "sticker_pet_10_04";
		public static VirtualGood STICKER_PET_10_04_GOOD = new LifetimeVG(
			"Pet 10 Piece 04",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_04_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_05_ITEM_ID = "sticker_pet_10_05";
		public static VirtualGood STICKER_PET_10_05_GOOD = new LifetimeVG(
			"Pet 10 Piece 05",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_05_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_06_ITEM_ID = "sticker_pet_10_06";
		public static VirtualGood STICKER_PET_10_06_GOOD = new LifetimeVG(
			"Pet 10 Piece 06",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_06_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_07_ITEM_ID = "sticker_pet_10_07";
		public static VirtualGood STICKER_PET_10_07_GOOD = new LifetimeVG(
			"Pet 10 Piece 07",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_07_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_08_ITEM_ID = "sticker_pet_10_08";
		public static VirtualGood STICKER_PET_10_08_GOOD = new LifetimeVG(
			"Pet 10 Piece 08",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_08_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_09_ITEM_ID = "sticker_pet_10_09";
		public static VirtualGood STICKER_PET_10_09_GOOD = new LifetimeVG(
			"Pet 10 Piece 09",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_09_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string STICKER_PET_10_10_ITEM_ID = "sticker_pet_10_10";
		/// <summary>
		/// This is the last sticker piece. It brings the total to eight groups of ten, 80 pieces,
		/// which matches the 80 IDs in STICKER_PET_PIECES_CATEGORY.
		/// </summary>
		public static VirtualGood STICKER_PET_10_10_GOOD = new LifetimeVG(
			"Pet 10 Piece 10",				// name
			"Sticker Piece",			// description
			STICKER_PET_10_10_ITEM_ID,	// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 0)
			);

		public const string BOOST_REMOVE_SINGLE_01_ITEM_ID = "boost_remove_single_01";
		/// <summary>
		/// The name and description are upper-case strings that
		/// BOOST_PURCHASE_PACK_REMOVE_SINGLE_01_GOOD also uses, so the single boost and its pack
		/// carry identical text. Each purchase adds one use to this good's balance for 25 coins.
		/// </summary>
		public static VirtualGood BOOST_REMOVE_SINGLE_01_GOOD = new SingleUseVG(
			"MENU_BUY_BOOST_02",							// name
			"MENU_BUY_BOOST_03",	// description
			BOOST_REMOVE_SINGLE_01_ITEM_ID, 				// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 25)
			);

		public const string BOOST_REMOVE_ROW_01_ITEM_ID = "boost_remove_row_01";
		/// <summary>
		/// The row boost costs 40 coins per use. Its strings are shared with
		/// BOOST_PURCHASE_PACK_REMOVE_ROW_01_GOOD.
		/// </summary>
		public static VirtualGood BOOST_REMOVE_ROW_01_GOOD = new SingleUseVG(
			"MENU_BUY_BOOST_07",							// name
			"MENU_BUY_BOOST_08",	// description
			BOOST_REMOVE_ROW_01_ITEM_ID, 				// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 40)
			);

		public const string BOOST_REMOVE_COLUMN_01_ITEM_ID = "boost_remove_column_01";
		/// <summary>
		/// The column boost also costs 40 coins, matching the row boost. Its strings are shared
		/// with BOOST_PURCHASE_PACK_REMOVE_COLUMN_01_GOOD.
		/// </summary>
		public static VirtualGood BOOST_REMOVE_COLUMN_01_GOOD = new SingleUseVG(
			"MENU_BUY_BOOST_05",							// name
			"MENU_BUY_BOOST_06",	// description
			BOOST_REMOVE_COLUMN_01_ITEM_ID, 				// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 40)
			);

		public const string BOOST_REMOVE_COLOUR_01_ITEM_ID = "boost_remove_colour_01";
		/// <summary>
		/// The colour boost costs 50 coins, the most expensive single boost. Its strings are shared
		/// with BOOST_PURCHASE_PACK_REMOVE_COLOUR_01_GOOD.
		/// </summary>
		public static VirtualGood BOOST_REMOVE_COLOUR_01_GOOD = new SingleUseVG(
			"MENU_BUY_BOOST_09",							// name
			"MENU_BUY_BOOST_10",	// description
			BOOST_REMOVE_COLOUR_01_ITEM_ID, 				// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 50)
			);
			


		//PETS
		public const string PET_01_ITEM_ID = "pet_01";
		/// <summary>
		/// Pets are equippable goods using the CATEGORY equipping model, under which the Soomla
		/// store keeps at most one good equipped per category. All ten pets share PETS_CATEGORY, so
		/// equipping one pet unequips any other. The argument order differs from the other goods:
		/// model first, then name, description, ID and purchase type. Pet 01 is priced at 0 coins.
		/// </summary>
		public static VirtualGood PET_01_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Phantom",
				"MENU_STICKERBOOK_07",
				PET_01_ITEM_ID,
				new PurchaseWithVirtualItem (COINS_CURRENCY_ITEM_ID, 0));

		public const string PET_02_ITEM_ID = "pet_02";
		/// <summary>
		/// Pet 02 costs 35 coins. Its third argument is an upper-case string in the same form as
		/// the other pets'.
		/// </summary>
		public static VirtualGood PET_02_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Lillith",
				"MENU_STICKERBOOK_09",
				PET_02_ITEM_ID,
				new PurchaseWithVirtualItem (COINS_CURRENCY_ITEM_ID, 35));

		public const string PET_03_ITEM_ID = "pet_03";
		/// <summary>
		/// Pet 03 costs 85 coins.
		/// </summary>
		public static VirtualGood PET_03_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Thunder",
				"MENU_STICKERBOOK_11",
				PET_03_ITEM_ID,
				new PurchaseWithVirtualItem (COINS_CURRENCY_ITEM_ID, 85));

		public const string PET_04_ITEM_ID = "pet_04";
		/// <summary>
		/// Pet 04 costs 250 coins. Prices do not rise with pet number: this pet costs more than pet
		/// 05 at 150.
		/// </summary>
		public static VirtualGood PET_04_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Vivien",
				"MENU_STICKERBOOK_15",
				PET_04_ITEM_ID,
				new PurchaseWithVirtualItem (COINS_CURRENCY_ITEM_ID, 250));

		public const string PET_05_ITEM_ID = "pet_05";
		/// <summary>
		/// Pet 05 costs 150 coins, less than pet 04. Note that the description string's number runs
		/// ahead of pet 04's (13 here, 15 there).
		/// </summary>
		public static VirtualGood PET_05_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Gustav",
				"MENU_STICKERBOOK_13",
				PET_05_ITEM_ID,
				new PurchaseWithVirtualItem (COINS_CURRENCY_ITEM_ID, 150));

		public const string PET_06_ITEM_ID = "pet_06";
		/// <summary>
		/// Pet 06 costs 600 coins, the highest coin price of any good here. Even a 550-coin pack
		/// does not cover it.
		/// </summary>
		public static VirtualGood PET_06_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Mr Sparkles",
				"MENU_STICKERBOOK_17",
				PET_06_ITEM_ID,
				new PurchaseWithVirtualItem (COINS_CURRENCY_ITEM_ID, 600));

		public const string PET_07_ITEM_ID = "pet_07";
		/// <summary>
		/// Pet 07 costs 285 coins.
		/// </summary>
		public static VirtualGood PET_07_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Ping",
				"MENU_STICKERBOOK_19",
				PET_07_ITEM_ID,
				new PurchaseWithVirtualItem (COINS_CURRENCY_ITEM_ID, 285));

		public const string PET_08_ITEM_ID = "pet_08";
		/// <summary>
		/// Pet 08 costs 125 coins.
		/// </summary>
		public static VirtualGood PET_08_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Sushi",
				"MENU_STICKERBOOK_21",
				PET_08_ITEM_ID,
				new PurchaseWithVirtualItem (COINS_CURRENCY_ITEM_ID, 125));

		public const string PET_09_ITEM_ID = "pet_09";
		/// <summary>
		/// Pet 09 is the only good priced in FRIENDS_PET_09_CURRENCY_ITEM_ID. A balance of 3 of
		/// that currency buys it, and coins cannot.
		/// </summary>
		public static VirtualGood PET_09_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Lucky",
				"MENU_STICKERBOOK_25",
				PET_09_ITEM_ID,
				new PurchaseWithVirtualItem (FRIENDS_PET_09_CURRENCY_ITEM_ID, 3));

		public const string PET_10_ITEM_ID = "pet_10";
		/// <summary>
		/// Pet 10 costs 250 coins, the same price as pet 04.
		/// </summary>
		public static VirtualGood PET_10_GOOD = new EquippableVG(
				EquippableVG.EquippingModel.CATEGORY,
				"Rory",
				"MENU_STICKERBOOK_27",
				PET_10_ITEM_ID,
				new PurchaseWithVirtualItem (COINS_CURRENCY_ITEM_ID, 250));


		//boost pack items
		public const string BOOST_PURCHASE_PACK_REMOVE_SINGLE_01_ITEM_ID = "boost_purchase_remove_single_01";
		/// <summary>
		/// For a single-use pack, the first argument is the good whose balance grows, and the
		/// second is by how much. Buying this pack adds 3 to BOOST_REMOVE_SINGLE_01_GOOD, while its
		/// own ID only names the purchase. At 25 coins for 3, each use costs about 8.33 coins,
		/// against 25 when the single boost is bought on its own.
		/// </summary>
		public static VirtualGood BOOST_PURCHASE_PACK_REMOVE_SINGLE_01_GOOD = new SingleUsePackVG(
			BOOST_REMOVE_SINGLE_01_ITEM_ID, 	// the good's itemId associated with this single use VG
			3, 								// number it gives upon purchasing of the current VG
			"MENU_BUY_BOOST_02",						// name
			"MENU_BUY_BOOST_03",							// description
			BOOST_PURCHASE_PACK_REMOVE_SINGLE_01_ITEM_ID, 		// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 25) //25
			);

		public const string BOOST_PURCHASE_PACK_REMOVE_ROW_01_ITEM_ID = "boost_purchase_remove_row_01";
		/// <summary>
		/// This pack adds 3 uses of BOOST_REMOVE_ROW_01_GOOD for 40 coins, about 13.33 coins per
		/// use, against 40 for one row boost bought directly.
		/// </summary>
		public static VirtualGood BOOST_PURCHASE_PACK_REMOVE_ROW_01_GOOD = new SingleUsePackVG(
			BOOST_REMOVE_ROW_01_ITEM_ID, 	// the good's itemId associated with this single use VG
			3, 								// number it gives upon purchasing of the current VG
			"MENU_BUY_BOOST_07",						// name
			"MENU_BUY_BOOST_08",							// description
			BOOST_PURCHASE_PACK_REMOVE_ROW_01_ITEM_ID, 		// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 40) //40
			);

		public const string BOOST_PURCHASE_PACK_REMOVE_COLUMN_01_ITEM_ID = "boost_purchase_remove_column_01";
		/// <summary>
		/// This pack adds 3 uses of BOOST_REMOVE_COLUMN_01_GOOD for 40 coins, about 13.33 coins per
		/// use.
		/// </summary>
		public static VirtualGood BOOST_PURCHASE_PACK_REMOVE_COLUMN_01_GOOD = new SingleUsePackVG(
			BOOST_REMOVE_COLUMN_01_ITEM_ID, 	// the good's itemId associated with this single use VG
			3, 								// number it gives upon purchasing of the current VG
			"MENU_BUY_BOOST_05",						// name
			"MENU_BUY_BOOST_06",							// description
			BOOST_PURCHASE_PACK_REMOVE_COLUMN_01_ITEM_ID, 		// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 40) //40
			);

		public const string BOOST_PURCHASE_PACK_REMOVE_COLOUR_01_ITEM_ID = "boost_purchase_remove_colour_01";
		/// <summary>
		/// This pack adds 3 uses of BOOST_REMOVE_COLOUR_01_GOOD for 50 coins, about 16.67 coins per
		/// use, against 50 for a single colour boost.
		/// </summary>
		public static VirtualGood BOOST_PURCHASE_PACK_REMOVE_COLOUR_01_GOOD = new SingleUsePackVG(
			BOOST_REMOVE_COLOUR_01_ITEM_ID, 	// the good's itemId associated with this single use VG
			3, 								// number it gives upon purchasing of the current VG
			"MENU_BUY_BOOST_09",						// name
			"MENU_BUY_BOOST_10",							// description
			BOOST_PURCHASE_PACK_REMOVE_COLOUR_01_ITEM_ID, 		// item id
			new PurchaseWithVirtualItem(COINS_CURRENCY_ITEM_ID, 50) //50
			);
		#endregion

		#region Categories

		/// <summary>
		/// Categories refer to goods by const ID strings, not by the static objects. That is why
		/// they would build correctly even if declared before the goods. A static initializer that
		/// read another static object field declared further down would instead see null, because
		/// C# runs static field initializers in text order. The discounted lifeline is listed
		/// second here, while GetGoods lists it fifth.
		/// </summary>
		public static VirtualCategory LIFELINE_CATEGORY = new VirtualCategory(
			"Lifelines", 
			new List<string>() { LIFELINE_01_ITEM_ID,
								LIFELINE_DISCOUNTED_01_ITEM_ID,
								LIFELINE_02_ITEM_ID,
								LIFELINE_03_ITEM_ID,
								LIFELINE_04_ITEM_ID}
			);

		/// <summary>
		/// This category groups the refill and the 0-coin gift, the two single-use energy goods.
		/// </summary>
		public static VirtualCategory ENERGY_CATEGORY = new VirtualCategory(
			"Energy", 
			new List<string>() { ENERGY_REFILL_01_ITEM_ID,
								ENERGY_GIFT_01_ITEM_ID}
			);

		/// <summary>
		/// This category groups the three sticker packs, which share no category with the sticker
		/// pieces they are named after.
		/// </summary>
		public static VirtualCategory STICKER_PACK_CATEGORY = new VirtualCategory(
			"Sticker Packs", 
			new List<string>() { STICKER_PACK_01_ITEM_ID,
								STICKER_PACK_02_ITEM_ID,
								STICKER_PACK_03_ITEM_ID}
			);

		/// <summary>
		/// This category holds the 80 piece IDs, pets 02 to 08 and 10, in the same order as
		/// GetGoods. A new piece must be added here, in GetGoods and as a field, or the three will
		/// disagree.
		/// </summary>
		public static VirtualCategory STICKER_PET_PIECES_CATEGORY = new VirtualCategory(
			"Sticker Pet Pieces", 
			new List<string>() { STICKER_PET_02_01_ITEM_ID,
				STICKER_PET_02_02_ITEM_ID,
				STICKER_PET_02_03_ITEM_ID,
				STICKER_PET_02_04_ITEM_ID,
				STICKER_PET_02_05_ITEM_ID,
				STICKER_PET_02_06_ITEM_ID,
				STICKER_PET_02_07_ITEM_ID,
				STICKER_PET_02_08_ITEM_ID,
				STICKER_PET_02_09_ITEM_ID,
				STICKER_PET_02_10_ITEM_ID,

				STICKER_PET_03_01_ITEM_ID,
				STICKER_PET_03_02_ITEM_ID,
				STICKER_PET_03_03_ITEM_ID,
				STICKER_PET_03_04_ITEM_ID,
				STICKER_PET_03_05_ITEM_ID,
				STICKER_PET_03_06_ITEM_ID,
				STICKER_PET_03_07_ITEM_ID,
				STICKER_PET_03_08_ITEM_ID,
				STICKER_PET_03_09_ITEM_ID,
				STICKER_PET_03_10_ITEM_ID,

				STICKER_PET_04_01_ITEM_ID,
				STICKER_PET_04_02_ITEM_ID,
				STICKER_PET_04_03_ITEM_ID,
				STICKER_PET_04_04_ITEM_ID,
				STICKER_PET_04_05_ITEM_ID,
				STICKER_PET_04_06_ITEM_ID,
				STICKER_PET_04_07_ITEM_ID,
				STICKER_PET_04_08_ITEM_ID,
				STICKER_PET_04_09_ITEM_ID,
				STICKER_PET_04_10_ITEM_ID,

				STICKER_PET_05_01_ITEM_ID,
				STICKER_PET_05_02_ITEM_ID,
				STICKER_PET_05_03_ITEM_ID,
				STICKER_PET_05_04_ITEM_ID,
				STICKER_PET_05_05_ITEM_ID,
				STICKER_PET_05_06_ITEM_ID,
				STICKER_PET_05_07_ITEM_ID,
				STICKER_PET_05_08_ITEM_ID,
				STICKER_PET_05_09_ITEM_ID,
				STICKER_PET_05_10_ITEM_ID,

				STICKER_PET_06_01_ITEM_ID,
				STICKER_PET_06_02_ITEM_ID,
				STICKER_PET_06_03_ITEM_ID,
				STICKER_PET_06_04_ITEM_ID,
				STICKER_PET_06_05_ITEM_ID,
				STICKER_PET_06_06_ITEM_ID,
				STICKER_PET_06_07_ITEM_ID,
				STICKER_PET_06_08_ITEM_ID,
				STICKER_PET_06_09_ITEM_ID,
				STICKER_PET_06_10_ITEM_ID,

				STICKER_PET_07_01_ITEM_ID,
				STICKER_PET_07_02_ITEM_ID,
				STICKER_PET_07_03_ITEM_ID,
				STICKER_PET_07_04_ITEM_ID,
				STICKER_PET_07_05_ITEM_ID,
				STICKER_PET_07_06_ITEM_ID,
				STICKER_PET_07_07_ITEM_ID,
				STICKER_PET_07_08_ITEM_ID,
				STICKER_PET_07_09_ITEM_ID,
				STICKER_PET_07_10_ITEM_ID,

				STICKER_PET_08_01_ITEM_ID,
				STICKER_PET_08_02_ITEM_ID,
				STICKER_PET_08_03_ITEM_ID,
				STICKER_PET_08_04_ITEM_ID,
				STICKER_PET_08_05_ITEM_ID,
				STICKER_PET_08_06_ITEM_ID,
				STICKER_PET_08_07_ITEM_ID,
				STICKER_PET_08_08_ITEM_ID,
				STICKER_PET_08_09_ITEM_ID,
				STICKER_PET_08_10_ITEM_ID,

				STICKER_PET_10_01_ITEM_ID,
				STICKER_PET_10_02_ITEM_ID,
				STICKER_PET_10_03_ITEM_ID,
				STICKER_PET_10_04_ITEM_ID,
				STICKER_PET_10_05_ITEM_ID,
				STICKER_PET_10_06_ITEM_ID,
				STICKER_PET_10_07_ITEM_ID,
				STICKER_PET_10_08_ITEM_ID,
				STICKER_PET_10_09_ITEM_ID,
				STICKER_PET_10_10_ITEM_ID
				}
			);

		/// <summary>
		/// This category holds both the four single boosts and the four packs that add to their
		/// balances, eight IDs in all.
		/// </summary>
		public static VirtualCategory BOOSTS_CATEGORY = new VirtualCategory(
			"Boosts", 
			new List<string>() { BOOST_REMOVE_SINGLE_01_ITEM_ID,
				BOOST_REMOVE_ROW_01_ITEM_ID,
				BOOST_REMOVE_COLUMN_01_ITEM_ID,
				BOOST_REMOVE_COLOUR_01_ITEM_ID,
								BOOST_PURCHASE_PACK_REMOVE_SINGLE_01_ITEM_ID,
								BOOST_PURCHASE_PACK_REMOVE_ROW_01_ITEM_ID,
								BOOST_PURCHASE_PACK_REMOVE_COLUMN_01_ITEM_ID,
								BOOST_PURCHASE_PACK_REMOVE_COLOUR_01_ITEM_ID}
			);

		/// <summary>
		/// This category is the scope of the CATEGORY equipping model used by every pet, so all ten
		/// pet IDs must stay together here for the one-equipped-pet rule to cover them all.
		/// </summary>
		public static VirtualCategory PETS_CATEGORY = new VirtualCategory(
			"Pets", 
			new List<string>() { PET_01_ITEM_ID,
				PET_02_ITEM_ID,
				PET_03_ITEM_ID,
				PET_04_ITEM_ID,
				PET_05_ITEM_ID,
				PET_06_ITEM_ID,
				PET_07_ITEM_ID,
				PET_08_ITEM_ID,
				PET_09_ITEM_ID,
				PET_10_ITEM_ID}
			);

		/// <summary>
		/// This category has a single entry, which refers to STARTING_VALUE_COINS_01_GOOD through
		/// STARTING_VALUE_COINS_ITEM_ID.
		/// </summary>
		public static VirtualCategory STARTING_VALUES_CATEGORY = new VirtualCategory(
			"Starting Items", 
			new List<string>() { STARTING_VALUE_COINS_ITEM_ID }
			);
		#endregion
	}
}
