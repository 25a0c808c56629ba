/*
 * Drives the meta screens through the host shell's typed commands, then checks what they leave
 * behind: store balances, PlayerPrefs keys, manager fields and on-screen labels read through
 * TestScene. Each test first calls TestScene.Start with the shared writer, because the PopBubbles
 * helper and every Execute call need the shell it returns. Popped stars fill the flask, and a full
 * flask gives a sticker or currency reward. Stickers placed in the book complete a pet, and pets
 * are bought, equipped and read back as move counts or currency multipliers. The Scene collection
 * keeps these tests from running in parallel with others in that collection.
 */
using System.Collections.Generic;
using System.IO;
using ElneRex;
using ElneRex.Store;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The reward flask, the sticker book, buying and equipping pets.
	[Collection("Scene")]
	public class MetaTests
	{
		/// <summary>
		/// Receives the shell's output; it is handed to TestScene.Start and TestScene.Restart in
		/// every test.
		/// </summary>
		private StringWriter m_Output = new StringWriter();
		/// <summary>
		/// Null until a test calls TestScene.Start, so PopBubbles must not run before that.
		/// </summary>
		private Shell m_Shell;

		/// <summary>
		/// Tests read a balance before and after an action and compare the two.
		/// </summary>
		private static int Balance(string itemID)
		{
			return cFatStoreManager.GetInstance().GetItemBalance(itemID);
		}

		// Stars banked as if won, the bubble screen opened and a bubble popped once a star.
		private void PopBubbles(int stars)
		{
			// Without the banked stars a press spends nothing and pops nothing, as
			// ABubbleWithNoStarLeftDoesNotPop expects.
			Main.Get<cCurrencyManager>().ModifyValue(MetaScene.STARS, stars);
			m_Shell.Execute("press RewardButton");
			for (int i = 0; i < stars; ++i)
			{
				// The container cycles through three names: for 5 stars the presses go to
				// RewardContainer0, 1, 2, 0, 1.
				m_Shell.Execute("press RewardContainer" + (i % 3));
				// Twenty frames let each pop finish before the next press.
				m_Shell.Execute("frames 20");
			}
		}

		// pet_02's stickers as the flask gives them
		private static void GiveStickers(int count)
		{
			// Index i runs from 0 to count-1, so GiveStickers(3) gives stickers 0, 1 and 2 in that
			// order.
			cStickerManager stickers = Main.Get<cStickerManager>();
			for (int i = 0; i < count; ++i)
			{
				// The returned reward object is destroyed at once, so only the granted sticker's
				// balance and saved state remain.
				Object.Destroy(stickers.GiveSpecificSticker(stickers.m_StickerList[1], i, "Test").gameObject);
			}
		}

		[Fact]
		public void TheStarsOfAWonLevelAreBankedForTheBubbleScreen()
		{
			m_Shell = TestScene.Start(m_Output);
			// The single swipe below is expected to win level 96.
			TestScene.Level(m_Shell, 96);
			m_Shell.Execute("swipe 1 1 up");
			m_Shell.Execute("settle");
			m_Shell.Execute("frames 200");
			Assert.NotNull(Shell.FindActive("LevelComplete(Clone)"));
			// Two stars are expected in the backup for level 96 and then on the map's Stars label.
			Assert.Equal(2, Main.Get<cBackupManager>().RestoreStars(96));
			m_Shell.Execute("press MapButton");
			Assert.Equal("2", TestScene.Label("Stars"));
			m_Shell.Execute("press RewardButton");
			m_Shell.Execute("press RewardContainer0");
			m_Shell.Execute("frames 20");
			// One pop spends one star and raises the flask by one: Stars goes from 2 to 1 and
			// FlaskLevel from 0 to 1.
			Assert.Equal("1", TestScene.Label("Stars"));
			Assert.Equal("1", TestScene.Label("FlaskLevel"));
		}

		[Fact]
		public void AFullFlaskGivesARewardOfAnAllowedKindAndStartsANewFlask()
		{
			m_Shell = TestScene.Start(m_Output);
			// TheFixedRewardOfTheLevelComesFirst does not make this call, and it expects the
			// level's fixed reward from its flask instead.
			Main.Get<cBackupManager>().BackupFixedRewards(99);
			// The coin balance before the reward, so a currency reward can be detected below.
			int coins = Balance(FatStore.COINS_CURRENCY_ITEM_ID);
			PopBubbles(MetaScene.METER_CAP - 1);
			Assert.Equal("4", TestScene.Label("FlaskLevel"));
			// eRewardGroup.Count stands for "no reward yet"; one pop short of the cap must leave
			// it unchanged.
			Assert.Equal(cRewardManager.eRewardGroup.Count, Main.Get<cRewardManager>().m_LastReward);
			PopBubbles(1);

			cRewardManager.eRewardGroup reward = Main.Get<cRewardManager>().m_LastReward;
			Assert.True(reward < cRewardManager.eRewardGroup.Count);
			bool sticker = Balance(FatStore.STICKER_PET_02_01_ITEM_ID) > 0;
			// A currency reward shows either as more coins or as any of the four booster balances
			// rising above zero.
			bool currency = Balance(FatStore.COINS_CURRENCY_ITEM_ID) > coins || Balance(FatStore.BOOST_REMOVE_ROW_01_ITEM_ID) + Balance(FatStore.BOOST_REMOVE_COLUMN_01_ITEM_ID) + Balance(FatStore.BOOST_REMOVE_COLOUR_01_ITEM_ID) + Balance(FatStore.BOOST_REMOVE_SINGLE_01_ITEM_ID) > 0;
			// Exactly one outcome holds: currency when the group is Currency, a pet_02 sticker
			// otherwise.
			Assert.Equal(reward == cRewardManager.eRewardGroup.Currency, currency);
			Assert.Equal(reward != cRewardManager.eRewardGroup.Currency, sticker);
			Assert.Equal("0", TestScene.Label("FlaskLevel"));
			Assert.NotNull(Shell.FindActive("Rewards").transform.GetChild(0).GetComponent<cRewardBase>());
			// The -1 defaults make this fail if either key was never written.
			Assert.True(PlayerPrefs.GetInt("FlaskIndex", -1) >= 0 && PlayerPrefs.GetInt("FlaskGroup", -1) >= 0);
		}

		[Fact]
		public void TheFixedRewardOfTheLevelComesFirst()
		{
			m_Shell = TestScene.Start(m_Output);
			// Level 1 is set as the level to load, so the full flask should give level 1's fixed
			// reward.
			Main.Get<cLevelManager>().SetLevelToLoadID(1);
			PopBubbles(MetaScene.METER_CAP);
			Assert.Equal(1, Main.Get<cBackupManager>().RestoreFixedRewards());
			// Sticker 1, 0 is expected to be recorded as given, and the pack label names it.
			Assert.True(Main.Get<cBackupManager>().RestoreSticker(1, 0));
			Assert.Equal("Lillith sticker", TestScene.Label("PackName"));
		}

		[Fact]
		public void NoBoosterIsOfferedBeforeItsLevel()
		{
			m_Shell = TestScene.Start(m_Output);
			cBoosterManager boosters = Main.Get<cBoosterManager>();
			// Eight unlock levels: the first three at 0, the other five at 5, while the high level
			// is still below 5.
			boosters.m_UnlockLevels = new List<int>(new int[] { 0, 0, 0, 5, 5, 5, 5, 5 });
			bool offered = false;
			for (int i = 0; i < 200; ++i)
			{
				int currency;
				if (Main.Get<cRewardManager>().PredicateNextReward(1, out currency) == cRewardManager.eRewardGroup.Currency)
				{
					// Once any draw at level 1 gives a currency other than coins, offered stays
					// true.
					offered |= currency != BoosterScene.COINS;
				}
			}
			Assert.False(offered);
			// Raising the high level to 5 reaches the unlock level of the last five boosters.
			Main.Get<cBackupManager>().BackupHighLevel(5);
			// Stops at the first non-coin currency draw; the 200 tries bound the loop.
			for (int i = 0; i < 200 && !offered; ++i)
			{
				int currency;
				offered = Main.Get<cRewardManager>().PredicateNextReward(1, out currency) == cRewardManager.eRewardGroup.Currency && currency != BoosterScene.COINS;
			}
			Assert.True(offered);
		}

		[Fact]
		public void TappingHighlightedStickersPlacesThemAndTheLastGivesThePet()
		{
			m_Shell = TestScene.Start(m_Output);
			GiveStickers(3);
			Assert.True(Main.Get<cStickerManager>().HasFirstSticker());
			// Giving the stickers stores FirstStickerObtained as 1.
			Assert.Equal(1, PlayerPrefs.GetInt("FirstStickerObtained", 0));
			m_Shell.Execute("press StickerBookButton");
			Assert.Equal("3", TestScene.Label("HighlightedStickers"));
			// pet_02's bundle is on the second page.
			m_Shell.Execute("press NextPage");
			// Each press places one highlighted sticker: highlighted goes from 3 to 2 and
			// StickersToGo reads 2.
			m_Shell.Execute("press Stickers_pet_02(Clone)");
			Assert.Equal("2", TestScene.Label("HighlightedStickers"));
			Assert.Equal("2", TestScene.Label("StickersToGo"));
			// Sticker 0, once placed, is no longer recorded as highlighted.
			Assert.False(Main.Get<cBackupManager>().RestoreStickerHighlighted(Main.Get<cStickerManager>().m_StickerList[1], 0));
			Assert.Equal(0, Balance(FatStore.PET_02_ITEM_ID));
			m_Shell.Execute("press Stickers_pet_02(Clone)");
			// Two more presses place stickers 1 and 2: StickersToGo reaches 0 and the pet_02
			// balance becomes 1.
			m_Shell.Execute("press Stickers_pet_02(Clone)");
			Assert.Equal("0", TestScene.Label("StickersToGo"));
			Assert.Equal(1, Balance(FatStore.PET_02_ITEM_ID));
			Assert.True(Shell.FindActive("Stickers_pet_02(Clone)").GetComponent<cRewardStickerBundle>().IsPetAlive());
		}

		[Fact]
		public void APetIsBoughtWithItsPriceAndRefusedWithoutIt()
		{
			m_Shell = TestScene.Start(m_Output);
			m_Shell.Execute("press StickerBookButton");
			m_Shell.Execute("press NextPage");
			// With the starting 20 coins the buy is refused: no pet, and the coins are unchanged.
			m_Shell.Execute("press BuyPetButton");
			Assert.Equal(0, Balance(FatStore.PET_02_ITEM_ID));
			Assert.Equal(20, Balance(FatStore.COINS_CURRENCY_ITEM_ID));
			Assert.False(Shell.FindActive("Stickers_pet_02(Clone)").GetComponent<cRewardStickerBundle>().IsPetAlive());
			// After collecting coins the buy succeeds and 85 coins are expected to remain.
			m_Shell.Execute("press CollectCoins");
			m_Shell.Execute("press BuyPetButton");
			Assert.Equal(1, Balance(FatStore.PET_02_ITEM_ID));
			Assert.Equal(85, Balance(FatStore.COINS_CURRENCY_ITEM_ID));
			Assert.True(Shell.FindActive("Stickers_pet_02(Clone)").GetComponent<cRewardStickerBundle>().IsPetAlive());
		}

		[Fact]
		public void PetNineIsBoughtWithThreeFriendTokens()
		{
			m_Shell = TestScene.Start(m_Output);
			// Two of the three tokens are given; the page should show Token1 and NoToken2.
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.FRIENDS_PET_09_CURRENCY_ITEM_ID, 2, "Test", true);
			m_Shell.Execute("press StickerBookButton");
			m_Shell.Execute("press NextPage");
			m_Shell.Execute("press NextPage");
			Assert.NotNull(Shell.FindActive("Token1"));
			Assert.NotNull(Shell.FindActive("NoToken2"));
			m_Shell.Execute("press BuyPetButton");
			Assert.Equal(0, Balance(FatStore.PET_09_ITEM_ID));
			// The third token lets the buy succeed: all three tokens are spent and the coins stay
			// at 20.
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.FRIENDS_PET_09_CURRENCY_ITEM_ID, 1, "Test", true);
			m_Shell.Execute("press BuyPetButton");
			Assert.Equal(1, Balance(FatStore.PET_09_ITEM_ID));
			Assert.Equal(0, Balance(FatStore.FRIENDS_PET_09_CURRENCY_ITEM_ID));
			Assert.Equal(20, Balance(FatStore.COINS_CURRENCY_ITEM_ID));
		}

		[Fact]
		public void TheTimeLimitedPetsButtonCountsDownWhileItsOfferRunsAndGoesWhenItEnds()
		{
			m_Shell = TestScene.Start(m_Output);
			cPet offer = Main.Get<cPetManager>().m_PetList[2];
			// The end is set by day only, so depending on the time of day the timer's day field
			// reads 02 or 03, as the pattern allows.
			System.DateTime end = System.DateTime.Now.AddDays(3);
			offer.m_EndYear = end.Year;
			offer.m_EndMonth = end.Month;
			offer.m_EndDay = end.Day;
			m_Shell.Execute("press RefreshMapNodes");
			Assert.Matches("^0[23]d:[0-9]{2}h:[0-9]{2}m:[0-9]{2}s$", TestScene.Label("Timer"));
			// A year before now puts the offer's end in the past, so the refresh should remove the
			// button.
			offer.m_EndYear = System.DateTime.Now.Year - 1;
			m_Shell.Execute("press RefreshMapNodes");
			Assert.Null(Shell.FindActive("LimitedTimePetButton"));
		}

		[Fact]
		public void TheEquippedPetsExtraMovesStartTheLevelAlsoAfterARestart()
		{
			m_Shell = TestScene.Start(m_Output);
			Assert.True(cFatStoreManager.GetInstance().IsEquipped(FatStore.PET_01_ITEM_ID));
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.PET_02_ITEM_ID, 1, "Test", true);
			m_Shell.Execute("press PetsButton");
			// A drag of -1120 is expected to stop the carousel on index 1, pet_02, which was just
			// given.
			m_Shell.Execute("drag Carousel -1120");
			Assert.Equal(1, Main.Get<cPetManager>().GetSelectedPetIndex());
			m_Shell.Execute("press EquipPet");
			Assert.True(cFatStoreManager.GetInstance().IsEquipped(FatStore.PET_02_ITEM_ID));
			Assert.False(cFatStoreManager.GetInstance().IsEquipped(FatStore.PET_01_ITEM_ID));
			Assert.Equal("Extra Moves", TestScene.Label("Description"));
			m_Shell.Execute("press ClosePets");
			m_Shell.Execute("level 1");
			// 25 moves with pet_02 equipped, against 20 with pet_01 in AnUnownedPetIsNotEquipped.
			Assert.Equal("25", TestScene.Label("Moves"));
			// the start's state sync activates the equipped pet
			m_Shell = TestScene.Restart(m_Output);
			m_Shell.Execute("level 1");
			Assert.Equal("25", TestScene.Label("Moves"));
		}

		[Fact]
		public void AChosenStickerIsGivenWhileAnEarlierOneIsMissing()
		{
			m_Shell = TestScene.Start(m_Output);
			cStickerManager stickers = Main.Get<cStickerManager>();
			// Sticker index 1 is asked for while sticker 0 is missing; only the 02_02 balance
			// rises.
			Object.Destroy(stickers.GiveSpecificSticker(stickers.m_StickerList[1], 1, "Bubble Screen").gameObject);
			Assert.Equal(1, Balance(FatStore.STICKER_PET_02_02_ITEM_ID));
			Assert.Equal(0, Balance(FatStore.STICKER_PET_02_01_ITEM_ID));
		}

		[Fact]
		public void ABubbleWithNoStarLeftDoesNotPop()
		{
			m_Shell = TestScene.Start(m_Output);
			PopBubbles(1);
			// No star is left after one pop, so this press changes neither label.
			m_Shell.Execute("press RewardContainer1");
			m_Shell.Execute("frames 20");
			Assert.Equal("0", TestScene.Label("Stars"));
			Assert.Equal("1", TestScene.Label("FlaskLevel"));
		}

		[Fact]
		public void TheDefaultPetsTimerPerkMakesFreeGiftsRefillFaster()
		{
			m_Shell = TestScene.Start(m_Output);
			// Currency entry 1 is expected to carry a 0.1 multiplier, to three decimals, and entry
			// 0 none.
			Assert.Equal(0.1f, Main.Get<cCurrencyManager>().m_CurrencyData[1].m_BonusMultiplier, 3);
			Assert.Equal(0f, Main.Get<cCurrencyManager>().m_CurrencyData[0].m_BonusMultiplier);
		}

		[Fact]
		public void APetEquippedInTheStoreIsActivatedWithItsPerksWhenTheActivePetIsAskedFor()
		{
			m_Shell = TestScene.Start(m_Output);
			cFatStoreManager.GetInstance().GiveItemForFree(FatStore.PET_02_ITEM_ID, 1, "Test", true);
			// The store equip alone should be picked up the next time the active pet is asked for:
			// index 1, and currency entry 1's multiplier drops from 0.1 to 0.
			cFatStoreManager.GetInstance().EquipItem(FatStore.PET_02_ITEM_ID, false);
			Assert.Equal(1, Main.Get<cPetManager>().GetActivePetIndex());
			Assert.Equal(0f, Main.Get<cCurrencyManager>().m_CurrencyData[1].m_BonusMultiplier);
		}

		[Fact]
		public void AnUnownedPetIsNotEquipped()
		{
			m_Shell = TestScene.Start(m_Output);
			m_Shell.Execute("press PetsButton");
			// A drag of -1400 is expected to stop on index 2, a pet never given, so EquipPet must
			// leave PET_01 equipped and level 1 start with 20 moves.
			m_Shell.Execute("drag Carousel -1400");
			Assert.Equal(2, Main.Get<cPetManager>().GetSelectedPetIndex());
			m_Shell.Execute("press EquipPet");
			Assert.True(cFatStoreManager.GetInstance().IsEquipped(FatStore.PET_01_ITEM_ID));
			m_Shell.Execute("press ClosePets");
			m_Shell.Execute("level 1");
			Assert.Equal("20", TestScene.Label("Moves"));
		}
	}
}
