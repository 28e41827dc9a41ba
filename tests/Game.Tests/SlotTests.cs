// Playing a slot (spin, bet and lines, max bet, auto-spin, stop, win lines, celebrations, free spins, boosters, level up, achievements, new location, paytable, risk game, back to the lobby), and the rules they rest on.
using System;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class SlotTests : GameTest
{
	/// <summary>The server's dice with no luck: every chance (farraoh's ghosts among them) fails, so the dealt reels stay as dealt.</summary>
	private class NoLuck : System.Random
	{
		/// <summary>
		/// The seed goes to the base generator; only NextDouble is replaced.
		/// </summary>
		public NoLuck(int seed = 0) : base(seed)
		{
		}

		/// <summary>
		/// Returning 1 lies outside the usual [0, 1) range, so any test of NextDouble() below a
		/// chance of up to 1 fails.
		/// </summary>
		public override double NextDouble()
		{
			return 1;
		}
	}

	/// <summary>Logs in as a guest and opens farraoh from its lobby tile (already downloaded), as a player would; before is what the player had on entering.</summary>
	private GameServer.Player OpenFarraoh(Action<GameServer.Player> before = null)
	{
		GameServer.Player player = LogInAsGuest();
		// Set after login and before the slot opens, so every spin uses it unless a test replaces
		// it.
		Server.Random = new NoLuck();
		// AchievementsManager finds the popups container in its static constructor, on first use in a new process.
		typeof(AchievementsManager).TypeInitializer.Invoke(null, null);
		// Slot 1 is marked loaded, so tapping the farraoh tile opens the scene.
		UserData.LoadedSlots.Add(1);
		if (before != null)
		{
			// before runs after login but before the tap, so what it sets is in place when the
			// slot loads.
			before(player);
		}
		Do("tap farraoh");
		Do("wait 6");
		return player;
	}

	/// <summary>Deals this board ([reel][row], row 0 on top) on the next spin and taps spin.</summary>
	private void Spin(int[][] board, float seconds = 8)
	{
		// Queued before the tap so that spin is dealt the board; seconds of 0 leaves the waiting
		// to the test.
		Server.NextReels.Enqueue(board);
		Do("tap GUI_Spin");
		Do("wait " + seconds);
	}

	/// <summary>Row 1 (middle) of reels 0-2 holds icon 4, nothing else lines up: line 1 alone wins 3 x icon 4 (10 x bet).</summary>
	private static int[][] OneLine()
	{
		return new[] { new[] { 1, 4, 7 }, new[] { 2, 4, 8 }, new[] { 3, 4, 9 }, new[] { 5, 5, 7 }, new[] { 6, 6, 8 } };
	}

	/// <summary>No line wins.</summary>
	private static int[][] NoWin()
	{
		return new[] { new[] { 1, 4, 7 }, new[] { 2, 5, 8 }, new[] { 3, 6, 9 }, new[] { 1, 4, 7 }, new[] { 2, 5, 8 } };
	}

	/// <summary>Lets game time pass until the condition holds (at most the given seconds); whether it came to hold.</summary>
	private bool WaitUntil(Func<bool> condition, int seconds = 30)
	{
		// seconds * 4 steps of 0.25 s; the condition is tested once more after the loop, so one
		// met during the last step still counts.
		for (int i = 0; i < seconds * 4 && !condition(); i++)
		{
			Do("wait 0.25");
		}
		return condition();
	}

	private int Spins
	{
		// Counts every spin request the test server has logged in this test.
		get { return Server.Requests.Named("spin").Count; }
	}

	[Fact]
	public void SpinTakesTheBetStopsOnTheServersReelsAndShowsTheWin()
	{
		GameServer.Player player = OpenFarraoh();
		Assert.Equal("farraoh", Application.loadedLevelName);
		Server.NextReels.Enqueue(OneLine());
		// The player starts with 50,000; the bet of 5 x 20 lines = 100 is taken at the tap, before
		// any reply.
		Do("tap GUI_Spin");
		Assert.Contains("[label] GUI_BalanceLabel: 49,900", Screen);
		Do("wait 8");
		// Request fields are compared as the strings sent.
		Assert.Equal("5", Server.Requests.Last("spin")["bet"]);
		Assert.Equal("20", Server.Requests.Last("spin")["lines"]);
		for (int reel = 0; reel < 5; reel++)
		{
			for (int row = 0; row < 3; row++)
			{
				Assert.Equal(OneLine()[reel][row], Shown(reel, row));
			}
		}
		Assert.Equal(50, SpinResult.LastWin);
		Assert.Contains("[label] GUI_WinLabel: 50", Screen);
		Assert.Contains("[label] GUI_BalanceLabel: 49,950", Screen);
		Assert.Equal(player.Balance, UserData.Balance);
		Assert.True(UserData.SpinOverFlag);
	}

	[Fact]
	public void SpinWithoutAReplyRefundsTheBetAsksForTheStatusAndSpinsAgain()
	{
		GameServer.Player player = OpenFarraoh();
		// The spin request fails on the server with this message; the later retry gets a reply.
		Server.Fail("spin", "invoice already sent");
		Do("tap GUI_Spin");
		Do("wait 2");
		// Two seconds on, the 100 taken at the tap is back, and no status request has been sent
		// yet.
		Assert.Equal(50000, UserData.Balance);
		Assert.Empty(Server.Requests.Named("user/status"));
		Do("wait 5");
		// Five seconds later there is one status request and a second spin, whose reply then sets
		// the balance to the server's.
		Assert.Single(Server.Requests.Named("user/status"));
		Assert.Equal(2, Spins);
		Do("wait 8");
		Assert.Equal(player.Balance, UserData.Balance);
	}

	[Fact]
	public void SpinAndStatusWithoutAReplyRefundTheBetOnce()
	{
		OpenFarraoh();
		Server.Fail("spin", "invoice already sent");
		Server.Fail("user/status", "invoice already sent");
		Do("tap GUI_Spin");
		Do("wait 15");
		// Both fail: two status requests go out in 15 s, yet the balance is 50,000, not 50,100, so
		// the refund came once.
		Assert.Equal(2, Server.Requests.Named("user/status").Count);
		Assert.Equal(50000, UserData.Balance);
	}

	[Fact]
	public void BetAndLinesButtonsChangeWhatTheNextSpinSends()
	{
		OpenFarraoh();
		Do("tap GUI_IncBet");
		Do("tap GUI_DecLines");
		Assert.Contains("[label] GUI_BetLabel: 6", Screen);
		Assert.Contains("[label] GUI_LinesLabel: 19", Screen);
		Assert.Contains("[label] GUI_TotalBetLabel: 114", Screen);
		Spin(NoWin());
		Assert.Equal("6", Server.Requests.Last("spin")["bet"]);
		Assert.Equal("19", Server.Requests.Last("spin")["lines"]);
	}

	[Fact]
	public void BetLadderWrapsAtTheMaxBetAndLinesCycle()
	{
		OpenFarraoh();
		// With a max bet of 10 the ladder starts at 5: decreasing wraps to 10, increasing from 10
		// wraps back to 5, and five steps climb 6, 7, 8, 9, 10.
		UserData.Maxbet = 10;
		SlotBase slot = SlotBase.Instance;
		slot.DecreaseBet();
		Assert.Equal(10, UserData.Bet);
		slot.IncreaseBet();
		Assert.Equal(5, UserData.Bet);
		for (int i = 0; i < 5; i++)
		{
			slot.IncreaseBet();
		}
		Assert.Equal(10, UserData.Bet);
		// Lines wrap both ways: 20 up to 1 and 1 down to 20; then 10 x 20 = 200.
		slot.IncreaseLines();
		Assert.Equal(1, UserData.Lines);
		slot.DecreaseLines();
		Assert.Equal(20, UserData.Lines);
		Assert.Equal(200, UserData.TotalBet);
	}

	[Fact]
	public void MaxBetSpinsAtTheMaxBetAndLines()
	{
		OpenFarraoh();
		// Lines are lowered first, yet max bet still sends all 20.
		Do("tap GUI_DecLines");
		Do("tap GUI_MaxBet");
		Do("wait 8");
		Assert.Equal(UserData.Maxbet.ToString(), Server.Requests.Last("spin")["bet"]);
		Assert.Equal("20", Server.Requests.Last("spin")["lines"]);
		// The whole max bet times 20 lines is taken from 50,000.
		Assert.Contains("[label] GUI_BalanceLabel: " + (50000 - UserData.Maxbet * 20).ToString("N0"), Screen);
	}

	[Fact]
	public void MaxBetLowersTheBetToWhatTheBalanceAffordsAndASpinBeyondTheBalanceIsRefused()
	{
		GameServer.Player player = OpenFarraoh();
		// Server and client both hold 150: max bet takes 7, since 7 x 20 = 140 fits and 8 x 20 =
		// 160 does not.
		player.Balance = 150;
		UserData.Balance = 150;
		Server.NextReels.Enqueue(NoWin());
		Do("tap GUI_MaxBet");
		Do("wait 8");
		Assert.Equal("7", Server.Requests.Last("spin")["bet"]);
		// The bet is now 7 on 20 lines (140); with 50 the tap sends no spin and takes nothing.
		UserData.Balance = 50;
		Do("tap GUI_Spin");
		Do("wait 8");
		Assert.Equal(1, Spins);
		Assert.Equal(50, UserData.Balance);
	}

	[Fact]
	public void MaxBetBelowAOneCoinBetOnAllLinesSpinsTheLowestBetOnTheLinesItAffords()
	{
		GameServer.Player player = OpenFarraoh();
		// With 12 coins the lowest bet, 5, fits 2 lines (10) but not 3 (15).
		player.Balance = 12;
		UserData.Balance = 12;
		Server.NextReels.Enqueue(NoWin());
		Do("tap GUI_MaxBet");
		Do("wait 8");
		Assert.Equal("5", Server.Requests.Last("spin")["bet"]);
		Assert.Equal("2", Server.Requests.Last("spin")["lines"]);
	}

	[Fact]
	public void RiskGameLeftBeforeAGuessKeepsTheSpinsWin()
	{
		OpenFarraoh();
		Spin(OneLine());
		// The risk game is opened and left before any guess; back in farraoh the spin's 50 stays.
		Do("tap GUI_DoubleButton");
		Do("wait 2");
		Do("tap BackButton");
		Do("wait 8");
		Assert.Equal("farraoh", Application.loadedLevelName);
		Assert.Equal(50, SpinResult.LastWin);
	}

	[Fact]
	public void HoldingSpinStartsAutoSpinAndPressingAgainStopsIt()
	{
		OpenFarraoh();
		// Ten boards are queued so every auto spin within the waits is dealt one.
		for (int i = 0; i < 10; i++)
		{
			Server.NextReels.Enqueue(NoWin());
		}
		// Pressing, holding a second and releasing starts auto spin; a plain tap afterwards ends
		// it.
		Do("click SlotGui.OnSpinButtonPress");
		Do("wait 1");
		Do("click SlotGui.OnSpinButtonRelease");
		Assert.True(UserData.IsAutoSpin);
		Do("wait 15");
		Assert.True(Spins >= 3);
		Do("tap GUI_Spin");
		Assert.False(UserData.IsAutoSpin);
		// Six seconds let the spin in progress finish; after that the count must not change for
		// ten more.
		Do("wait 6");
		int spins = Spins;
		Do("wait 10");
		Assert.Equal(spins, Spins);
	}

	[Fact]
	public void PressingSpinWhileTheReelsTurnStopsThemEarly()
	{
		OpenFarraoh();
		Server.NextReels.Enqueue(OneLine());
		Do("tap GUI_Spin");
		// 0.3 s in the reels still turn; the second tap must set StoppingReels and bring them down
		// within two seconds on the dealt board, without a second spin.
		Do("wait 0.3");
		Assert.True(GraphicsDrawerBase.Instance.IsReelsRotating());
		Do("tap GUI_Spin");
		Assert.True(SlotBase.Instance.StoppingReels);
		Do("wait 2");
		Assert.False(GraphicsDrawerBase.Instance.IsReelsRotating());
		Assert.Equal(4, Shown(0, 1));
		Assert.Equal(1, Spins);
	}

	[Fact]
	public void WinLinesShowOneByOneAndAllAtOnceDuringAutoSpin()
	{
		OpenFarraoh();
		// Line 1 (middle row) wins 3 x icon 4 = 50, line 2 (top row) 3 x icon 5 = 40.
		int[][] twoLines = { new[] { 5, 4, 7 }, new[] { 5, 4, 8 }, new[] { 5, 4, 9 }, new[] { 1, 2, 3 }, new[] { 6, 6, 8 } };
		// Ten seconds leave time for both lines to be shown in turn.
		Spin(twoLines, 10);
		string screen = Screen;
		// The 50 label must appear in Screen before the 40 label.
		int first = screen.IndexOf("[label] WinLabelCurrentLine: 50");
		Assert.True(first > 0 && screen.IndexOf("[label] WinLabelCurrentLine: 40", first) > first);
		Assert.Contains("[label] GUI_WinLabel: 90", screen);
		Assert.True(SlotGui.Instance.GUI_DoubleButton.gameObject.activeSelf);
		// In a plain spin the lines show one at a time, never as one 90 label, and the double
		// button is offered for the win.
		Assert.DoesNotContain("[label] WinLabelCurrentLine: 90", screen);
		Server.NextReels.Enqueue(twoLines);
		// An auto spin on the same board shows both lines at once as 90.
		Do("click SlotGui.OnSpinButtonPress");
		Do("wait 1");
		Do("click SlotGui.OnSpinButtonRelease");
		Do("wait 4");
		Assert.Contains("[label] WinLabelCurrentLine: 90", Screen);
	}

	[Fact]
	public void BigWinAndFiveInARowCelebrate()
	{
		OpenFarraoh();
		int[][] nines = Enumerable.Range(0, 5).Select(reel => new[] { 9, 9, 9 }).ToArray();
		// The animation component sits on the drawer's FiveInARowAnimation object; its
		// notification is hidden before the spin.
		FiveInARowAnimation five = GraphicsDrawerBase.Instance.FiveInARowAnimation.GetComponent<FiveInARowAnimation>();
		Assert.False(five.NotificationRoot.activeSelf);
		// Waiting 0 s lets the test poll: five in a row shows first, then BigWin, by which time
		// the notification is hidden again.
		Spin(nines, 0);
		Assert.True(WaitUntil(() => five.NotificationRoot.activeSelf));
		Assert.True(WaitUntil(() => GameObject.Find("BigWin") != null));
		Assert.False(five.NotificationRoot.activeSelf);
		// Tapping BigWin removes it and counts one big win.
		Do("tap BigWin");
		Do("wait 3");
		Assert.Null(GameObject.Find("BigWin"));
		Assert.Equal(1, AWSMobileController.BigWinsCount);
		// 20 lines of 5 x icon 9 at bet 5: 20 x 150 = 3000, counted up in four digits.
		Assert.Equal(3000, GameManager.CurrentSpinResult.UserStatus.lastWin);
		Assert.Equal(4, GraphicsDrawerBase.Instance.BigWinAnimation.GetComponent<BigWinAnimation>().Digits.Count);
	}

	[Fact]
	public void TwoScattersOrBonusIconsOnTheFirstReelsMakeTheLastReelsIntrigue()
	{
		OpenFarraoh();
		GameObject intrigue = GraphicsDrawerBase.Instance.ReelDrawers[3].IntrigueObject;
		// Icon 11 on reels 0 and 1, with no wait, so the intrigue on reel 3 can be watched as it
		// happens.
		Spin(new[] { new[] { 11, 1, 7 }, new[] { 2, 11, 8 }, new[] { 3, 4, 9 }, new[] { 5, 6, 7 }, new[] { 6, 5, 8 } }, 0);
		// A reel's stop listeners run once, when it has settled.
		int stops = 0;
		// Added during the spin, the handler counts reel 2's stops from then on.
		GraphicsDrawerBase.Instance.ReelDrawers[2].StopReel += () => stops++;
		Assert.True(WaitUntil(() => intrigue.activeSelf));
		Assert.True(WaitUntil(() => !intrigue.activeSelf));
		Assert.Equal(1, stops);
		SlotBase slot = SlotBase.Instance;
		// CheckIntrigueCondition is fed a 5 x 5 array of zeros with a few cells set.
		int[,] rails = new int[5, 5];
		// Icon 11 on reels 1 and 2: intrigue, ReelWithBonusOrScatter 1 and an additional intrigue.
		rails[1, 0] = 11;
		rails[2, 2] = 11;
		Assert.True(slot.CheckIntrigueCondition(rails));
		Assert.Equal(1, slot.ReelWithBonusOrScatter);
		Assert.True(slot.IsAdditionalIntriguePresent);
		// A third 11 on reel 3 keeps the intrigue but drops the additional one; a fourth on reel 0
		// ends the intrigue.
		rails[3, 1] = 11;
		Assert.True(slot.CheckIntrigueCondition(rails));
		Assert.False(slot.IsAdditionalIntriguePresent);
		rails[0, 1] = 11;
		Assert.False(slot.CheckIntrigueCondition(rails));
		// Icon 12 on reels 0 and 2 is an intrigue as well.
		rails = new int[5, 5];
		rails[0, 0] = 12;
		rails[2, 0] = 12;
		Assert.True(slot.CheckIntrigueCondition(rails));
	}

	[Fact]
	public void ThreeScattersGiveTenFreeSpinsPlayedByThemselvesThenTheirTotal()
	{
		GameServer.Player player = OpenFarraoh();
		// Icon 11 on row 0 of reels 0 to 2, then ten OneLine boards for the free spins.
		Server.NextReels.Enqueue(new[] { new[] { 11, 1, 7 }, new[] { 11, 2, 8 }, new[] { 11, 3, 9 }, new[] { 5, 6, 7 }, new[] { 6, 5, 8 } });
		for (int i = 0; i < 10; i++)
		{
			Server.NextReels.Enqueue(OneLine());
		}
		Do("tap GUI_Spin");
		Do("wait 8");
		Assert.Contains("[label] GUI_FreeSpinsCountLabel: 10", Screen);
		Assert.True(UserData.FreeSpinsActive);
		// 80 s cover the free spins playing by themselves: 11 spin requests in all, the first plus
		// ten free.
		Do("wait 80");
		Assert.Equal(11, Spins);
		// Ten free spins of 50 each total 500.
		Assert.Contains("[label] WinCoins: 500", Screen);
		Assert.Equal(player.Balance, UserData.Balance);
		// Closing the end popup ends free spins and leaves no popup shown.
		Do("click FreeSpinsEndPopup.CloseButton");
		Do("wait 1");
		Assert.False(UserData.FreeSpinsActive);
		Assert.False(PopupsManager.IsPopupShown);
	}

	[Fact]
	public void BoosterMultipliesTheWinOfAMaxBetSpinWithoutTakingTheBet()
	{
		GameServer.Player player = OpenFarraoh();
		// The booster panel opens, x2 is switched on with the server, and the client keeps its
		// name.
		Do("tap GUI_Boost");
		Assert.True(SlotGui.Instance.GUI_BoosterPanel.activeSelf);
		Do("tap GUI_X2");
		Do("wait 1");
		Assert.Equal("x2", Server.Requests.Last("bonus/switchBooster")["booster"]);
		Assert.Equal("x2", UserData.BoosterActivate);
		Spin(OneLine());
		// The boosted spin sends the max bet, yet the balance does not show max bet x 20 taken.
		Assert.Equal(UserData.Maxbet.ToString(), Server.Requests.Last("spin")["bet"]);
		Assert.DoesNotContain("[label] GUI_BalanceLabel: " + (50000 - UserData.Maxbet * 20).ToString("N0"), Screen);
		Assert.Equal(UserData.Maxbet * 10 * 2, SpinResult.LastWin);
		Assert.Equal(1, UserData.BoosterX2);
		// Tapping the active x2 sends a second switch and clears the booster on both sides.
		Do("tap GUI_X2Active");
		Do("wait 1");
		Assert.Equal(2, Server.Requests.Named("bonus/switchBooster").Count);
		Assert.Equal(string.Empty, UserData.BoosterActivate);
		Assert.Equal(string.Empty, player.ActiveBooster);
	}

	[Fact]
	public void LevelUpShowsThePopupCreditsItsCoinsAndMovesTheXPBar()
	{
		// 120 points are set on server and client before the slot opens; the next spin takes the
		// player to level 2.
		GameServer.Player player = OpenFarraoh(p =>
		{
			p.Points = 120;
			UserData.Points = 120;
		});
		Spin(NoWin());
		Assert.Equal(2, UserData.Level);
		Assert.Contains("[label] GUILevelLabel: 2", Screen);
		// The popup shows the level's coins and the new max bet; the client balance equals the
		// server's, so the coins are in.
		Assert.Contains("[label] CoinRewardAmount: " + UserData.LvlUpCoins.ToString("N0"), Screen);
		Assert.Contains("[label] BetAmount: " + UserData.Maxbet, Screen);
		Assert.Equal(player.Balance, UserData.Balance);
		Do("click LevelUpPopup.CloseButton");
		Do("wait 1");
		Assert.False(PopupsManager.IsPopupShown);
	}

	[Fact]
	public void AchievementPopupShowsTheThirdLevelAndPaysOnClose()
	{
		GameServer.Player player = OpenFarraoh();
		// Ids 1 and 2 done and a first counter of 500: the spin earns the third level of the first
		// type.
		player.AchievementsDone.Add(1);
		player.AchievementsDone.Add(2);
		player.AchievementCounters[0] = 500;
		Spin(NoWin(), 4);
		Assert.Contains("[label] AchievementName: Booster fan", Screen);
		Assert.Contains("[label] Message: Use 500 boosters", Screen);
		Assert.Contains("[label] Coins: 10,000", Screen);
		// The balance before closing; the popup's 10,000 is paid on close.
		int balance = UserData.Balance;
		Do("click Achievement.Hide");
		// A second tap while the popup closes pays nothing more.
		Do("click Achievement.Hide");
		Do("wait 1");
		Assert.Equal(balance + 10000, UserData.Balance);
		// The server paid the same coins for the achievement it counted at the same level.
		Assert.Equal(player.Balance, UserData.Balance);
		Assert.False(PopupsManager.IsPopupShown);
	}

	[Fact]
	public void AchievementIdsOneToTwentySevenReadAsNineTypesOfThreeLevels()
	{
		// Each id alone gives type (id - 1) / 3 and level (id - 1) % 3 + 1, so id 14 is type 4,
		// level 2.
		for (int id = 1; id <= 27; id++)
		{
			// Achieved is cleared so Single sees only this id's entry.
			AchievementsManager.Achieved.Clear();
			AchievementsManager.GenerateAchievment(id, 0);
			AchievementListDescription achieved = AchievementsManager.Achieved.Single();
			Assert.Equal((AchievementsType)((id - 1) / 3), achieved.Type);
			Assert.Equal((id - 1) % 3 + 1, achieved.Level);
		}
	}

	[Fact]
	public void PaytableTurnsItsThreePagesAndCloses()
	{
		OpenFarraoh();
		Do("tap GUI_Paytable");
		PaytableController paytable = UnityEngine.Object.FindObjectOfType<PaytableController>();
		Assert.Contains("[label] Paytable: Paytable", Screen);
		// Pages count from 0 and wrap: left from page 0 gives 2, then two rights go 2, 0, 1.
		Do("click PaytableController.LeftArrowClick");
		Assert.Equal(2, paytable.CurrentPage);
		Assert.True(paytable.Pages[2].activeSelf && !paytable.Pages[0].activeSelf);
		Do("click PaytableController.RightArrowClick");
		Do("click PaytableController.RightArrowClick");
		Assert.Equal(1, paytable.CurrentPage);
		// Closing removes the controller from the scene.
		Do("click PaytableController.CloseClick");
		Do("wait 1");
		Assert.Null(UnityEngine.Object.FindObjectOfType<PaytableController>());
	}

	/// <summary>A seed of the server's dice that deals a card of this suit next.</summary>
	private static int SeedFor(char suit)
	{
		// Tries seeds 0 to 999 for the first whose first Next(0, 4) indexes the suit in "shdc";
		// index 1 is 'h'.
		return Enumerable.Range(0, 1000).First(seed => "shdc"[new System.Random(seed).Next(0, 4)] == suit);
	}

	[Fact]
	public void RiskGameDoublesAWonStakeAndTakesItBackToTheSlot()
	{
		GameServer.Player player = OpenFarraoh();
		Spin(OneLine());
		Do("tap GUI_DoubleButton");
		Do("wait 2");
		Assert.Equal("risk_game_new", Application.loadedLevelName);
		// The stake is the spin's win of 50, shown doubled as 100.
		Assert.Contains("[label] X2WinLabel: 100", Screen);
		// Set once the game is open, so the server's next card is a heart.
		Server.Random = new NoLuck(SeedFor('h'));
		Do("tap RedButton");
		Do("wait 4");
		// The guess is sent as red; the heart wins, the stake becomes 100 and the client balance
		// matches the server's.
		Assert.Equal("red", Server.Requests.Last("bonus/risk")["bet"]);
		Assert.Contains("[label] WinLabel: 100", Screen);
		Assert.Equal(player.Balance, UserData.Balance);
		Do("tap TakeWinButton");
		Do("wait 8");
		// Taking the win sends return = true and brings 100 back to farraoh as Win; the risk game
		// is then no longer available.
		Assert.Equal("true", Server.Requests.Last("bonus/risk")["return"]);
		Assert.Equal("farraoh", Application.loadedLevelName);
		Assert.Equal(100, UserData.Win);
		Assert.False(UserData.RiskGameAvailable);
	}

	[Fact]
	public void RiskGameLostGuessEndsTheGameWithNothing()
	{
		OpenFarraoh();
		Spin(OneLine());
		Do("tap GUI_DoubleButton");
		Do("wait 2");
		// A spade against a heart guess loses.
		Server.Random = new NoLuck(SeedFor('s'));
		Do("tap HeartButton");
		Do("wait 8");
		Assert.Equal("farraoh", Application.loadedLevelName);
		// The stake is lost: LastWin is 0 and the balance stays at 50,000 - 100 = 49,900.
		Assert.Equal(0, SpinResult.LastWin);
		Assert.Equal(49900, UserData.Balance);
	}

	[Fact]
	public void BackToTheLobbyLeavesTheSlot()
	{
		OpenFarraoh();
		Do("tap GUI_Lobby");
		Do("wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);
		// Leaving sets the current slot to -1, drops the slot instance and logs an event named
		// after the slot.
		Assert.Equal(-1, SlotManager.CurrentSlot);
		Assert.Null(SlotBase.Instance);
		Assert.Contains("[aws] event slot_closedfarraoh", Screen);
	}

	[Fact]
	public void ParseReadsLinesWinsAndStatusFromAReply()
	{
		UserData.LevelName = "farraoh";
		// Achievement 1 is listed here, so of the reply's ids 1 and 6 only 6 is taken as new.
		AchievementsManager.AchievementNumbers = new System.Collections.Generic.List<int> { 1 };
		JSONNode reply = JSON.Parse("{\"data\": {\"rails\": [[1,2,3],[1,2,3],[1,2,3],[4,5,6],[7,8,9]],"
			+ " \"result\": {\"3\": {\"count\": 5, \"positions\": [3,3,3,3,3], \"list\": [3,3,3,3,3], \"coins\": 60}, \"1\": {\"count\": 3, \"positions\": [2,2,2,1,1], \"list\": [2,2,2], \"coins\": 20}},"
			+ " \"coins\": 80, \"points\": 15, \"level\": 7, \"next_level\": {\"points\": 36500}, \"bonuses\": {\"ghost_icons\": {\"2\": 1}},"
			+ " \"user_status\": {\"balance\": 1234, \"slot\": 1, \"slots\": [1,2], \"last_win\": 80, \"free_spins\": {\"1\": 5},"
			+ " \"games\": {\"risk\": {\"available\": true}, \"bonus\": {\"available\": false}}, \"bet\": {\"last\": 5, \"max\": 50}, \"lines\": {\"last\": 20, \"max\": 20},"
			+ " \"booster\": {\"available\": {\"x2\": 3}}, \"next_level\": {\"achieved\": false}, \"achievements\": [{\"id\": 1, \"bonus\": 1000}, {\"id\": 6, \"bonus\": 5000}]}}}");
		SpinResult result = new SpinResult();
		result.Parse(reply);
		Assert.Equal(2, result.totalWinlines);
		Assert.Equal(new[] { 0, 2 }, result.winlineList);
		Assert.Equal(new[] { 20, 60 }, result.eachLineCoinsWon);
		// A count of 5 makes the spin five in a row.
		Assert.True(result.fiveInARow);
		Assert.Equal(3, result.rails[0, 2]);
		// ghost_icons {"2": 1} sets reel 2 to row 1, while reels without a key read -1.
		Assert.Equal(1, result.specialPositions[2, 0]);
		Assert.Equal(-1, result.specialPositions[0, 0]);
		Assert.Equal(80, SpinResult.LastWin);
		Assert.Equal(1234, UserData.LastSpinBalance);
		Assert.Equal(7, UserData.Level);
		Assert.Equal(36500, UserData.PointsTolvlup);
		// free_spins {"1": 5} is read for slot 1, the reply's slot.
		Assert.Equal(5, UserData.FreeSpins);
		Assert.Equal(5, UserData.NewFreeSpins);
		Assert.Equal(50, UserData.Maxbet);
		Assert.True(UserData.RiskGameAvailable);
		Assert.Equal(3, UserData.BoosterX2);
		AchievementListDescription achieved = AchievementsManager.Achieved.Single();
		// Id 6 gives type (6 - 1) / 3 = 1, one past MasterBooster, and level (6 - 1) % 3 + 1 = 3.
		Assert.Equal(AchievementsType.MasterBooster + 1, achieved.Type);
		Assert.Equal(3, achieved.Level);
	}

	[Fact]
	public void ParseReadsAResultOfAsManyMembersAsLinesByPosition()
	{
		UserData.LevelName = "farraoh";
		// Keys 1 to 3 with coins 10, 20 and 30.
		string lines = string.Join(", ", Enumerable.Range(1, 3).Select(n => "\"" + n + "\": {\"count\": 3, \"positions\": [1,1,1,1,1], \"list\": [1], \"coins\": " + n * 10 + "}").ToArray());
		SpinResult result = new SpinResult();
		// Three lines played and three result members.
		result.Parse(JSON.Parse("{\"data\": {\"rails\": [], \"result\": {" + lines + "}, \"coins\": 60, \"user_status\": {\"slot\": 1, \"lines\": {\"last\": 3, \"max\": 3}}}}"));
		Assert.Equal(new[] { 0, 1, 2 }, result.winlineList);
		Assert.Equal(new[] { 10, 20, 30 }, result.eachLineCoinsWon);
		Assert.False(result.fiveInARow);
	}

	[Fact]
	public void RiskGameShowsTheStakeDoubledAndQuadrupledAndKeepsItAsTheSlotsWin()
	{
		OpenFarraoh();
		Spin(OneLine());
		Do("tap GUI_DoubleButton");
		Do("wait 2");
		RiscController risk = UnityEngine.Object.FindObjectOfType<RiscController>();
		// The callback is fed a winning reply directly: balance 777 and a risk balance of 400.
		risk.RiscCallback(JSON.Parse("{\"data\": {\"card\": {\"win\": true, \"card\": \"d7\"}, \"user_status\": {\"balance\": 777, \"games\": {\"risk\": {\"balance\": 400}}}}}"));
		Do("wait 3");
		Assert.Equal(777, UserData.Balance);
		Assert.Contains("[label] WinLabel: 400", Screen);
		// 400 is shown as the win, 800 doubled and 1,600 quadrupled.
		Assert.Contains("[label] X2WinLabel: 800", Screen);
		Assert.Contains("[label] X4WinLabel: 1,600", Screen);
		// After a win, take win is offered and back is hidden.
		Assert.True(risk.TakeWinButton.gameObject.activeSelf);
		Assert.False(risk.BackButton.gameObject.activeSelf);
		// Going back to the slot keeps 400 as the spin's win.
		risk.LoadSlot();
		Assert.Equal(400, SpinResult.LastWin);
	}

	[Fact]
	public void LevelUpThatOpensASlotShowsTheNewLocationPopupWhosePlayOpensIt()
	{
		OpenFarraoh(p =>
		{
			p.Points = 120;
			UserData.Points = 120;
		});
		Spin(NoWin());
		// Closing the level-up popup brings the new location popup for location 1, whose play
		// button loads odissey.
		Do("click LevelUpPopup.CloseButton");
		Do("wait 2");
		Assert.Contains("[label] Title: New location unlocked", Screen);
		Assert.Equal(1, UnityEngine.Object.FindObjectOfType<NewLocationPopup>().LocationId);
		Do("click NewLocationPopup.PlayButton");
		Do("wait 8");
		Assert.Equal("odissey", Application.loadedLevelName);
	}
}
