/*
 * Builds the booster and coin parts of the scene at setup, as children and templates under the
 * root, map and puzzle screens. Currency runs first and creates the CurrencyManager that other
 * setup code later finds under root by name, so the order of Currencies fixes every currency
 * index. The UI wiring forms one path: a Choose button records which booster to buy and opens the
 * buy popup, a store button spends coins, and a failed purchase opens the not-enough-coins popup.
 * Build expects root to already hold a LosePopup child with a cElementContainer, and the lifeline
 * offer goes into that container's content template.
 */
using System.Collections.Generic;
using ElneRex;
using ElneRex.EasyEvent;
using ElneRex.EasyUI;
using ElneRex.Store;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The scene's booster buttons, coin label, booster shop popup and lifeline popup.
	public static class BoosterScene
	{
		/// <summary>
		/// Index of "Coins" in Currencies (0 Lives, 1 FreeGift, 2 Coins), used both as a label's
		/// variable index and as an index into the currency data.
		/// </summary>
		public const int COINS = 2;
		/// <summary>
		/// Element indices of the two popups: Scene.Popup registers each popup under its number,
		/// and Scene.Show opens or closes it by the same number.
		/// </summary>
		public const int BUY_POPUP = 20;
		public const int NOT_ENOUGH_POPUP = 21;
		/// <summary>
		/// Coins that the map's CollectCoins button adds on each press.
		/// </summary>
		public const int COINS_REWARD = 100;
		/// <summary>
		/// Extra moves granted by one lifeline purchase, carried in the cBooster's m_Index.
		/// </summary>
		public const int LIFELINE_MOVES = 5;
		/// <summary>
		/// A name's position in this array is its currency index everywhere: MapScene.LIVES is 0,
		/// MetaScene.STARS is 8 ("Stars") and MetaScene.METER is 9 ("RewardMeter").
		/// </summary>
		public static readonly string[] Currencies = { "Lives", "FreeGift", "Coins", "RowClear", "ColumnClear", "ColourClear", "Shuffle", "PieceClear", "Stars", "RewardMeter", "SlottedReward" };

		public static void Build(GameObject root, GameObject puzzleScreen, GameObject map, cPuzzleManager pm)
		{
			// Has to run first, because the coin labels below read the currency manager it adds,
			// and later setup finds CurrencyManager under root.
			Currency(root);

			// Coins: the label on both screens, a reward button on the map that awards them.
			Scene.Label(map, "Coins", cDynamicLabel.eDynamicVariable.CurrencyValue)._VariableIndex = COINS;
			Scene.Label(puzzleScreen, "Coins", cDynamicLabel.eDynamicVariable.CurrencyValue)._VariableIndex = COINS;
			GameObject collect = Scene.Button(map, "CollectCoins").gameObject;
			// Each press adds COINS_REWARD, 100, to currency 2.
			Scene.AddEvents(collect.transform, Scene.ModifyCurrency(COINS, collect, COINS_REWARD));

			// In-game boosters: a button that selects it, its visual showing how many are owned.
			Booster(puzzleScreen, "RowClear", eBoosterType.ToggleInGameClearRow, eEventType.Boost_RowClear);
			Booster(puzzleScreen, "ColumnClear", eBoosterType.ToggleInGameClearColumn, eEventType.Boost_ColumnClear);
			Booster(puzzleScreen, "PieceClear", eBoosterType.ToggleInGameClearPiece, eEventType.Boost_ClearPiece);
			Booster(puzzleScreen, "ColourClear", eBoosterType.ToggleInGameClearColour, eEventType.Boost_ColourClear);
			Scene.Button(puzzleScreen, "DeselectButton", Scene.Event(eEventType.Boost_DeselectBoost, 0));

			// The shop, before a level (map) or during it: choose a booster, then buy its pack with coins.
			GameObject[] screens = { map, puzzleScreen };
			// Each screen gets its own four Choose buttons, and all of them open the one shared
			// buy popup.
			for (int i = 0; i < screens.Length; ++i)
			{
				Choose(screens[i], "RowClear", eBoosterType.ToggleInGameClearRow);
				Choose(screens[i], "ColumnClear", eBoosterType.ToggleInGameClearColumn);
				Choose(screens[i], "PieceClear", eBoosterType.ToggleInGameClearPiece);
				Choose(screens[i], "ColourClear", eBoosterType.ToggleInGameClearColour);
			}
			GameObject shop = Scene.Template("BuyBooster");
			GameObject icon = Scene.Add("BoostIcon", shop);
			icon.AddComponent<RectTransform>();
			icon.AddComponent<Image>();
			cBoostIconSetter iconSetter = icon.AddComponent<cBoostIconSetter>();
			// Adds one sprite per booster type, from 0 through PetExtraRainbowPiece inclusive,
			// each named after its enum member, so a sprite's list index equals its enum value.
			for (int i = 0; i <= (int)eBoosterType.PetExtraRainbowPiece; ++i)
			{
				Sprite sprite = Sprite.Create(null, new Rect(0f, 0f, 100f + i, 100f), new Vector2(0.5f, 0.5f));
				sprite.name = ((eBoosterType)i).ToString();
				iconSetter.m_Sprites.Add(sprite);
			}
			// The buy button has no booster type and no item id of its own, and its success
			// container only closes the buy popup.
			StoreItem(shop, "BuyButton", eBoosterType.None, null, Scene.Button(shop, "OnBought", Scene.Show(BUY_POPUP, false)));
			Scene.Button(shop, "CloseButton", Scene.Show(BUY_POPUP, false));
			// The mask sets both the MAP and PUZZLE bits, so this popup belongs to both contexts.
			Scene.Popup(root, "BuyBoosterPopup", BUY_POPUP, shop, (1 << Scene.MAP) | (1 << Scene.PUZZLE));

			GameObject notEnough = Scene.Template("NotEnoughCoins");
			// Pressing OK first logs the shortfall and then closes the popup.
			Scene.Button(notEnough, "OkButton", Scene.Event(eEventType.General_LogNotEnoughCurrency, 0), Scene.Show(NOT_ENOUGH_POPUP, false));
			Scene.Popup(root, "NotEnoughCoinsPopup", NOT_ENOUGH_POPUP, notEnough, (1 << Scene.MAP) | (1 << Scene.PUZZLE));

			Lifeline(root.transform.Find("LosePopup").GetComponent<cElementContainer>().m_ContentTemplate);
		}

		// The currencies as the game's editor data names them; coins are kept by Soomla.
		static void Currency(GameObject root)
		{
			cCurrencyManager currencies = Scene.Add("CurrencyManager", root).AddComponent<cCurrencyManager>();
			currencies.m_DataManager = Scene.Add("EditorDataManager", root).AddComponent<cEditorDataManager>();
			currencies.m_DataManager.m_Currencies.AddRange(Currencies);
			currencies.m_CurrencyData = new List<cCurrencyManager.CurrencyData>();
			// Adds one CurrencyData per name, in the same order, so m_CurrencyData[i] describes
			// Currencies[i]. Each starts with a span multiplier of 1.
			for (int i = 0; i < Currencies.Length; ++i)
			{
				cCurrencyManager.CurrencyData data = new cCurrencyManager.CurrencyData();
				data.m_SpanMultiplier = 1f;
				currencies.m_CurrencyData.Add(data);
			}
			// Only coins are flagged here; MetaScene later configures the booster currencies 3 to
			// 7.
			currencies.m_CurrencyData[COINS].m_ManagedBySoomla = true;
			currencies.m_CurrencyData[COINS].m_SoomlaItemId = FatStore.COINS_CURRENCY_ITEM_ID;
		}

		static void Booster(GameObject screen, string name, eBoosterType type, eEventType select)
		{
			GameObject visual = Scene.Add(name, screen);
			// The select event is raised with argument 0, because the event type itself identifies
			// the booster.
			Scene.Button(visual, name + "Button", Scene.Event(select, 0));
			GameObject count = Scene.Add("Count", visual);
			cRewardBooster owned = visual.AddComponent<cRewardBooster>();
			owned.m_Type = type;
			owned.m_Count = count.AddComponent<TextMeshProUGUI>();
		}

		static void Choose(GameObject screen, string name, eBoosterType type)
		{
			// The event argument is the booster type as an int. It comes before the Show in the
			// sequence, so the choice is recorded before the popup opens.
			Scene.Button(screen, "Choose" + name, Scene.Event(eEventType.Boost_SetBoostToBuy, (int)type), Scene.Show(BUY_POPUP, true));
		}

		// A store button buying a Soomla good with coins; too few coins: the game's not-enough-currency path.
		static cRewardBooster StoreItem(GameObject parent, string name, eBoosterType type, string itemID, InvokableListenerBehaviour onBought)
		{
			GameObject button = Scene.Add(name, parent);
			cRewardBooster item = button.AddComponent<cRewardBooster>();
			item.m_Type = type;
			item.m_SoomlaItemID = itemID;
			item.m_OnPurchaseSuccessEvent = onBought;
			// The failure container raises the not-enough-currency event and then opens the
			// not-enough-coins popup.
			item.m_OnPurchaseFailedEvent = Scene.Button(button, "OnNotEnoughCoins", Scene.Event(eEventType.General_NotEnoughCurrency, 0), Scene.Show(NOT_ENOUGH_POPUP, true));
			return item;
		}

		// The lifeline offer inside the out-of-moves popup: the discount, then offers 1-4 in turn; buying adds moves.
		static void Lifeline(GameObject outOfMoves)
		{
			GameObject lifeline = Scene.Add("Lifeline", outOfMoves);
			cLifelineHandler handler = lifeline.AddComponent<cLifelineHandler>();
			// Lifelines are priced in currency 2, coins, and belong to the PUZZLE context.
			handler.m_CurrencyIndex = COINS;
			handler.m_LifelineContext = Scene.PUZZLE;
			handler.m_DiscountSoomlaCostID = FatStore.LIFELINE_DISCOUNTED_01_ITEM_ID;
			cBoosterContainer extraMoves = Scene.Add("ExtraMoves", lifeline).AddComponent<cBoosterContainer>();
			cBooster moves = new cBooster();
			moves.m_Type = eBoosterType.LifelineExtraMoves;
			// m_Index carries the move count, LIFELINE_MOVES = 5.
			moves.m_Index = LIFELINE_MOVES;
			extraMoves.m_Events.Add(moves);
			// All five lifeline store items share this container: it grants the moves, invokes the
			// handler, and then closes the lose popup.
			cEventContainer bought = Scene.Button(lifeline, "OnLifelineBought", Scene.Invoke(extraMoves, 0), Scene.Invoke(handler, 0), Scene.Show(PuzzleScene.LOSE_POPUP, false));

			string[] offers = { FatStore.LIFELINE_01_ITEM_ID, FatStore.LIFELINE_02_ITEM_ID, FatStore.LIFELINE_03_ITEM_ID, FatStore.LIFELINE_04_ITEM_ID };
			handler.m_LifelineOffers = new List<Transform>();
			// Creates Offer1 to Offer4 in list order, each with its own store item id.
			for (int i = 0; i < offers.Length; ++i)
			{
				GameObject offer = Scene.Add("Offer" + (i + 1), lifeline);
				StoreItem(offer, "BuyLifeline", eBoosterType.LifelineExtraMoves, offers[i], bought);
				handler.m_LifelineOffers.Add(offer.transform);
			}
			GameObject discount = Scene.Add("Discount", lifeline);
			StoreItem(discount, "BuyLifeline", eBoosterType.LifelineExtraMoves, FatStore.LIFELINE_DISCOUNTED_01_ITEM_ID, bought);
			handler.m_LifelineDiscount = discount.transform;

			// Declining quits the level: it ends lost.
			Scene.Button(outOfMoves, "DeclineButton", Scene.Log(eLogEvent.QuitLevel), Scene.Show(PuzzleScene.LOSE_POPUP, false), Scene.SetContext(Scene.MAP));
		}
	}

	// The amount a reward button hands out, as a reward screen's value component holds it.
	public class RewardValue : MonoBehaviour, IValuable
	{
		/// <summary>
		/// The value GetValue returns; it is set on the component, and nothing here computes it.
		/// </summary>
		public float m_Value;

		public float GetValue()
		{
			return m_Value;
		}
	}
}
