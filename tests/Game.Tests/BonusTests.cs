// The bonus stages of Farraoh, Odissey, Dinner, West and Miami, picked against the server stand-in; their rules (zero wins, multipliers, take or risk).
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test fixes the server's draws through Draws and starts a bonus stage with EnterBonus, or
/// reaches it from a spin. It then taps picks and checks the labels, UserData's totals, the next
/// scene and, through AssertServerCredited, the server-side balance. Wins follow roll × total bet:
/// with TotalBet 100, a roll of 12 shows 1,200 and each filler of 10 shows 1,000.
/// </summary>
public class BonusTests : GameTest
{
	/// <summary>The server's draws: queued ints for its rolls, then random ones; Chance for every chance it takes (0 makes each happen, 0.99 none).</summary>
	private class Draws : System.Random
	{
		/// <summary>
		/// The queue is FIFO. Reply adds one pick's rolls at the back, so rolls queued for later
		/// taps wait behind earlier ones. Queued values are returned as they are, whatever range
		/// the caller asks for.
		/// </summary>
		public readonly Queue<int> Ints = new Queue<int>();
		/// <summary>
		/// NextDouble returns this for every chance the server takes. The default 0.99 makes none
		/// happen; tests that need the losing or ending branch set it to 0.
		/// </summary>
		public double Chance = 0.99;

		/// <summary>
		/// Only this two-argument overload reads the queue; once the queue is empty, the base
		/// generator answers.
		/// </summary>
		public override int Next(int minValue, int maxValue)
		{
			return Ints.Count > 0 ? Ints.Dequeue() : base.Next(minValue, maxValue);
		}

		public override double NextDouble()
		{
			return Chance;
		}
	}

	/// <summary>
	/// xUnit builds a new instance for each test, so queued ints and Chance never carry over from
	/// one test to the next.
	/// </summary>
	private readonly Draws _draws = new Draws();
	/// <summary>
	/// EnterBonus or TriggerFarraohBonus sets this. It is the server-side player whose Bonus and
	/// Balance the tests set and read.
	/// </summary>
	private Player _player;
	/// <summary>
	/// The server player's balance, taken after login and before any bonus credit;
	/// AssertServerCredited measures from it.
	/// </summary>
	private long _balance;

	/// <summary>The server's rolls for one bonus/index reply: these, then the four other values (10 each).</summary>
	private void Reply(params int[] rolls)
	{
		// This reply's own rolls go first, ahead of the four fillers.
		foreach (int roll in rolls)
		{
			_draws.Ints.Enqueue(roll);
		}
		for (int i = 0; i < 4; i++)
		{
			_draws.Ints.Enqueue(10);
		}
	}

	/// <summary>Where the earlier stages leave the game: the server runs the slot's bonus game at this stage for a total bet of 100, with `won` coins credited so far; the client knows the slot, the total bet and the win. Then loads the stage as the code does.</summary>
	private void EnterBonus(int slot, int stage, int won = 0)
	{
		// Login runs while Server.Random is still the seeded generator, so rolls that Reply queued
		// before EnterBonus are not used up by the login.
		_player = LogInAsGuest();
		// From here on, each server roll is taken from the queue first.
		Server.Random = _draws;
		_player.Slot = slot;
		// Units is the carried win in total-bet units: 1200 / 100 = 12. Integer division drops any
		// remainder.
		_player.Bonus = new BonusGame { Slot = slot, TotalBet = 100, Stage = stage, Total = won, Units = won / 100 };
		// Taken after login, so only credits from the bonus count in AssertServerCredited.
		_balance = _player.Balance;
		// CurrentSlot and SlotNames are zero-based while slot ids start at 1, so slot 1 is index
		// 0.
		SlotManager.CurrentSlot = slot - 1;
		UserData.TotalBet = 100;
		UserData.CoinsWonInBonusGame = won;
		UserData.BonusGameCoinsWonSoFar = won;
		PreloaderLevelName.LoadFromServerOrCache(SlotManager.SlotNames[slot - 1], stage);
		Do("wait 2");
	}

	/// <summary>The server credited what the client will pay out after the bonus.</summary>
	private void AssertServerCredited(int won = 0)
	{
		// `won` is what the server had already credited before this stage; the check is that it
		// now holds exactly the rest. For example, Farraoh stage three gives 3500 − 2000 = 1500
		// newly credited. For the empty Miami safe, 0 − 2600 means the server took back the 2600
		// it had credited.
		Assert.Equal(_balance + UserData.CoinsWonInBonusGame - won, _player.Balance);
	}

	private static void AssertScene(string name)
	{
		Assert.Equal(name, Application.loadedLevelName);
	}

	[Fact]
	public void FarraohPyramidWinsAndShowsTheOthersThenStageTwo()
	{
		// 12 × total bet 100 gives the 1,200 shown on the picked pyramid; the four fillers of 10
		// show 1,000 on the others.
		Reply(12);
		EnterBonus(1, 1);
		Do("tap pyramid2");
		Assert.Contains("[label] moneysum2: 1,200", Screen);
		Assert.Contains("[label] TotalWinningsValue: 1,200", Screen);
		Assert.Equal(1200, UserData.BonusGameCoinsWonSoFar);
		Do("wait 1");
		Assert.Contains("[label] moneysum4: 1,000", Screen);
		Do("wait 3");
		AssertScene("farraohBonusGame2");
	}

	[Fact]
	public void FarraohSarcophagusWithGoldLeadsToStageThree()
	{
		// Stage two carries the 1,200 from stage one; the roll of 8 adds 800, for a total of
		// 2,000.
		Reply(8);
		EnterBonus(1, 2, 1200);
		Do("tap clickable_object1");
		Do("wait 8");
		Assert.Contains("[label] WinLabel: 800", Screen);
		Assert.Contains("[label] TotalWinningsValue: 2,000", Screen);
		Assert.Equal(2000, UserData.CoinsWonInBonusGame);
		Do("wait 4");
		AssertScene("farraohBonusGame3");
	}

	[Fact]
	public void FarraohMummyEndsTheBonusWithWhatWasWonBefore()
	{
		// Chance 0 makes the server's chance happen, and the asserts show the bonus ending with
		// only the earlier 1,200.
		_draws.Chance = 0;
		EnterBonus(1, 2, 1200);
		Do("tap clickable_object3");
		Do("wait 6");
		Assert.Contains("[label] collectBtn: Collect", Screen);
		Do("wait 3");
		AssertScene("farraoh");
		Assert.Equal(1200, UserData.CoinsWonInBonusGame);
		// 1200 − 1200 means the server credits nothing new.
		AssertServerCredited(1200);
	}

	[Fact]
	public void FarraohFinalPickAddsItsWinAndGoesBackToTheSlot()
	{
		// 15 × 100 = 1,500 is added to the 2,000 carried in, giving 3,500.
		Reply(15);
		EnterBonus(1, 3, 2000);
		Do("tap door0");
		Assert.Contains("[label] moneysum0: +1500", Screen);
		Assert.Contains("[label] TotalWinningsValue: 3,500", Screen);
		Do("wait 4");
		AssertScene("farraoh");
		Assert.Equal(3500, UserData.CoinsWonInBonusGame);
		AssertServerCredited(2000);
	}

	[Fact]
	public void OdisseyStatuesOpenUntilThreeMatchThenStageTwo()
	{
		// These rolls are queued before EnterBonus, so they sit at the front of the queue. Each
		// later Reply is queued just before the tap it serves.
		Reply(0, 3);
		EnterBonus(2, 1);
		Reply(1, 4);
		Do("tap cover0");
		Do("wait 1");
		Reply(0, 2);
		Do("tap cover4");
		Do("wait 1");
		Reply(0, 5);
		Do("tap cover8");
		Do("wait 1");
		Do("tap cover2");
		Do("wait 1");
		Assert.Contains("[label] win0: 300", Screen);
		Assert.Contains("[label] win4: 400", Screen);
		Assert.Contains("[label] totalWinFieldLabel: 1,400", Screen);
		Assert.Equal(1400, UserData.CoinsWonInBonusGame);
		Do("wait 5");
		AssertScene("odisseyBonusGame2");
		// With won 0, the server must already hold the stage's full 1,400 on top of the starting
		// balance.
		AssertServerCredited();
	}

	[Fact]
	public void OdisseyMultiplierMultipliesTheStageOneWin()
	{
		// The roll of 4 is the picked urn's multiplier: 1,400 × 4 = 5,600.
		Reply(4);
		EnterBonus(2, 2, 1400);
		Do("tap urn1");
		Assert.Contains("[label] multiplier1: 4X", Screen);
		Assert.Equal(5600, UserData.CoinsWonInBonusGame);
		Do("wait 1");
		Assert.Contains("[label] totalWinFieldLabel: 5,600", Screen);
		// After the pick, another urn reveals one of the multipliers 2, 3 or 5.
		Assert.Matches(@"\[label\] multiplier0: [235]X", Screen);
		Do("wait 4");
		AssertScene("odissey");
		// 5600 − 1400 = 4200 is newly credited.
		AssertServerCredited(1400);
	}

	[Fact]
	public void DinnerWorkingJukeboxPaysAndTheWaitressEndsTheBonus()
	{
		// 22 × 100 = 2,200 for the working jukebox.
		Reply(22);
		EnterBonus(3, 1);
		Do("tap jukebox1");
		Assert.Contains("[label] jukebox1win: 2,200", Screen);
		Do("wait 6");
		AssertScene("dinner");
		Assert.Equal(2200, UserData.CoinsWonInBonusGame);
		AssertServerCredited();
	}

	[Fact]
	public void DinnerBrokenJukeboxSmokesAndWinsNothing()
	{
		// With Chance 0 the jukebox breaks, so it pays no coins and the server gets no credit.
		_draws.Chance = 0;
		EnterBonus(3, 1);
		Do("tap jukebox0");
		Do("wait 1");
		Assert.True(GameObject.Find("smoke0").activeSelf);
		Do("wait 6");
		AssertScene("dinner");
		Assert.Equal(0, UserData.CoinsWonInBonusGame);
		AssertServerCredited();
	}

	[Fact]
	public void WestHorseshoeWinsThenStageTwo()
	{
		// 17 × 100 = 1,700 on the picked horseshoe; the others show the 1,000 fillers.
		Reply(17);
		EnterBonus(4, 1);
		Do("tap horseshoe1");
		Do("wait 3");
		Assert.Contains("[label] horseshoe1win: +1,700", Screen);
		Assert.Contains("[label] horseshoe0win: 1,000", Screen);
		Do("wait 6");
		Assert.Contains("[label] WinLabel: 1,700", Screen);
		AssertScene("westBonusGame2");
		Assert.Equal(1700, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void WestLoadedRevolverLeadsToStageThree()
	{
		// 14 × 100 = 1,400 is added to the carried 1,700, giving 3,100.
		Reply(14);
		EnterBonus(4, 2, 1700);
		Do("tap revolver2");
		Do("wait 5");
		Assert.Contains("[label] WinLabel: 3,100", Screen);
		Assert.Contains("[label] WinLabelMain: +1,400", Screen);
		Do("wait 5");
		AssertScene("westBonusGame3");
		Assert.Equal(3100, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void WestEmptyRevolverEndsTheBonus()
	{
		// With Chance 0 the revolver is empty: the bonus ends at 1,700 and the server gets nothing
		// new.
		_draws.Chance = 0;
		EnterBonus(4, 2, 1700);
		Do("tap revolver0");
		Do("wait 7");
		Assert.Contains("[label] WinLabelMain: Collect", Screen);
		AssertScene("west");
		Assert.Equal(1700, UserData.CoinsWonInBonusGame);
		AssertServerCredited(1700);
	}

	[Fact]
	public void WestStagecoachAddsItsWinAndGoesBackToTheSlot()
	{
		// 27 × 100 = 2,700 on top of 3,100 gives 5,800; the server credits 5800 − 3100 here.
		Reply(27);
		EnterBonus(4, 3, 3100);
		Do("tap stagecoach3");
		Do("wait 3");
		Assert.Contains("[label] stagecoach3win: +2,700", Screen);
		Assert.Contains("[label] WinLabel: 5,800", Screen);
		Do("wait 3");
		AssertScene("west");
		Assert.Equal(5800, UserData.CoinsWonInBonusGame);
		AssertServerCredited(3100);
	}

	[Fact]
	public void MiamiGunsPayUntilAMissThenStageTwo()
	{
		// The first gun pays 8 × 100 = 800; the second Reply adds 300, for 1,100.
		Reply(8);
		EnterBonus(5, 1);
		Do("wait 7");
		Do("tap gun0");
		Do("wait 3");
		Reply(3);
		Do("tap gun1");
		Do("wait 3");
		Assert.Contains("[label] WinValue: 1,100", Screen);
		// Chance drops to 0 only now, so the first two guns hit and the third misses, which ends
		// the stage at 1,100.
		_draws.Chance = 0;
		Do("tap gun2");
		Do("wait 3");
		Assert.Contains("[label] gun2win: Collect", Screen);
		AssertScene("miamiBonusGame2");
		Assert.Equal(1100, UserData.CoinsWonInBonusGame);
	}

	/// <summary>A winning car, taken or risked.</summary>
	private void MiamiCarWins(string choice)
	{
		// 15 × 100 = 1,500 on the car, added to 1,100, gives 2,600. The caller then chooses Take
		// or Risc.
		Reply(15);
		EnterBonus(5, 2, 1100);
		Do("tap car1");
		Do("wait 13");
		Assert.Contains("[label] WinEnd: +1,500", Screen);
		Assert.Contains("[label] WinValue: 2,600", Screen);
		Do("tap " + choice);
		Do("wait 1");
	}

	[Fact]
	public void MiamiTakingTheCarsWinEndsTheBonus()
	{
		MiamiCarWins("Take");
		AssertScene("miami");
		Assert.Equal(2600, UserData.CoinsWonInBonusGame);
		// Taking credits 2600 − 1100 = 1500 to the server.
		AssertServerCredited(1100);
	}

	[Fact]
	public void MiamiRiskingTheCarsWinOpensTheSafes()
	{
		MiamiCarWins("Risc");
		AssertScene("miamiBonusGame3");
		// Risking moves on to the safes with the 2,600 still counted.
		Assert.Equal(2600, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void MiamiBustedCarEndsTheBonus()
	{
		// Chance 0 busts the car, so the bonus ends with the 1,100 from stage one.
		_draws.Chance = 0;
		EnterBonus(5, 2, 1100);
		Do("tap car0");
		Do("wait 12");
		Assert.Contains("[label] Busted: Busted", Screen);
		AssertScene("miami");
		Assert.Equal(1100, UserData.CoinsWonInBonusGame);
		AssertServerCredited(1100);
	}

	[Fact]
	public void MiamiFullSafeAddsItsWin()
	{
		// 20 × 100 = 2,000 on top of 2,600 gives 4,600.
		Reply(20);
		EnterBonus(5, 3, 2600);
		Do("wait 10");
		Do("tap safe2");
		Assert.Contains("[label] safe2win: +2,000", Screen);
		Assert.Contains("[label] WinValue: 4,600", Screen);
		Do("wait 5");
		AssertScene("miami");
		Assert.Equal(4600, UserData.CoinsWonInBonusGame);
		AssertServerCredited(2600);
	}

	[Fact]
	public void MiamiEmptySafeTakesTheWholeBonusWin()
	{
		// Chance 0 empties the safe: the whole bonus win drops to 0, and
		// AssertServerCredited(2600) checks that the server balance falls back to its value before
		// the bonus.
		_draws.Chance = 0;
		EnterBonus(5, 3, 2600);
		Do("wait 10");
		Do("tap safe4");
		Assert.Contains("[label] safe4win: Collect", Screen);
		Do("wait 5");
		AssertScene("miami");
		Assert.Equal(0, UserData.CoinsWonInBonusGame);
		AssertServerCredited(2600);
	}

	/// <summary>Opens farraoh from its lobby tile and spins (reels without a win) with the game's bonus cheat: the spin's reply makes the bonus game available.</summary>
	private void TriggerFarraohBonus()
	{
		_player = LogInAsGuest();
		Server.Random = _draws;
		// Marking farraoh as loaded makes its lobby tile open the slot instead of the download
		// popup.
		UserData.LoadedSlots.Add(1);
		Do("tap farraoh");
		Do("wait 6");
		// The reels share no icon, so the cheat spin itself wins nothing and only the bonus flag
		// in its reply matters.
		Server.NextReels.Enqueue(new[] { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 }, new[] { 1, 2, 3 }, new[] { 4, 5, 6 } });
		Do("click SlotGui.CheatBonusGame");
		Do("wait 10");
	}

	[Fact]
	public void SpinCarryingABonusGameOpensItsFirstStage()
	{
		TriggerFarraohBonus();
		Assert.Equal("bonus_game", Server.Requests.Last("cheat/index")["name"]);
		Assert.True(UserData.BonusGameAvailable);
		Assert.Contains("[log] Screenshot finish", Screen);
		AssertScene("farraohBonusGame1");
		Assert.Equal(1, AWSMobileController.BonusGamesCount);
		Assert.False(UserData.IsAutoSpin);
		Assert.Equal(0, UserData.CoinsWonInBonusGame);
		Assert.Equal(5 * 20, _player.Bonus.TotalBet);
		Assert.NotNull(Server.Requests.Last("bonus/index"));
	}

	[Fact]
	public void BonusWinIsPaidIntoTheSlotsBalanceWhenItsPopupCloses()
	{
		TriggerFarraohBonus();
		// Setting Chance to 0 only now makes every chance in the picks happen. Stage two therefore
		// ends the bonus after one pick, as the return to farraoh shows.
		_draws.Chance = 0;
		Do("wait 1");
		Do("tap pyramid1");
		Do("wait 6");
		Do("tap clickable_object2");
		Do("wait 10");
		AssertScene("farraoh");
		int won = UserData.CoinsWonInBonusGame;
		Assert.True(won > 0);
		long balance = UserData.Balance;
		// The popup formats the win with N0, as in 1,200.
		Assert.Contains("[label] CoinsWonLabel: " + won.ToString("N0"), Screen);
		Do("click BonusGameOverPopup.CloseButton");
		// A second tap while the popup closes pays nothing more.
		Do("click BonusGameOverPopup.CloseButton");
		Do("wait 2");
		// The win is paid only once despite the double click, and CoinsWonInBonusGame is cleared
		// after the payout.
		Assert.Equal(balance + won, UserData.Balance);
		Assert.Equal(0, UserData.CoinsWonInBonusGame);
		Assert.Contains("[label] GUI_BalanceLabel: " + UserData.Balance.ToString("N0"), Screen);
		// After the payout, the client and server balances agree.
		Assert.Equal(_player.Balance, UserData.Balance);
	}
}
