/*
 * Tests the store, restoring purchases and the resolution of conflicts between local and remote
 * saves. xUnit builds a new instance for each test, and the constructor makes a temp folder, signs
 * the player out and starts the scene with the console sent to m_Log and the shell's output sent
 * to m_Output. Sync writes a remote state file, runs the shell's sync command and reads back which
 * state the resolver picked from the last matching log line. Dispose restores the console,
 * switches off the market's paying mode and resets the social data.
 */
using System;
using System.IO;
using System.Linq;
using ElneRex.Store;
using ElneRex.ZendeNor;
using Host;
using Soomla.Levelup;
using Soomla.Store;
using Xunit;

namespace Game.Tests
{
	[Collection("Scene")]
	public class StoreTests : IDisposable
	{
		readonly StringWriter m_Output = new StringWriter();
		readonly StringWriter m_Log = new StringWriter();
		readonly TextWriter m_Console = Console.Out;
		/// <summary>
		/// One folder per test process; every Sync overwrites the same remote.json in it.
		/// </summary>
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), "match3-store-tests-" + Environment.ProcessId);
		Shell m_Shell;
		/// <summary>
		/// A JSON fragment spliced into the remote balances; it must start with a comma when it is
		/// not empty.
		/// </summary>
		string m_RemoteGoods = string.Empty;

		public StoreTests()
		{
			Directory.CreateDirectory(m_Dir);
			// The scene starts signed out; tests that need it sign in afterwards with
			// SignIn(true).
			SignIn(false);
			Console.SetOut(m_Log);
			m_Shell = TestScene.Start(m_Output);
		}

		public void Dispose()
		{
			Console.SetOut(m_Console);
			SoomlaStore.StandInMarketPays = false;
			TestScene.ResetSocialData();
		}

		void SignIn(bool signedIn)
		{
			TestScene.SetSocialData("{ \"signedIn\": " + (signedIn ? "true" : "false") + " }");
		}

		int Coins()
		{
			// The player starts with 20 coins in these tests.
			return cFatStoreManager.GetInstance().GetItemBalance(FatStore.COINS_CURRENCY_ITEM_ID);
		}

		// Plays the level as the level objective reports it to the store manager.
		void Play(int level)
		{
			// Level ids are five-digit and zero-padded, so level 1 is "00001"; a start followed by
			// a won end counts as one play.
			cFatStoreManager.GetInstance().LevelUpStartLevel(level.ToString("00000"));
			cFatStoreManager.GetInstance().LevelUpEndLevel(level.ToString("00000"), true);
		}

		// Syncs against a remote state holding the coins and the times each level (from 1) was played; returns the state picked.
		string Sync(int coins, params int[] played)
		{
			// E.g. played (2, 1, 1) gives "00001" played 2, "00002" played 1 and "00003" played 1.
			string levels = string.Join(",", played.Select((p, i) => "\"" + (i + 1).ToString("00000") + "\": { \"played\": " + p + " }"));
			string file = Path.Combine(m_Dir, "remote.json");
			// Besides coins, the remote always holds starting_value_coins_01 and pet_01, plus any
			// m_RemoteGoods.
			File.WriteAllText(file, "{ \"balances\": { \"currency_coins\": { \"balance\": " + coins + " }, \"starting_value_coins_01\": { \"balance\": 1 }, \"pet_01\": { \"balance\": 1 }" + m_RemoteGoods + " }, "
				+ "\"progression\": { \"levels\": { " + levels + " } } }");
			m_Shell.Execute("sync " + file);
			// The last matching line is taken because m_Log keeps earlier syncs' lines; Last
			// throws if no sync logged one.
			string line = m_Log.ToString().Split('\n').Last(l => l.StartsWith("Soomla sync stand-in: the resolver chose"));
			// The eighth space-separated word names the state: "remote", "current" or "earlier".
			return line.Split(' ')[7];
		}

		[Fact]
		public void ACoinPackIsRefusedUnpaidAndChangesNothing()
		{
			m_Shell.Execute("press StoreButton");
			Assert.Equal("screens: Map Store", TestScene.Screens(m_Shell, m_Output));
			m_Shell.Execute("press iap_coin_pack_small");
			// Without payment the coins stay at the starting 20.
			Assert.Equal(20, Coins());
			Assert.Contains("Analytics: Soomla Validation Type=STARTED STARTED=iap_coin_pack_small", m_Log.ToString());
			Assert.Contains("Analytics: Soomla Validation Type=CANCELLED CANCELLED=iap_coin_pack_small", m_Log.ToString());
			Assert.DoesNotContain("COMPLETED", m_Log.ToString());
			// The last purchase name is recorded even though the purchase was cancelled.
			Assert.Equal("Small coins", cFatStoreManager.GetInstance().GetLastPurchaseItemName());
		}

		[Fact]
		public void APaidCoinPackGivesItsCoins()
		{
			// The market now pays, so purchases complete.
			SoomlaStore.StandInMarketPays = true;
			m_Shell.Execute("press StoreButton");
			m_Shell.Execute("press iap_coin_pack_medium");
			// The medium pack takes the coins from 20 to 75.
			Assert.Equal(75, Coins());
			Assert.Contains("Analytics: Soomla Validation Type=COMPLETED COMPLETED=iap_coin_pack_medium", m_Log.ToString());
		}

		[Fact]
		public void RestoreFinishesWithNothingRestored()
		{
			// Nullable so that Assert.True fails if the finished event never fires.
			bool? finished = null;
			int purchases = 0;
			Action<bool> onFinished = delegate (bool success) { finished = success; };
			Action<PurchasableVirtualItem, string> onPurchased = delegate { purchases++; };
			StoreEvents.OnRestoreTransactionsFinished += onFinished;
			StoreEvents.OnItemPurchased += onPurchased;
			try
			{
				m_Shell.Execute("press StoreButton");
				m_Shell.Execute("press RestoreButton");
			}
			finally
			{
				// The events are static, so the handlers are removed even if a command throws,
				// keeping them out of later tests.
				StoreEvents.OnRestoreTransactionsFinished -= onFinished;
				StoreEvents.OnItemPurchased -= onPurchased;
			}
			Assert.True(finished);
			Assert.Equal(0, purchases);
			Assert.Equal(20, Coins());
			Assert.Contains("nothing restored", m_Log.ToString());
		}

		[Fact]
		public void TheRalsaTroButtonOpensTheStoreUrl()
		{
			m_Shell.Execute("press StoreButton");
			m_Shell.Execute("press RalsaTroStoreButton");
			// The button opens a store search for the publisher.
			Assert.Contains("OpenURL: market://search?q=pub:ElneRex", m_Log.ToString());
		}

		[Fact]
		public void SignedInARemoteStateWithMoreLevelsPlayedWinsAndAsksThePlayer()
		{
			SignIn(true);
			Play(1);
			// The remote has played three levels against one locally, so it is picked and its
			// coins replace the local 20.
			Assert.Equal("remote", Sync(500, 2, 1, 1));
			Assert.Equal(500, Coins());
			Assert.Equal(2, Level.Get("00001").TimesPlayed);
			Assert.Equal(1, Level.Get("00003").TimesPlayed);
			// Picking the remote state opens the conflict screen and waits for the player.
			Assert.Equal("screens: Map FacebookConflict", TestScene.Screens(m_Shell, m_Output));
			Assert.True(cFacebookManager.GetInstance().IsWaitingForConflictResolution());
		}

		[Fact]
		public void SignedInARemoteStateWithFewerLevelsPlayedKeepsTheLocalOne()
		{
			SignIn(true);
			Play(1);
			Play(2);
			// The remote has one level played against two locally, so the local state stays and no
			// conflict is raised.
			Assert.Equal("current", Sync(500, 3));
			Assert.Equal(20, Coins());
			Assert.Equal(1, Level.Get("00001").TimesPlayed);
			Assert.Equal("screens: Map", TestScene.Screens(m_Shell, m_Output));
			Assert.False(cFacebookManager.GetInstance().IsWaitingForConflictResolution());
		}

		[Fact]
		public void SignedOutTheLocalStateStays()
		{
			// Signed out, the local state is kept even against a remote with more progress.
			Assert.Equal("current", Sync(500, 2, 1, 1));
			Assert.Equal(20, Coins());
			Assert.Equal(0, Level.Get("00001").TimesPlayed);
			Assert.Equal("screens: Map", TestScene.Screens(m_Shell, m_Output));
		}

		// Levels played alike: the times played, then coins (if the remote bought anything) decide.
		[Theory]
		[InlineData(new int[] { 1 }, new int[] { 2 }, 100, "remote")]
		[InlineData(new int[] { 2 }, new int[] { 1 }, 100, "current")]
		[InlineData(new int[] { 1 }, new int[] { 1 }, 100, "remote")]
		[InlineData(new int[] { 1 }, new int[] { 1 }, 10, "current")]
		[InlineData(new int[] { 1 }, new int[] { 1 }, 20, "current")]
		[InlineData(new int[] { 1 }, new int[] { 1 }, 0, "current")]
		public void WithLevelsPlayedAlikeTimesPlayedThenCoinsDecide(int[] local, int[] remote, int remoteCoins, string picked)
		{
			SignIn(true);
			// Plays level n local[n-1] times, e.g. { 2 } plays level 1 twice.
			for (int level = 1; level <= local.Length; level++)
			{
				for (int i = 0; i < local[level - 1]; i++)
				{
					Play(level);
				}
			}
			Assert.Equal(picked, Sync(remoteCoins, remote));
			// The coins follow the picked state: the remote's, or the starting 20; with equal
			// plays, remote 10, 20 or 0 coins keep the current state and 100 takes the remote.
			Assert.Equal(picked == "remote" ? remoteCoins : 20, Coins());
		}

		[Fact]
		public void ContinueKeepsTheRemoteProgress()
		{
			SignIn(true);
			Sync(500, 2, 1, 1);
			// Continuing accepts the remote state and closes the conflict.
			m_Shell.Execute("press ContinueButton");
			Assert.Equal("screens: Map", TestScene.Screens(m_Shell, m_Output));
			cFacebookManager facebook = cFacebookManager.GetInstance();
			Assert.False(facebook.IsWaitingForConflictResolution());
			Assert.True(facebook.ShouldConflictAcceptRemoteData());
			Assert.False(facebook.ConflictWasCancelled());
			Assert.Equal(500, Coins());
			// The local state now matches the remote, so the same sync keeps the current one.
			Assert.Equal("current", Sync(500, 2, 1, 1));
			Assert.Equal(2, Level.Get("00001").TimesPlayed);
		}

		[Fact]
		public void AWonStickerIsItsGoodAndTheRemoteStickersShowAfterContinue()
		{
			SignIn(true);
			// Gives the second sticker of the list and destroys the returned object; its store
			// item balance becomes 1.
			UnityEngine.Object.Destroy(ElneRex.Main.Get<cStickerManager>().GiveSpecificSticker(ElneRex.Main.Get<cStickerManager>().m_StickerList[1], 0, "Test").gameObject);
			Assert.Equal(1, cFatStoreManager.GetInstance().GetItemBalance(FatStore.STICKER_PET_02_01_ITEM_ID));
			// The remote owns only sticker_pet_02_02.
			m_RemoteGoods = ", \"sticker_pet_02_02\": { \"balance\": 1 }";
			Sync(500, 2, 1, 1);
			m_Shell.Execute("press ContinueButton");
			m_Shell.Execute("press StickerBookButton");
			m_Shell.Execute("press NextPage");
			cRewardStickerBundle book = Shell.FindActive("Stickers_pet_02(Clone)").GetComponent<cRewardStickerBundle>();
			// After continuing, the locally won sticker is hidden and the remote one shows.
			Assert.False(book.IsStickerVisible(0));
			Assert.True(book.IsStickerVisible(1));
		}

		[Fact]
		public void CancelSignsOutAndTheNextSyncGivesBackTheLocalProgress()
		{
			SignIn(true);
			Play(1);
			Sync(500, 2, 1, 1);
			m_Shell.Execute("press CancelButton");
			// Cancelling signs the player out.
			Assert.False(Social.SocialData.SignedIn);
			Assert.Equal("screens: Map", TestScene.Screens(m_Shell, m_Output));
			cFacebookManager facebook = cFacebookManager.GetInstance();
			Assert.True(facebook.ConflictWasCancelled() && !facebook.ShouldConflictAcceptRemoteData());
			// The next sync gives back the local state from before the conflict: 20 coins, level 1
			// played once, level 3 not played, and the cancel flag is cleared.
			Assert.Equal("earlier", Sync(500, 2, 1, 1));
			Assert.Equal(20, Coins());
			Assert.Equal(1, Level.Get("00001").TimesPlayed);
			Assert.Equal(0, Level.Get("00003").TimesPlayed);
			Assert.False(facebook.ConflictWasCancelled());
			// given back once: later syncs signed out keep the state as it is
			Play(2);
			Assert.Equal("current", Sync(500, 2, 1, 1));
			// Level 2, played after the restore, keeps its single play.
			Assert.Equal(1, Level.Get("00002").TimesPlayed);
		}

		[Fact]
		public void TheUploadButtonSendsThePlayersDataToTheBackend()
		{
			m_Shell.Execute("press UploadButton");
			// The upload is attempted but not sent while there is no connection.
			Assert.Contains("Backend stand-in: database upload of the player's data HighestLevel=0; not connected, not sent", m_Log.ToString());
		}
	}
}
