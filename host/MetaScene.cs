/*
 * Builds the between-level meta game at setup. It adjusts the currencies BoosterScene created,
 * adds sticker, pet and reward managers under a Meta child, and registers the sticker book, pet
 * carousel and reward screen as map-only popups. Root must already hold CurrencyManager,
 * BoosterManager and OnLevelSuccess children. Pets, PetNames, s_StickerCounts, s_Perks and the
 * values array in Pet are parallel, so index i of each describes the same pet. Stars won in a
 * level go into currency 8; on the reward screen each popped bubble pays a star and adds 1 to
 * currency 9, the flask meter, and a full flask gives a reward drawn from the weights set in
 * Rewards, resets the meter and starts a new flask.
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
	// The meta game between levels: the reward (bubble) screen and its flask, the sticker book, the pet carousel.
	public static class MetaScene
	{
		/// <summary>
		/// Popup element indices, opened and closed through Scene.Show.
		/// </summary>
		public const int STICKER_BOOK = 33;
		public const int PETS = 34;
		public const int REWARD = 35;
		/// <summary>
		/// Base element index of the flask fills: flask i uses 70 + i, so the three flasks take 70,
		/// 71 and 72.
		/// </summary>
		public const int FLASKS = 70;
		// currency indices as cEditorDataManager.m_Currencies names them (BoosterScene.Currencies)
		public const int STARS = 8;
		/// <summary>
		/// Currencies[9] is "RewardMeter"; each popped bubble adds 1 to it.
		/// </summary>
		public const int METER = 9;
		/// <summary>
		/// The meter's hard cap, which is also each flask's cap override.
		/// </summary>
		public const int METER_CAP = 5;
		public static readonly string[] Pets = { FatStore.PET_01_ITEM_ID, FatStore.PET_02_ITEM_ID, FatStore.PET_09_ITEM_ID };
		/// <summary>
		/// Display names in the order of Pets; a bundle's pack text becomes, for example, "Lillith
		/// sticker".
		/// </summary>
		public static readonly string[] PetNames = { "Phantom", "Lillith", "Lucky" };
		// the pets' stickers: only pet_02 has sticker goods in the catalogue (FatStore)
		static readonly int[] s_StickerCounts = { 0, 3, 0 };
		/// <summary>
		/// The store item for each booster currency from index 3 up: RowClear, ColumnClear,
		/// ColourClear, Shuffle (null) and PieceClear.
		/// </summary>
		public static readonly string[] BoosterItems = { FatStore.BOOST_REMOVE_ROW_01_ITEM_ID, FatStore.BOOST_REMOVE_COLUMN_01_ITEM_ID, FatStore.BOOST_REMOVE_COLOUR_01_ITEM_ID, null, FatStore.BOOST_REMOVE_SINGLE_01_ITEM_ID };
		// the pets' perks, in the order of Pets
		static readonly eBoosterType[] s_Perks = { eBoosterType.PetFreeGiftTimerReducePercent, eBoosterType.PetExtraMoves, eBoosterType.PetExtraMoveLucky };

		public static void Build(GameObject root, GameObject map)
		{
			Currencies(root.transform.Find("CurrencyManager").GetComponent<cCurrencyManager>());
			// Context bit mask with only the MAP bit set.
			int mapOnly = 1 << Scene.MAP;
			GameObject meta = Scene.Add("Meta", root);

			// Stars won at the end of a level are banked as bubbles to pop.
			Transform won = root.transform.Find("OnLevelSuccess");
			// When the success sequence runs, this adds StarsWon's value, the stars of the
			// finished level, to the Stars currency.
			Scene.AddEvents(won, Scene.ModifyCurrency(STARS, won.gameObject.AddComponent<StarsWon>()));

			cStickerManager stickers = Scene.Add("StickerManager", meta).AddComponent<cStickerManager>();
			cPetManager pets = Scene.Add("PetManager", meta).AddComponent<cPetManager>();
			stickers.m_StickerList = new cRewardStickerBundle[Pets.Length];
			pets.m_PetList = new cPet[Pets.Length];
			// Each bundle is built before its pet, because Pet attaches the pet's BuyPet to the
			// bundle's BuyPetButton.
			for (int i = 0; i < Pets.Length; ++i)
			{
				stickers.m_StickerList[i] = StickerBundle(i);
				pets.m_PetList[i] = Pet(i, stickers.m_StickerList[i]);
			}
			// A straight line from 0.5 at 0 to 1 at 1.
			stickers.m_LevelRatioCurve = AnimationCurve.Linear(0f, 0.5f, 1f, 1f);
			stickers.m_LevelRatioLenght = 10;
			stickers.m_RarityValues = new float[] { 4f, 3f, 2f, 1f };
			// The third pet, Lucky, is time-limited and set to FriendTokensOnly; it pairs with the
			// LimitedTimePetButton built below.
			pets.m_PetList[2].m_PetType = cPet.ePetType.FriendTokensOnly;
			pets.m_PetList[2].m_TimeLimited = true;
			pets.m_PetSelectionContainer = PetSelection();
			// Needs the BoosterManager under root; its visual list is replaced.
			PerkVisuals(root.transform.Find("BoosterManager").GetComponent<cBoosterManager>());

			// the book is made (hidden) before the map shows, which asks it for the first sticker
			Scene.Popup(root, "StickerBookPopup", STICKER_BOOK, StickerBook(), mapOnly).transform.SetSiblingIndex(0);
			Scene.Popup(root, "PetsPopup", PETS, PetCarousel(), mapOnly);
			cRewardManager rewards = Scene.Add("RewardManager", meta).AddComponent<cRewardManager>();
			// The weights are filled in before the reward screen is built. That screen's fixed
			// reward is the bundle at index 1, pet_02.
			Rewards(rewards);
			Scene.Popup(root, "RewardPopup", REWARD, RewardScreen(stickers.m_StickerList[1]), mapOnly);

			Scene.Button(map, "RewardButton", Scene.Show(REWARD, true));
			map.GetComponent<cMapVisualRoot>().m_StickerBookButton.m_EventContainer = Scene.Button(map, "OpenStickerBook", Scene.Show(STICKER_BOOK, true));
			Scene.Button(map, "PetsButton", Scene.Show(PETS, true));
			// the time-limited pet's offer, counting down to its end
			GameObject offer = Scene.Button(map, "LimitedTimePetButton", Scene.Show(PETS, true)).gameObject;
			// The button registers itself as the limited-time pet button.
			offer.AddComponent<cRegisterAsLimitedTimePetButton>().m_LimitedTimePetButton = offer;
			cLimitedTimePetTimer timer = Scene.Add("Timer", offer).AddComponent<cLimitedTimePetTimer>();
			timer.m_TimerDisplay = timer.gameObject.AddComponent<TextMeshProUGUI>();
			Scene.Label(map, "Stars", cDynamicLabel.eDynamicVariable.CurrencyValue)._VariableIndex = STARS;
			Scene.Label(map, "HighlightedStickers", cDynamicLabel.eDynamicVariable.HighlightedStickerCount);
		}

		// Boosters 3-7 are Soomla goods; the reward meter (9) is capped.
		static void Currencies(cCurrencyManager currencies)
		{
			// Booster item i configures currency 3 + i. For example, i = 3 gives currency 6,
			// Shuffle, whose null id leaves it not store-managed.
			for (int i = 0; i < BoosterItems.Length; ++i)
			{
				currencies.m_CurrencyData[3 + i].m_ManagedBySoomla = BoosterItems[i] != null;
				currencies.m_CurrencyData[3 + i].m_SoomlaItemId = BoosterItems[i];
			}
			// Currency 9 is held to METER_CAP, 5.
			currencies.m_CurrencyData[METER].m_HardCapped = true;
			currencies.m_CurrencyData[METER].m_MaxValueAmount = METER_CAP;
		}

		/// <summary>
		/// Creates a child with a RectTransform, so it lays out as UI under a UI parent.
		/// </summary>
		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = Scene.Add(name, parent);
			go.AddComponent<RectTransform>();
			return go;
		}

		/// <summary>
		/// Creates a UI child whose TextMeshProUGUI is set to the given text.
		/// </summary>
		static TextMeshProUGUI Text(GameObject parent, string name, string text)
		{
			TextMeshProUGUI label = Child(parent, name).AddComponent<TextMeshProUGUI>();
			label.text = text;
			return label;
		}

		// A pet's stickers: the pet drawn in pieces, one sticker a piece.
		static cRewardStickerBundle StickerBundle(int pet)
		{
			GameObject go = Scene.Template("Stickers_" + Pets[pet]);
			go.AddComponent<RectTransform>();
			cRewardStickerBundle bundle = go.AddComponent<cRewardStickerBundle>();
			GameObject body = Child(go, "Pet");
			// The body's state machine starts paused, with no trigger groups, and disabled.
			bundle.m_StickerRoot = body.AddComponent<cBaseStateMachine>();
			bundle.m_StickerRoot.m_IsPaused = true;
			bundle.m_StickerRoot.m_TriggerGroups = new List<cBaseStateMachine.TriggerGroup>();
			bundle.m_StickerRoot.enabled = false;
			Child(body, "Mesh").AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			GameObject highlight = Child(go, "Highlight");
			highlight.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			bundle.m_StickerHighlightRoot = highlight.transform;
			bundle.m_StickerPackText = Text(go, "PackName", PetNames[pet] + " sticker");
			bundle.m_OffsetContainer = Child(go, "Offset").transform;
			bundle.m_BackgroundShape = Child(go, "Background");
			bundle.m_MagicalNumbers = new List<float>();
			bundle.m_Stickers = new List<cRewardStickerBundle.cStickerInfo>();
			// Sticker i gets rarity (Rarity)i, so pet_02's three stickers take the first three
			// rarities and the other pets get none.
			for (int i = 0; i < s_StickerCounts[pet]; ++i)
			{
				cRewardStickerBundle.cStickerInfo sticker = new cRewardStickerBundle.cStickerInfo();
				sticker.m_Rarity = (cStickerManager.Rarity)i;
				sticker.m_RelativeScale = Vector3.one;
				sticker.m_RelativeRotation = Quaternion.identity;
				bundle.m_Stickers.Add(sticker);
			}
			// a pet without stickers is not unlocked by collecting them
			bundle.m_CollectingAllStickersUnlocksPet = bundle.m_Stickers.Count > 0;
			// The save slot is the pet's index in Pets.
			bundle.m_SaveIndex = pet;
			// The pet's buy button, a uGUI button whose click buys this pet (`press BuyPetButton`).
			GameObject buy = Child(go, "BuyPetButton");
			buy.AddComponent<Button>();
			return bundle;
		}

		// A pet and its perk: pet_01 free gifts refill faster, pet_02 five extra moves, pet_09 three lucky extra moves.
		static cPet Pet(int index, cRewardStickerBundle stickers)
		{
			GameObject go = Scene.Template(Pets[index]);
			go.AddComponent<RectTransform>();
			cPet pet = go.AddComponent<cPet>();
			pet.m_SoomlaItemID = Pets[index];
			cBooster perk = new cBooster();
			// values[i] goes into m_Index next to s_Perks[i], so both arrays must keep the length
			// and order of Pets.
			int[] values = { 1, 5, 3 };
			perk.m_Type = s_Perks[index];
			perk.m_Index = values[index];
			perk.m_Switch = 10;
			go.AddComponent<cBoosterContainer>().m_Events.Add(perk);
			Child(go, "Body");
			// the bundle's buy button buys this pet
			stickers.transform.Find("BuyPetButton").GetComponent<Button>().onClick.AddPersistentListener(pet.BuyPet);
			return pet;
		}

		// The perks' visuals, indexed by booster type, as a pet shows them.
		static void PerkVisuals(cBoosterManager boosters)
		{
			// A list of nulls sized one past PetExtraRainbowPiece, so any booster type up to that
			// value indexes it directly; only the three perk slots get filled below.
			boosters.m_BoosterVisuals = new List<cRewardBase>(new cRewardBase[(int)eBoosterType.PetExtraRainbowPiece + 1]);
			string[] texts = { "Free Gifts Refill Faster", "Extra Moves", "Lucky Extra Moves" };
			for (int i = 0; i < s_Perks.Length; ++i)
			{
				GameObject visual = Scene.Template(s_Perks[i].ToString());
				visual.AddComponent<RectTransform>();
				Text(visual, "Description", texts[i]);
				boosters.m_BoosterVisuals[(int)s_Perks[i]] = visual.AddComponent<cRewardBase>();
			}
		}

		// One entry of the pet carousel, cloned per pet.
		static cPetSelectionContainer PetSelection()
		{
			GameObject go = Scene.Template("PetSelection");
			// A fixed 100 by 100 entry.
			go.AddComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
			cPetSelectionContainer container = go.AddComponent<cPetSelectionContainer>();
			container.m_StickerPosition = Child(go, "StickerPosition").transform;
			container.m_BuyButtonContainer = Child(go, "BuyButtonContainer").AddComponent<cEasyButtonContainer>();
			// The pet name starts empty.
			container.m_PetName = Text(go, "PetName", string.Empty);
			container.m_Details = Child(go, "Details").transform;
			return container;
		}

		static GameObject StickerBook()
		{
			GameObject book = Scene.Template("StickerBook");
			book.AddComponent<RectTransform>();
			cStickerBookVisualRoot root = book.AddComponent<cStickerBookVisualRoot>();
			GameObject page = Child(book, "Page");
			// Inactive, so the page template itself never shows.
			page.SetActive(false);
			root.m_PageTemplate = page.AddComponent<cStickerBookPageVisual>();
			root.m_StickersToGoText = Text(book, "StickersToGo", string.Empty);
			root.m_TicketController = Child(book, "Tickets").AddComponent<cStickerBookPetTicketController>();
			// Three ticket slots, each pairing a Token child and a NoToken child with the same
			// number.
			root.m_TicketController.m_Tickets = new cStickerBookPetTicketController.cTicketToggle[3];
			for (int i = 0; i < 3; ++i)
			{
				cStickerBookPetTicketController.cTicketToggle ticket = new cStickerBookPetTicketController.cTicketToggle();
				ticket.m_On = Child(root.m_TicketController.gameObject, "Token" + i);
				ticket.m_Off = Child(root.m_TicketController.gameObject, "NoToken" + i);
				root.m_TicketController.m_Tickets[i] = ticket;
			}
			// Empty event containers for the book to raise.
			root.m_OnStickerPlacedEvent = Scene.Button(book, "OnStickerPlaced");
			root.m_OnLastStickerPlacedEvent = Scene.Button(book, "OnLastStickerPlaced");
			Scene.Label(book, "HighlightedStickers", cDynamicLabel.eDynamicVariable.HighlightedStickerCount);
			// Two page handlers, one for each direction.
			Child(book, "NextPage").AddComponent<cStickerBookPageHandler>().m_Action = cStickerBookPageHandler.PageAction.NextPage;
			Child(book, "PreviousPage").AddComponent<cStickerBookPageHandler>().m_Action = cStickerBookPageHandler.PageAction.PreviousPage;
			Scene.Button(book, "CloseBook", Scene.Show(STICKER_BOOK, false));
			return book;
		}

		// The pets: a snapping carousel over the pet visual root, an equip button.
		static GameObject PetCarousel()
		{
			GameObject screen = Scene.Template("Pets");
			screen.AddComponent<RectTransform>();
			GameObject carousel = Child(screen, "Carousel");
			carousel.GetComponent<RectTransform>().sizeDelta = new Vector2(280f, 300f);
			cSnapScrollRect scroll = carousel.AddComponent<cSnapScrollRect>();
			// The carousel scrolls only horizontally, and the PetRoot child is the scrolled
			// content.
			scroll.vertical = false;
			GameObject content = Child(carousel, "PetRoot");
			scroll.content = content.GetComponent<RectTransform>();
			content.AddComponent<cPetVisualRoot>().m_PetScrollRect = scroll;
			// equipping the shown pet, then the equipped pet shown with its perk
			cActivatePet equip = Child(screen, "Activate").AddComponent<cActivatePet>();
			cPetContainer active = Child(screen, "ActivePet").AddComponent<cPetContainer>();
			active.m_DisplayActivePet = true;
			active.m_BoosterVisualContainers = new List<Transform>();
			active.m_BoosterVisualContainers.Add(Child(active.gameObject, "Perk").transform);
			// Order matters: the active-pet container is invoked only after the pet has been
			// activated.
			Scene.Button(screen, "EquipPet", Scene.Invoke(equip, 0), Scene.Invoke(active, 0));
			Scene.Button(screen, "ClosePets", Scene.Show(PETS, false));
			return screen;
		}

		// A reward the flask can give: its award event adds the amount to a currency.
		static cRewardBase Reward(string name, int currency, int amount)
		{
			GameObject go = Scene.Template(name);
			go.AddComponent<RectTransform>();
			cRewardBooster reward = go.AddComponent<cRewardBooster>();
			// The award event adds amount to the given currency. For example, Reward_Coins adds 25
			// to currency 2 and its text reads "25 Coins".
			reward.m_OnAwardEvent = Scene.Button(go, "OnAward", Scene.ModifyCurrency(currency, go, amount));
			Text(go, "Amount", amount + " " + BoosterScene.Currencies[currency]);
			return reward;
		}

		static cRewardManager.VisualGroup Visual(cRewardBase visual, float ratio)
		{
			cRewardManager.VisualGroup group = new cRewardManager.VisualGroup();
			group.m_Visual = visual;
			group.m_VisualRatio = ratio;
			return group;
		}

		// The weights: a reward group per flask (plus one), stickers or a currency; currencies weighted by index.
		static void Rewards(cRewardManager rewards)
		{
			// Four reward-group weights that sum to 1.
			float[] groupRatios = { 0.3f, 0.2f, 0.1f, 0.4f };
			// One weight per currency index. Only Coins (0.4) and currencies 3, 4, 5 and 7 (0.15
			// each) are positive, and together they sum to 1.
			float[] currencyRatios = { 0f, 0f, 0.4f, 0.15f, 0.15f, 0.15f, 0f, 0.15f, 0f, 0f, 0f };
			// The amount each reward gives: 25 coins, or 1 of a booster.
			int[] amounts = { 0, 0, 25, 1, 1, 1, 0, 1, 0, 0, 0 };
			List<cRewardManager.VisualGroup>[] visuals = new List<cRewardManager.VisualGroup>[currencyRatios.Length];
			for (int i = 0; i < currencyRatios.Length; ++i)
			{
				visuals[i] = new List<cRewardManager.VisualGroup>();
				// Only currencies with a positive weight get a visual; the others keep an empty
				// list.
				if (currencyRatios[i] > 0f)
				{
					visuals[i].Add(Visual(Reward("Reward_" + BoosterScene.Currencies[i], i, amounts[i]), 1f));
				}
			}
			// visuals[2] holds the coins reward, so the default reward is the 25-coin one.
			rewards.m_DefaultReward = visuals[BoosterScene.COINS][0].m_Visual;
			// The currency override for duplicate stickers is coins.
			rewards.m_DupeStickerCurrencyOverride = BoosterScene.COINS;
			rewards.m_ProbabilityGroups = new List<cRewardManager.ProbabilityGroup>();
			// Builds four identical probability groups, numbered 0 to 3.
			for (int flask = 0; flask <= 3; ++flask)
			{
				cRewardManager.ProbabilityGroup probability = new cRewardManager.ProbabilityGroup();
				probability.m_RewardGroups = new List<cRewardManager.RewardGroup>();
				for (int i = 0; i < groupRatios.Length; ++i)
				{
					cRewardManager.RewardGroup group = new cRewardManager.RewardGroup();
					group.m_GroupRatio = groupRatios[i];
					probability.m_RewardGroups.Add(group);
				}
				probability.m_CurrencyGroups = new List<cRewardManager.CurrencyGroup>();
				for (int i = 0; i < currencyRatios.Length; ++i)
				{
					cRewardManager.CurrencyGroup currency = new cRewardManager.CurrencyGroup();
					// Currencies with zero weight are also marked as not rewardable.
					currency.m_Rewardable = currencyRatios[i] > 0f;
					currency.m_CurrencyRatio = currencyRatios[i];
					// Every probability group refers to the same visual list objects.
					currency.m_Visuals = visuals[i];
					probability.m_CurrencyGroups.Add(currency);
				}
				rewards.m_ProbabilityGroups.Add(probability);
			}
		}

		// The bubble screen: bubbles that pay a banked star into the flask; a full flask gives its reward.
		static GameObject RewardScreen(cRewardStickerBundle firstSticker)
		{
			GameObject screen = Scene.Template("RewardScreen");
			screen.AddComponent<RectTransform>();
			cFlaskBars flask = screen.AddComponent<cFlaskBars>();
			cRewardVisualRoot root = screen.AddComponent<cRewardVisualRoot>();
			root.m_FlaskBars = flask;
			flask.m_CurrencyIndex = METER;
			// Three cap overrides of 5 each; their count sets how many flasks the loop below
			// builds.
			flask.m_CapOverrides = new List<int>(new int[] { METER_CAP, METER_CAP, METER_CAP });
			// A thumbnail list of nulls sized eRewardGroup.Currency plus the 11 currencies.
			flask.m_GroupThumbnails = new List<RectTransform>(new RectTransform[(int)cRewardManager.eRewardGroup.Currency + BoosterScene.Currencies.Length]);
			GameObject bar = Child(screen, "Flask");
			flask.m_BarAnimation = bar.AddComponent<Animation>();
			for (int i = 0; i < flask.m_CapOverrides.Count; ++i)
			{
				// Each fill is a template whose Thumbnail child is its cDynamicObject target. It
				// is shown in the MAP context and is visible on start.
				GameObject fill = Scene.Template("FlaskFill" + i);
				fill.AddComponent<RectTransform>();
				fill.AddComponent<Image>();
				fill.AddComponent<cDynamicObject>()._TargetObject = Child(fill, "Thumbnail").transform;
				cElementContainer container = Child(bar, "Flask" + i).AddComponent<cElementContainer>();
				container.m_ContextMask = 1 << Scene.MAP;
				container.m_ElementIndex = FLASKS + i;
				container.m_ContentTemplate = fill;
				container.m_VisibleOnStart = true;
			}
			Scene.Label(screen, "Stars", cDynamicLabel.eDynamicVariable.CurrencyValue)._VariableIndex = STARS;
			Scene.Label(screen, "FlaskLevel", cDynamicLabel.eDynamicVariable.CurrencyValue)._VariableIndex = METER;

			// the star paid for a popped bubble
			GameObject mask = Child(screen, "StarContainers");
			// The star containers belong to the MAP context only.
			root._StarContainerContextMask = mask.AddComponent<cContextMask>();
			root._StarContainerContextMask.m_Contexts = new List<int>(new int[] { 1 << Scene.MAP });
			cStarsContainerHandler pay = Child(mask, "Stars").AddComponent<cStarsContainerHandler>();
			// Pays from currency 8, Stars.
			pay.m_CurrencyType = STARS;

			root.m_RewardAnimatedContainer = Child(screen, "RewardShown").AddComponent<cRewardAnimatedContainer>();
			root.m_RewardAnimatedContainer.m_AnimatedContainer = Child(root.m_RewardAnimatedContainer.gameObject, "Rewards").transform;
			root.m_RewardAnimatedContainer.m_AnimateInEvent = Scene.Button(root.m_RewardAnimatedContainer.gameObject, "AnimateIn");
			// the screen's opening animation, then the flask shown and filled to the meter
			root.m_OnEnableEvent = Scene.Button(screen, "OnEnable", Scene.Delay(0.1f), Scene.Invoke(flask, 0), Scene.Invoke(flask, 1));

			// a full flask: its reward, the meter emptied, a new flask
			cEventContainer full = Scene.Button(screen, "OnFlaskFull", Scene.Invoke(flask, 2), Scene.Event(eEventType.General_ResetCurrencyValue, METER), Scene.Invoke(root, 2), Scene.Invoke(flask, 0));
			GameObject templates = Child(screen, "Templates");
			// Inactive, so the bubble under it stays a template.
			templates.SetActive(false);
			GameObject bubble = Child(templates, "Bubble");
			root.m_RewardContainer = bubble.AddComponent<cRewardContainer>();
			// Adds 1 to the meter on each pop, so five pops take it from 0 to its cap of 5.
			cEvent fill1 = Scene.ModifyCurrency(METER, bubble, 1f);
			// a tap on the bubble (its uGUI button) pops it: its event list pays, fills the flask, gives a full flask's reward
			bubble.AddComponent<Button>().onClick.AddPersistentListener(root.m_RewardContainer.BubblePop);
			cEventContainer pop = Child(bubble, "OnPop").AddComponent<cEventContainer>();
			// Order of the pop: pay a star, add 1 to the meter, wait for flask target 1, then let
			// the flask's condition decide whether the full-flask sequence runs.
			Scene.Field(pop, Scene.Invoke(pay, 0), fill1, Scene.InvokeAndWait(flask, 1), Scene.Condition(flask, full));
			root.m_RewardContainer.m_OnBubblePopEvent = pop;
			// Three bubble sizes, largest first.
			root.m_RewardContainerSizes = new List<float>(new float[] { 128f, 96f, 64f });

			// the fixed reward: after level 1, pet_02's first sticker
			cRewardVisualRoot.FixedReward first = new cRewardVisualRoot.FixedReward();
			first.m_PuzzleLevel = 1;
			first.m_RewardTemplate = firstSticker;
			root.m_FixedRewards = new List<cRewardVisualRoot.FixedReward>();
			root.m_FixedRewards.Add(first);
			Scene.Button(screen, "CloseReward", Scene.Show(REWARD, false));
			return screen;
		}
	}

	// The stars the level just won, as the win screen's value component hands them on.
	public class StarsWon : MonoBehaviour, IValuable
	{
		public float GetValue()
		{
			// Read at the time of the call, so it gives the score manager's current stars for the
			// level that just ended.
			return Main.Get<cPuzzleManager>().ScoreManager.m_CurrentStars;
		}
	}
}
