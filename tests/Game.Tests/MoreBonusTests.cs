// The bonus stages of christmas, nfl, valentine, patrick, pirates, camelot, beerfest and zombie, each played from the state a trigger or the stage before leaves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class MoreBonusTests : GameTest
{
	/// <summary>
	/// The server's record of the logged-in guest: tests set its Bonus before a stage and read its
	/// Balance afterwards to see what was credited.
	/// </summary>
	private GameServer.Player _player;
	/// <summary>
	/// The server balance captured in Start, before any stage is played; it is the base that
	/// AssertServerCredited compares against.
	/// </summary>
	private long _balance;
	/// <summary>
	/// The total bet (bet times lines); every win a reply gives in bet units is multiplied by it to
	/// get coins.
	/// </summary>
	private int _bet;

	/// <summary>
	/// Logs in and leaves the game as the trigger or the stage before does: the slot's total bet set, its bonus game running
	/// on the server at that stage, the win so far kept; then loads the stage as the code does. The server draws from the seed.
	/// </summary>
	private void Start(int slot, int stage, int seed, long wonSoFar = 0)
	{
		_player = LogInAsGuest();
		// Seeding the server's random source makes each test's draws repeatable, so a given seed
		// gives the hit, miss, golden or saturation case its test expects.
		Server.Random = new System.Random(seed);
		UserData.TotalBet = _bet = UserData.Bet * UserData.Lines;
		// Slot numbers passed in start at 1, while CurrentSlot and SlotNames start at 0, hence
		// slot - 1.
		SlotManager.CurrentSlot = slot - 1;
		_player.Slot = slot;
		// The server's bonus game gets the same slot, bet and stage, so its replies belong to the
		// stage about to load.
		_player.Bonus = new GameServer.BonusGame { Slot = slot, TotalBet = _bet, Stage = stage };
		_balance = _player.Balance;
		// wonSoFar seeds the client's bonus total, so a stage's assertions can show whether it
		// adds to that total or replaces it.
		UserData.CoinsWonInBonusGame = (int)wonSoFar;
		PreloaderLevelName.LoadFromServerOrCache(SlotManager.SlotNames[slot - 1], stage);
		// Three simulated seconds let the level load; its name must be the slot name, then
		// BonusGame, then the stage number, e.g. christmasBonusGame2.
		Do("wait 3");
		Assert.Equal(SlotManager.SlotNames[slot - 1] + "BonusGame" + stage, Application.loadedLevelName);
	}

	private void Play(params string[] commands)
	{
		// Commands run in the order given, so taps and the waits that let their replies and
		// animations finish interleave exactly as listed.
		foreach (string command in commands)
		{
			Do(command);
		}
	}

	/// <summary>The data of each bonus/index reply so far.</summary>
	private List<JToken> Replies
	{
		// The list is rebuilt from the server's request log on each access, so reading it after
		// more taps includes the new replies; index 0 is the first bonus/index reply in the test.
		get { return Server.Requests.Named("bonus/index").Select(r => JObject.Parse(r.Reply)["data"]).ToList(); }
	}

	private int Win(int reply, string key = "win")
	{
		// Reads an integer from one reply's data, the win field by default; that value is in bet
		// units, so callers multiply it by _bet.
		return (int)Replies[reply][key];
	}

	/// <summary>The server credited what the client will pay for this stage on top of what it had won before.</summary>
	private void AssertServerCredited(long wonBefore = 0)
	{
		// For example, a start of 50,000, wonBefore 700 and a client total of 1,000 require a
		// server balance of 50,300: only this test's 300 is expected as a new credit.
		Assert.Equal(_balance + UserData.CoinsWonInBonusGame - wonBefore, _player.Balance);
	}

	[Fact]
	public void ChristmasThreeSnowballsAddTheirWinsThenTheStockingsLoad()
	{
		// Slot 6 leads to christmasBonusGame2 below, so it is the christmas slot.
		Start(6, 1, 5);
		Play("tap Boy0", "wait 8", "tap Boy1", "wait 8", "tap Boy4", "wait 8");
		// The three snowball wins are summed in bet units, then scaled by the bet once.
		int won = (Win(0) + Win(1) + Win(2)) * _bet;
		Assert.Contains("[label] Step: 0", Screen);
		Assert.Contains("[label] WinValue: " + won.ToString("N0"), Screen);
		Assert.Equal("christmasBonusGame2", Application.loadedLevelName);
		// The stockings asked for their pick.
		Assert.Equal(4, Replies.Count);
		// The stockings' pick has been asked for, but its reply has not yet changed the total,
		// which still holds only the snowballs.
		Assert.Equal(won, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void ChristmasMissedSnowballEndsTheThrows()
	{
		Start(6, 1, 4);
		Play("tap Boy0", "wait 8", "tap Boy1", "wait 8", "tap Boy2", "wait 8");
		// With this seed the second throw misses: it pays 0, its label reads Collect and the third
		// boy is no longer active, so only the first throw counts.
		Assert.Equal(0, Win(1));
		Assert.Contains("[label] WinLabels[1]: Collect", Screen);
		Assert.Contains("[player] no active object: Boy2", Screen);
		Assert.Equal("christmasBonusGame2", Application.loadedLevelName);
		Assert.Equal(Win(0) * _bet, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void ChristmasStockingAboveTheBetAddsItsWinAndOpensSantasGifts()
	{
		// Starting at stage 2 with 700 already won, the stage must add its own win to that 700.
		Start(6, 2, 2, 700);
		Play("tap Stocking3", "wait 10");
		// A win above 1 in bet units is the case the test name calls above the bet, and that case
		// moves on to stage 3.
		Assert.True(Win(0) > 1);
		Assert.Contains("[label] WinLabels[3]: " + (Win(0) * _bet).ToString("N0"), Screen);
		Assert.Equal("christmasBonusGame3", Application.loadedLevelName);
		Assert.Equal(700 + Win(0) * _bet, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void ChristmasGiftAddsItsWinAndReturnsToTheSlot()
	{
		Start(6, 3, 1, 700);
		Play("tap Gift2", "wait 10");
		Assert.Contains("[label] WinLabel: +" + (Win(0) * _bet).ToString("N0"), Screen);
		Assert.Equal("christmas", Application.loadedLevelName);
		Assert.Equal(700 + Win(0) * _bet, UserData.CoinsWonInBonusGame);
		// The gift ends the bonus, so the server must have credited the gift's win alone on top of
		// the start; the 700 is left out of that comparison.
		AssertServerCredited(700);
	}

	[Fact]
	public void NflCheerleaderChoosesTheMultiplierForThePasses()
	{
		// The cheerleader's reply gives a multiplier, not coins: the bonus total stays 0, and
		// UserData.Multiplier carries the value into stage 2.
		Start(7, 1, 7);
		Play("tap Cheerleader2", "wait 12");
		Assert.Contains("[label] Multipliers[2]: x" + Win(0), Screen);
		Assert.Equal(Win(0), UserData.Multiplier);
		Assert.Equal(0, UserData.CoinsWonInBonusGame);
		Assert.Equal("nflBonusGame2", Application.loadedLevelName);
	}

	[Fact]
	public void NflThreeCaughtPassesPayTheirSumTimesTheMultiplierAndLeadToTheFieldGoal()
	{
		Start(7, 2, 5);
		// Stage 2 is started directly, so the multiplier that stage 1 would have left is set to 3
		// on both the server's bonus and the client.
		_player.Bonus.Multiplier = UserData.Multiplier = 3;
		Play("wait 1", "tap Receiver0", "wait 6", "tap Receiver1", "wait 6", "tap Receiver2", "wait 8");
		// Three catches, then the field goal's own draw.
		Assert.Equal(4, Replies.Count);
		Assert.All(Replies.Take(3), r => Assert.True((int)r["win"] > 0));
		int caught = Replies.Take(3).Sum(r => (int)r["win"]) * _bet;
		Assert.Contains("[label] TotalWinLabel: " + caught.ToString("N0"), Screen);
		Assert.Equal("nflBonusGame3", Application.loadedLevelName);
		// The label shows the unmultiplied sum, while the kept total is that sum times 3; e.g.
		// wins 1, 2 and 2 at a bet of 100 show 500 and keep 1,500.
		Assert.Equal(caught * 3, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void NflMissedPassEndsTheStageWithTheCatchesSoFar()
	{
		Start(7, 2, 2);
		_player.Bonus.Multiplier = UserData.Multiplier = 2;
		Play("wait 1", "tap Receiver0", "wait 6", "tap Receiver1", "wait 6", "tap Receiver2", "wait 8");
		// With this seed the last reply is the miss (win 0), and the stage returns to the slot
		// instead of going to the field goal.
		Assert.Equal(0, Win(Replies.Count - 1));
		Assert.Equal("nfl", Application.loadedLevelName);
		// Summing every reply is correct because the miss adds 0; the multiplier 2 applies to the
		// catches together.
		Assert.Equal(Replies.Sum(r => (int)r["win"]) * _bet * 2, UserData.CoinsWonInBonusGame);
		AssertServerCredited();
	}

	[Fact]
	public void NflFieldGoalAddsItsWinAndReturnsToTheSlot()
	{
		// 2,100 is already won, and the kick's win must add to it.
		Start(7, 3, 1, 2100);
		Play("tap Kick", "wait 8");
		Assert.Contains("[label] Win: " + (Win(0) * _bet).ToString("N0"), Screen);
		Assert.Equal("nfl", Application.loadedLevelName);
		Assert.Equal(2100 + Win(0) * _bet, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void ValentinePicksFillTheLoveMeterAndTheLastPaysTheTotalTimesTheMultiplier()
	{
		Start(8, 1, 2);
		Play("tap Romance1", "wait 4", "tap Romance4", "wait 4");
		// Two picks leave the stage running; this is checked before the third pick, which ends it.
		Assert.Equal(2, Replies.Count);
		Assert.Equal("valentineBonusGame1", Application.loadedLevelName);
		Play("tap Romance6", "wait 12");
		// The coins of the three picks times the bet are what the Multiplier label shows; the
		// multiplier to apply comes from the third reply's user status, which also marks the game
		// unavailable.
		int total = Replies.Sum(r => (int)r["coins"]) * _bet;
		int multiplier = (int)Replies[2]["user_status"]["games"]["valentin"]["multiplier"];
		Assert.False((bool)Replies[2]["user_status"]["games"]["valentin"]["available"]);
		Assert.Contains("[label] Multiplier: " + total.ToString("N0"), Screen);
		Assert.Equal("valentine", Application.loadedLevelName);
		Assert.Equal(total * multiplier, UserData.CoinsWonInBonusGame);
		AssertServerCredited();
	}

	[Fact]
	public void ValentineFullLoveMeterPlaysTheMoonFinale()
	{
		Start(8, 1, 3);
		Play("tap Romance1", "wait 4", "tap Romance2", "wait 4", "tap Romance3", "wait 3");
		// The level_inc values of the three replies reach 5, which fills the meter: the server
		// then reports multiplier 10 and the moon object shows before the return to the slot.
		Assert.Equal(5, Replies.Sum(r => (int)r["level_inc"]));
		Assert.Equal(10, (int)Replies[2]["user_status"]["games"]["valentin"]["multiplier"]);
		Assert.True(GameObject.Find("LoversOnTheMoon").activeSelf);
		Play("wait 6");
		Assert.Equal("valentine", Application.loadedLevelName);
		Assert.Equal(Replies.Sum(r => (int)r["coins"]) * _bet * 10, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void PatrickCloversPayTheServersBalanceWhenThePicksRunOut()
	{
		Start(9, 1, 7);
		// Clovers are tapped until the stage leaves or eight taps have been made; with this seed
		// the picks run out after five.
		for (int i = 0; i < 8 && Application.loadedLevelName == "patrickBonusGame1"; i++)
		{
			Play("tap Clover" + i, "wait 4");
		}
		// Only default shamrocks were drawn, so no golden panel interrupts the picks.
		Assert.All(Replies, r => Assert.Equal("default", (string)r["shamrock_name"]));
		Assert.Equal(5, Replies.Count);
		Assert.Contains("[label] Picks: 0", Screen);
		Assert.Equal("patrick", Application.loadedLevelName);
		// The paid total is the balance the server reports in the fifth reply, not a sum the test
		// works out from the wins.
		int balance = (int)Replies[4]["user_status"]["games"]["patrick"]["balance"];
		Assert.Contains("[label] TotalWin: " + balance.ToString("N0"), Screen);
		Assert.Equal(balance, UserData.CoinsWonInBonusGame);
		AssertServerCredited();
	}

	[Fact]
	public void PatrickGoldenCloverOpensThePanelWhosePickShowsTheGoldenWin()
	{
		Start(9, 1, 53);
		Play("tap Clover0", "wait 4", "tap Clover1", "wait 4", "tap Clover2", "wait 4", "tap Clover3", "wait 4", "tap Clover4", "wait 2");
		// With this seed the fifth pick is golden, and it opens a panel whose pick GoldClover32 is
		// then tapped.
		Assert.Equal("golden", (string)Replies[4]["shamrock_name"]);
		Assert.NotNull(GameObject.Find("GoldClover32"));
		Play("tap GoldClover32", "wait 6");
		// The golden win is the fifth reply's win, shown both on the panel and on the fifth
		// clover's label, and the panel's clover is removed after the tap.
		int golden = Win(4);
		Assert.Contains("[label] GoldPanelLabels[2]: " + golden.ToString("N0"), Screen);
		Assert.Contains("[label] CloverLabels[4]: " + golden.ToString("N0"), Screen);
		Assert.Null(GameObject.Find("GoldClover32"));
		// That was the last pick: the stage ends with the server's balance.
		Play("wait 3");
		Assert.Equal("patrick", Application.loadedLevelName);
		Assert.Equal((int)Replies[4]["user_status"]["games"]["patrick"]["balance"], UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void PiratesMapSetsTheBonusWinAndLoadsTheCannons()
	{
		// 999 is put into the bonus total first, but the assertion below expects only the map and
		// cannon wins, so the map replaces it.
		Start(10, 1, 1, 999);
		Play("tap Map0", "wait 10");
		Assert.Contains("[label] WinLabels[0]: " + (Win(0) * _bet).ToString("N0"), Screen);
		Assert.Equal("piratesBonusGame2", Application.loadedLevelName);
		// The map's win replaced what was there; the cannons add their draw as it arrives.
		Assert.Equal((Win(0) + Win(1)) * _bet, UserData.CoinsWonInBonusGame);
		// No wonBefore is passed: the 999 is no longer part of the client's total, so the whole
		// new total must match the server's credit.
		AssertServerCredited();
	}

	[Fact]
	public void PiratesCannonHitAddsItsWinAndLoadsTheCaves()
	{
		// 1,300 is already won; the hit adds its own win and, once the caves load, their first
		// draw Win(1).
		Start(10, 2, 2, 1300);
		Play("tap Cannon1", "wait 10");
		Assert.True(Win(0) > 0);
		Assert.Equal("piratesBonusGame3", Application.loadedLevelName);
		Assert.Equal(1300 + (Win(0) + Win(1)) * _bet, UserData.CoinsWonInBonusGame);
		// Passing 1,300 keeps it out of this test's credit, since the server was not asked to pay
		// it here.
		AssertServerCredited(1300);
	}

	[Fact]
	public void PiratesCannonMissReturnsToTheSlot()
	{
		Start(10, 2, 1, 1300);
		Play("tap Cannon1", "wait 10");
		// With this seed the cannon misses: it pays 0 and sends the game back to the slot, leaving
		// the total at 1,300.
		Assert.Equal(0, Win(0));
		Assert.Equal("pirates", Application.loadedLevelName);
		Assert.Equal(1300, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void PiratesCaveAddsItsWinAndReturnsToTheSlot()
	{
		Start(10, 3, 2, 3200);
		Play("tap Cave2", "wait 10");
		Assert.Contains("[label] CurrentWin: " + (Win(0) * _bet).ToString("N0"), Screen);
		Assert.Equal("pirates", Application.loadedLevelName);
		Assert.Equal(3200 + Win(0) * _bet, UserData.CoinsWonInBonusGame);
	}

	[Fact]
	public void CamelotArchersKillTappedWarriorsWhoStepOnUntilOneReachesTheWall()
	{
		Start(11, 1, 11);
		// The bonus/index request sent while the stage loads is reply 0, and its new field counts
		// the warriors that entered.
		Assert.Equal(3, Win(0, "new"));
		// Three warriors entered the right column; one is shot, the others step one cell on.
		Assert.Equal(2, GameObject.Find("Cell3-0").transform.childCount);
		Play("tap Cell3-0", "wait 3");
		// Each tapped cell sends one more bonus/index, so there are two replies; the second one's
		// win shows in winTxt as coins.
		Assert.Equal(2, Replies.Count);
		Assert.Contains("[label] winTxt: " + (Win(1) * _bet).ToString("N0"), Screen);
		Assert.Equal(2, GameObject.Find("Cell2-1").transform.childCount);
		// The final extra wait of 5 lets the stage end after a warrior reaches the wall and return
		// to the slot.
		Play("tap Cell2-1", "wait 3", "tap Cell1-2", "wait 3", "tap Cell2-0", "wait 3", "wait 5");
		Assert.Equal("camelot", Application.loadedLevelName);
		// The bonus total is the sum of every reply's win, times the bet.
		Assert.Equal(Replies.Sum(r => (int)r["win"]) * _bet, UserData.CoinsWonInBonusGame);
		AssertServerCredited();
	}

	[Fact]
	public void BeerfestThreeRoundsPayTheTotalTimesTheSaturationFactor()
	{
		Start(12, 1, 6);
		// Each round is a single pick followed by 12 to 14 seconds for its animation and reply.
		Play("wait 1", "tap Beer0", "wait 12", "tap Beer1", "wait 12", "tap Beer2", "wait 14");
		Assert.Equal(3, Replies.Count);
		int total = Replies.Sum(r => (int)r["win"]) * _bet;
		// A saturation sum of 3 gives factor 2, which the label appends after x.
		Assert.Equal(3, Replies.Sum(r => (int)r["saturation"]));
		Assert.Contains("[label] TotalWinWithMultiplier: " + total.ToString("N0") + "x2", Screen);
		Assert.Equal("beerfest", Application.loadedLevelName);
		Assert.Equal(total * 2, UserData.CoinsWonInBonusGame);
		AssertServerCredited();
	}

	/// <summary>
	/// Each seed gives a saturation sum and the factor it must raise the total by: 5 gives 3, 7
	/// gives 4 and 8 gives 5, against 3 giving 2 in the test above.
	/// </summary>
	[Theory]
	[InlineData(8, 5, 3)]
	[InlineData(3, 7, 4)]
	[InlineData(4, 8, 5)]
	public void BeerfestSaturationRaisesTheFactor(int seed, int saturation, int factor)
	{
		Start(12, 1, seed);
		Play("wait 1", "tap Beer4", "wait 12", "tap Beer3", "wait 12", "tap Beer2", "wait 14");
		Assert.Equal(saturation, Replies.Sum(r => (int)r["saturation"]));
		Assert.Equal(Replies.Sum(r => (int)r["win"]) * _bet * factor, UserData.CoinsWonInBonusGame);
		AssertServerCredited();
	}

	[Fact]
	public void ZombieShotsKillTheWeaponsPowerAndTheLastShotEndsTheGame()
	{
		Start(13, 1, 13);
		// With this seed the first battlefield row starts with six zombies as children.
		Assert.Equal(6, UnityEngine.Object.FindObjectOfType<ZombieStage1>().ZombieBattlefield[0].transform.childCount);
		Play("tap ChooseWeaponButton", "wait 5", "tap Target0", "wait 1");
		// The first reply's weapon_power is in bet units; the Moneysum label shows it times the
		// bet.
		int power = Win(0, "weapon_power");
		Assert.Contains("[label] Moneysum: " + (power * _bet).ToString("N0"), Screen);
		Assert.Equal(2, Replies.Count);
		// Shots repeat while the stage is still loaded, and the cap of eight ends the loop even if
		// the stage never leaves.
		for (int shot = 0; shot < 8 && Application.loadedLevelName == "zombieBonusGame1"; shot++)
		{
			Play("wait 4", "tap ChooseWeaponButton", "wait 5", "tap Target1", "wait 1");
		}
		// The reply that said the game is over armed one more shot, and that shot asked for no other.
		Assert.False((bool)Replies.Last()["user_status"]["games"]["zombie"]["available"]);
		// The number of clickZombieBonus lines on screen must equal the number of replies, one for
		// one.
		Assert.Equal(Replies.Count, Regex.Matches(Screen, "clickZombieBonus").Count);
		int units = (int)Replies.Last()["user_status"]["games"]["zombie"]["balance"];
		// The server's balance in the last reply must equal the sum of all weapon_power values,
		// and the coins paid are that balance times the bet.
		Assert.Equal(Replies.Sum(r => (int)r["weapon_power"]), units);
		Assert.Contains("[label] TotalWin: " + (units * _bet).ToString("N0"), Screen);
		Assert.Equal("zombie", Application.loadedLevelName);
		Assert.Equal(units * _bet, UserData.CoinsWonInBonusGame);
		AssertServerCredited();
	}
}
