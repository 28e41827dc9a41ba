// The 13 slot machines and their special reel features: each slot's parser on made-up replies, and each feature played in its slot.
using System;
using System.Linq;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class SlotMachineTests : GameTest
{
	/// <summary>
	/// The same five reels of three rows as Plain(), written as JSON text, so every Reply carries
	/// it as data.rails and the parser tests can reuse it as a respin grid.
	/// </summary>
	private const string Board = "[[1,2,3],[4,5,6],[7,8,9],[1,2,3],[4,5,6]]";

	/// <summary>A made-up spin reply of slot id <paramref name="slot"/> (5 lines played) with this result object and these extra data keys.</summary>
	private static JSONNode Reply(int slot, string result, string extra = "", int freeSpins = 0)
	{
		// Built by concatenation, so result must already be a JSON object and extra must start
		// with a comma, since it is spliced into bonuses right after free_spins. The slot id is
		// written both as user_status.slot and as the only key of free_spins, so freeSpins counts
		// for that slot: Reply(11, grid, freeSpins: 3) yields "free_spins":{"11":3}.
		return JSON.Parse("{\"success\":true,\"data\":{\"rails\":" + Board + ",\"result\":" + result + ",\"coins\":60,\"points\":5,\"level\":3,"
			+ "\"next_level\":{\"points\":900},\"bonuses\":{\"scatter\":false,\"free_spins\":0" + extra + "},"
			+ "\"user_status\":{\"balance\":1000,\"points\":50,\"level\":3,\"slot\":" + slot + ",\"slots\":[1,2],\"last_win\":60,"
			+ "\"free_spins\":{\"" + slot + "\":" + freeSpins + "},\"games\":{\"risk\":{\"available\":true}},\"bet\":{\"last\":10,\"max\":100},"
			+ "\"lines\":{\"last\":5,\"max\":25},\"next_level\":{\"points\":900},\"booster\":{\"available\":{\"x2\":1}},\"achievements\":[]}}}");
	}

	private static string Line(int count, int coins, string more = "")
	{
		// One win-line entry with fixed positions and list; more goes in just before the closing
		// brace and must start with a comma, e.g. Line(3, 40, ",\"wild\":{\"coins\":120}") adds a
		// wild object beside coins 40.
		return "{\"count\":" + count + ",\"positions\":[2,2,2,2,2],\"list\":[4,4,4],\"coins\":" + coins + more + "}";
	}

	/// <summary>Logs in as a guest of level 30 with every achievement earned, and opens the slot from its lobby tile (already downloaded).</summary>
	private void Open(string name)
	{
		// Fixed random reels: a feature spin does not also bring free spins or a bonus game by chance.
		Server.Random = new System.Random(7);
		// Level and achievements are set on the server's player before Launch starts the game.
		GameServer.Player player = LogInAsGuest();
		player.Level = 30;
		// Ids 1 to 27 are the whole range that SlotTests reads as nine achievement types of three
		// levels each, so every one of them is already done.
		for (int id = 1; id <= 27; id++)
		{
			player.AchievementsDone.Add(id);
		}
		Launch();
		Do("wait 8");
		// Marking the slot loaded before the tap lets the lobby tile open the scene itself; the
		// scene name must then equal the slot name.
		UserData.LoadedSlots.Add(SlotManager.GetSlotIdByName(name));
		Do("tap " + name);
		Do("wait 6");
		Assert.Equal(name, Application.loadedLevelName);
	}

	/// <summary>Spins with the game's special-mechanic cheat (the next spin carries the slot's feature) on this board.</summary>
	private void SpecialSpin(int[][] board)
	{
		// The board is queued before the cheat click, so the spin that the click starts is dealt
		// this board.
		Server.NextReels.Enqueue(board);
		Do("click SlotGui.CheatSpecialMechanic");
	}

	/// <summary>Lets time pass until the condition holds; false after 40 s of game time.</summary>
	private bool Until(Func<bool> condition)
	{
		// 160 waits of 0.25 s make the 40 s of game time; the condition is tested before each
		// wait, so one that already holds returns at once.
		for (int i = 0; i < 160; i++)
		{
			if (condition())
			{
				return true;
			}
			Do("wait 0.25");
			// Some of the game's events count in real time.
			Thread.Sleep(20);
		}
		return false;
	}

	private bool SpinOver()
	{
		// The flag alone may already be set before anything was sent; requiring a recorded spin
		// request as well makes the wait pass only after a spin has reached the server.
		return Until(() => UserData.SpinOverFlag && Server.Requests.Named("spin").Count > 0);
	}

	/// <summary>Whether the shown board is this [reel][row] grid.</summary>
	private static bool Shows(JSONNode grid)
	{
		// Cells 0 to 14 walk the 5 x 3 board: cell / 3 is the reel and cell % 3 the row, so cell 7
		// checks reel 2, row 1.
		return Enumerable.Range(0, 15).All(cell => Shown(cell / 3, cell % 3) == grid[cell / 3][cell % 3].AsInt);
	}

	private static int[][] Plain()
	{
		// A new array on each call, so a test may edit cells (West and Miami place icons) without
		// touching any other; the values are those of Board.
		return new[] { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 }, new[] { 1, 2, 3 }, new[] { 4, 5, 6 } };
	}

	private JSONNode LastSpin()
	{
		// Parses the reply text the test server recorded for its latest spin request, so
		// assertions compare the screen with what the server actually sent.
		return JSON.Parse(Server.Requests.Last("spin").Reply);
	}

	[Fact]
	public void FarraohGhostIconsShowAndTurnIntoTheirIcons()
	{
		Open("farraoh");
		SpecialSpin(Plain());
		Assert.True(SpinOver());
		// ghost_icons maps a reel number, as a string key, to the row that reel's ghost stands in.
		JSONNode ghosts = LastSpin()["data"]["bonuses"]["ghost_icons"];
		Assert.True(ghosts.Count > 0);
		// The JSONClass cast exposes the keys; each named reel and row must show icon 0 once the
		// spin is over.
		foreach (string reel in ((JSONClass)ghosts).Keys)
		{
			Assert.Equal(0, Shown(int.Parse(reel), ghosts[reel].AsInt));
		}
		// Apart from the ghosts, every cell must match the reply's rails.
		Assert.True(Shows(LastSpin()["data"]["rails"]));
	}

	[Fact]
	public void OdisseyRespinsLockTheWildsOnStillReelsThenClearThem()
	{
		Open("odissey");
		OdisseyGraphicsDrawer drawer = (OdisseyGraphicsDrawer)GraphicsDrawerBase.Instance;
		// Locked means some still reel has an active icon drawer holding icon 0; it is evaluated
		// afresh on each call, so it can be polled both during and after the spin.
		Func<bool> locked = () => drawer.StaticReels.Any(reel => reel.IconDrawers.Any(icon => icon.gameObject.activeSelf && icon.IconId == 0));
		SpecialSpin(Plain());
		// The lock must be seen while the spin is still running, before SpinOver.
		Assert.True(Until(locked));
		Assert.True(SpinOver());
		// The reply's result carries at least one respin grid under spins; once the spin is over
		// the locks are gone and the board is the reply's rails.
		Assert.True(LastSpin()["data"]["result"]["spins"].Count > 0);
		Assert.False(locked());
		Assert.True(Shows(LastSpin()["data"]["rails"]));
	}

	[Fact]
	public void DinnerStopsOnTheIceCreamReelsAndShowsTheIceCreams()
	{
		Open("dinner");
		int[] middle = { 3, 4, 5 };
		// Reels 1 to 3 get the same middle reel {3, 4, 5}, while reels 0 and 4 differ.
		SpecialSpin(new[] { new[] { 1, 4, 2 }, middle, middle, middle, new[] { 6, 7, 8 } });
		// Waits for an icon 8, on any reel, whose first child object is active.
		Assert.True(Until(() => GraphicsDrawerBase.Instance.ReelDrawers.Any(reel => reel.IconDrawers.Any(icon => icon.IconId == 8 && icon.transform.GetChild(0).gameObject.activeSelf))));
		Assert.True(SpinOver());
		// The final board is compared with result.ice_creams, not with rails.
		Assert.True(Shows(LastSpin()["data"]["result"]["ice_creams"]));
	}

	[Fact]
	public void WestRespinsLockTheWildIconsUntilTheSpinIsOver()
	{
		Open("west");
		WestGraphicsDrawer drawer = (WestGraphicsDrawer)GraphicsDrawerBase.Instance;
		Func<bool> locked = () => drawer.FixedReels.Any(reel => reel.Any(cut => cut.IsActive));
		int[][] board = Plain();
		// Icon 0 at reel 1, row 1; the fixed cut at that same reel and row must be one of those
		// lit.
		board[1][1] = 0;
		SpecialSpin(board);
		Assert.True(Until(locked));
		Assert.True(drawer.FixedReels[1][1].IsActive);
		Assert.True(SpinOver());
		// Once the spin is over no fixed cut stays active.
		Assert.False(locked());
	}

	[Fact]
	public void MiamiLocksTheCopGirlAndTheGangsterDuringRespins()
	{
		Open("miami");
		MiamiReelDrawer[] reels = GraphicsDrawerBase.Instance.ReelDrawers.Cast<MiamiReelDrawer>().ToArray();
		int[][] board = Plain();
		// Icon 0 at reel 0 and icon 13 at reel 2: the two reels whose lock objects and locked
		// state are then awaited.
		board[0][0] = 0;
		board[2][1] = 13;
		SpecialSpin(board);
		Assert.True(Until(() => reels[0].WildLock.gameObject.activeSelf && reels[2].GungsterLock.gameObject.activeSelf));
		// The lock objects show first; the reels themselves must then be locked in the same spin.
		Assert.True(Until(() => reels[0].IsReelLocked && reels[2].IsReelLocked));
		Assert.True(SpinOver());
	}

	[Fact]
	public void ChristmasThreeDoorsAskForThePrizesAndATappedDoorAddsItsWin()
	{
		Open("christmas");
		ChristmasGraphicsDrawer drawer = (ChristmasGraphicsDrawer)GraphicsDrawerBase.Instance;
		SpecialSpin(Plain());
		// Three doors, all selectable, before anything is tapped.
		Assert.True(Until(() => drawer.Doors.Count == 3 && drawer.Doors.All(door => door.CanSelect)));
		// The bonus/special reply gives win for the tapped door and other for the rest; each is
		// multiplied by the total bet when shown and paid.
		JSONNode prize = JSON.Parse(Server.Requests.Last("bonus/special").Reply)["data"];
		// Win is read before the tap so the rise the tap causes can be checked exactly.
		int win = UserData.Win;
		ChristmasIconDrawer tapped = drawer.Doors[1];
		Do("tap " + tapped.name);
		Assert.True(SpinOver());
		// The label is named after the door plus "Win"; a prize win of 3 at a total bet of 100
		// would read 300.
		Assert.Contains("[label] " + tapped.name + "Win: " + UserData.TotalBet * prize["win"].AsInt, Screen);
		Assert.Equal(win + UserData.TotalBet * prize["win"].AsInt, UserData.Win);
		// Door 1 was tapped, so door 0 is the first untapped one and shows other[0].
		Assert.Contains("[label] " + drawer.Doors[0].name + "Win: " + UserData.TotalBet * prize["other"][0].AsInt, Screen);
		// After the pick no door can be chosen again.
		Assert.False(drawer.Doors.Any(door => door.CanSelect));
	}

	[Fact]
	public void ChristmasWinningSpinLightsItsLineAndWithThreeBonusIconsOpensTheBonus()
	{
		Open("christmas");
		// Row 1 of reels 0 to 2 holds icon 4, a line-1 win, and icon 12 appears once on each of
		// reels 0, 1 and 2.
		Server.NextReels.Enqueue(new[] { new[] { 12, 4, 1 }, new[] { 2, 4, 12 }, new[] { 12, 4, 3 }, new[] { 5, 6, 7 }, new[] { 8, 9, 1 } });
		Do("tap GUI_Spin");
		// The spin ends by loading the scene christmasBonusGame1.
		Assert.True(Until(() => Application.loadedLevelName == "christmasBonusGame1"));
		// The line's label was shown before that, with the coins of result key 1, and no exception
		// may appear in the log.
		Assert.Contains("[label] WinLabelCurrentLine: " + LastSpin()["data"]["result"]["1"]["coins"].AsInt, Screen);
		Assert.DoesNotContain("Exception", Screen);
	}

	[Fact]
	public void NflPaysARunFromTheRightOnItsReversedLine()
	{
		Open("nfl");
		SpecialSpin(Plain());
		Assert.True(SpinOver());
		// The cheat's reply holds a three-icon line under key 9001.
		JSONNode line = LastSpin()["data"]["result"]["9001"];
		Assert.Equal(3, line["count"].AsInt);
		Assert.Equal(new[] { 9000 }, GameManager.CurrentSpinResult.winlineList);
		Assert.Equal(new[] { true }, GameManager.CurrentSpinResult.invertStatus);
		Assert.Contains("[label] WinLabelCurrentLine: " + line["coins"].AsInt, Screen);
	}

	[Fact]
	public void ValentineShowsTheWildLineWinMultiplied()
	{
		Open("valentine");
		SpecialSpin(Plain());
		Assert.True(SpinOver());
		JSONNode line = LastSpin()["data"]["result"]["1"];
		Assert.True(line["wild"]["coins"].AsInt > line["coins"].AsInt);
		Assert.Contains("[label] WinLabelCurrentLine: " + line["wild"]["coins"].AsInt, Screen);
	}

	[Fact]
	public void PiratesWildShootsAnIconThenTheWinsFallWithTheirMultipliers()
	{
		Open("pirates");
		PiratesSlot slot = (PiratesSlot)SlotBase.Instance;
		SpecialSpin(Plain());
		// Reel 2 must show an icon 0 playing its wild animation, and then the first multiplier
		// object must appear.
		Assert.True(Until(() => GraphicsDrawerBase.Instance.ReelDrawers[2].IconDrawers.Cast<PiratesIconDrawer>().Any(icon => icon.CurrentWildAnimation != null && icon.IconId == 0)));
		Assert.True(Until(() => slot.Multipliers[0].activeSelf));
		Assert.True(SpinOver());
		JSONNode fallings = LastSpin()["data"]["result"]["fallings"];
		// The first falling step names rail 2 as the replaced wild's, the reel watched above; the
		// parsed count of fallings must match the reply's list.
		Assert.Equal(2, fallings[0]["wild_replaced"]["rail"].AsInt);
		Assert.Equal(fallings.Count, GameManager.CurrentSpinResult.PiratesFallings);
		Assert.True(Shows(LastSpin()["data"]["rails"]));
	}

	[Fact]
	public void CamelotExcaliburDropsItsSwordAndRespins()
	{
		Open("camelot");
		// Each reel holds a child named sword; reel 2's is the one that shows.
		GameObject[] swords = GraphicsDrawerBase.Instance.ReelDrawers.Select(reel => reel.transform.Find("sword").gameObject).ToArray();
		SpecialSpin(Plain());
		Assert.True(Until(() => swords[2].activeSelf));
		Assert.True(SpinOver());
		// The spin is marked as a respin.
		Assert.True(GameManager.CurrentSpinResult.Respin);
		// The sword stands over its reel, whose icons are cleared; the others show the respin.
		Assert.True(swords[2].transform.parent.GetComponent<IconDrawerBase>() != null);
		// -1 marks the cleared cells of reel 2, while reel 4 shows the rails of the last reply.
		Assert.Equal(-1, Shown(2, 1));
		Assert.Equal(LastSpin()["data"]["rails"][4][1].AsInt, Shown(4, 1));
	}

	[Fact]
	public void CamelotShieldsTurnIntoWildsDuringFreeSpins()
	{
		Open("camelot");
		int[][] board = Plain();
		// Icon 14 at reel 0, rows 0 and 2, and at reel 3, row 1.
		board[0] = new[] { 14, 2, 14 };
		board[3][1] = 14;
		Server.NextReels.Enqueue(board);
		// The slot's own SpecialMechanic click is used here instead of the SlotGui cheat.
		Do("click CamelotSlot.SpecialMechanic");
		// The shields on the stopped reels turn into the reply's wilds before the next free spin.
		// Two shields on one reel each turn.
		Assert.True(Until(() => Server.Requests.Named("spin").Count == 1 && GameManager.CurrentSpinResult.CamelotShields && !GraphicsDrawerBase.Instance.IsReelsRotating() && Shown(3, 1) == 0 && Shown(0, 0) == 0 && Shown(0, 2) == 0));
		JSONNode spin = LastSpin()["data"]["result"]["spins"];
		// The reply still holds icon 14 where the screen shows 0, so the turn into wilds happens
		// on the client.
		Assert.Equal(14, spin[3][1].AsInt);
		// Two of reel 0's three rows hold 14, the two shown as 0 above.
		Assert.Equal(2, Enumerable.Range(0, 3).Count(row => spin[0][row].AsInt == 14));
	}

	[Fact]
	public void BeerfestThreeBarrelsAskForThePrizesAndATappedBarrelAddsItsWin()
	{
		Open("beerfest");
		BeerfestGraphicsDrawer drawer = (BeerfestGraphicsDrawer)GraphicsDrawerBase.Instance;
		SpecialSpin(Plain());
		// Unlike the doors, each barrel must also show its TapMe object.
		Assert.True(Until(() => drawer.Barrels.Count == 3 && drawer.Barrels.All(barrel => barrel.CanSelect && barrel.TapMe.activeSelf)));
		JSONNode prize = JSON.Parse(Server.Requests.Last("bonus/special").Reply)["data"];
		int win = UserData.Win;
		// Barrel 0 is tapped; its label must show win times the total bet, and Win must rise by
		// the same amount.
		Do("tap " + drawer.Barrels[0].name);
		Assert.True(SpinOver());
		Assert.Contains("[label] " + drawer.Barrels[0].name + "Win: " + UserData.TotalBet * prize["win"].AsInt, Screen);
		Assert.Equal(win + UserData.TotalBet * prize["win"].AsInt, UserData.Win);
	}

	/// <summary>Plays feature spins in a row, tapping the first pick each time: the picks are used again, and each round adds its own win once.</summary>
	private void EachRoundAddsItsWinOnce(Func<IconDrawerBase[]> picks)
	{
		// Four rounds in one scene, each with a fresh board, prize and pick.
		for (int round = 0; round < 4; round++)
		{
			SpecialSpin(Plain());
			// picks is called anew each time, so it sees the pick objects as they stand in this
			// round.
			Assert.True(Until(() => picks().Length == 3));
			JSONNode prize = JSON.Parse(Server.Requests.Last("bonus/special").Reply)["data"];
			// The win before the tap is the base; a prize counted twice, or one left over from an
			// earlier round, would break the equality below.
			int win = UserData.Win;
			Do("tap " + picks()[0].name);
			Assert.True(SpinOver());
			Assert.Equal(win + UserData.TotalBet * prize["win"].AsInt, UserData.Win);
		}
	}

	[Fact]
	public void BeerfestBarrelsAddTheirWinOnceInEveryLaterRound()
	{
		Open("beerfest");
		BeerfestGraphicsDrawer drawer = (BeerfestGraphicsDrawer)GraphicsDrawerBase.Instance;
		// Barrels that can be selected and show TapMe are the picks.
		EachRoundAddsItsWinOnce(() => drawer.Barrels.Where(barrel => barrel.CanSelect && barrel.TapMe.activeSelf).ToArray());
	}

	[Fact]
	public void ChristmasDoorsAddTheirWinOnceInEveryLaterRound()
	{
		Open("christmas");
		ChristmasGraphicsDrawer drawer = (ChristmasGraphicsDrawer)GraphicsDrawerBase.Instance;
		// Doors that can be selected are the picks.
		EachRoundAddsItsWinOnce(() => drawer.Doors.Where(door => door.CanSelect).ToArray());
	}

	/// <summary>Taps the first of the picks the feature spin shows, then waits until the spin's balance is shown: the server's.</summary>
	private void PickAndSeeTheServersBalance(Func<IconDrawerBase[]> picks)
	{
		SpecialSpin(Plain());
		Assert.True(Until(() => picks().Length == 3));
		Do("tap " + picks()[0].name);
		// Read just after the tap: the single player's balance on the server, which the client
		// must then reach and show.
		long balance = Server.Players.All.Single().Balance;
		Assert.True(Until(() => UserData.Balance == balance));
		// N0 adds thousands separators, so 50100 would show as 50,100.
		Assert.Contains("[label] GUI_BalanceLabel: " + balance.ToString("N0"), Screen);
	}

	[Fact]
	public void ChristmasDoorAndBeerfestBarrelPrizesComeWithTheSpinIntoTheBalance()
	{
		Open("christmas");
		ChristmasGraphicsDrawer christmas = (ChristmasGraphicsDrawer)GraphicsDrawerBase.Instance;
		PickAndSeeTheServersBalance(() => christmas.Doors.Where(door => door.CanSelect).ToArray());
		// Back to the lobby, beerfest is marked loaded and opened; the drawer is fetched again
		// because the scene changed.
		Do("tap GUI_Lobby");
		Do("wait 5");
		UserData.LoadedSlots.Add(SlotManager.GetSlotIdByName("beerfest"));
		Do("tap beerfest");
		Do("wait 6");
		BeerfestGraphicsDrawer beerfest = (BeerfestGraphicsDrawer)GraphicsDrawerBase.Instance;
		PickAndSeeTheServersBalance(() => beerfest.Barrels.Where(barrel => barrel.CanSelect && barrel.TapMe.activeSelf).ToArray());
	}

	[Fact]
	public void ZombieVirusMutatesTheBoardAndLightsTheLineMultiplier()
	{
		Open("zombie");
		SpecialSpin(Plain());
		// Any line multiplier sign lighting up shows the virus ran during the spin.
		Assert.True(Until(() => GraphicsDrawerBase.Instance.LineMultiplier.Any(sign => sign.activeSelf)));
		Assert.True(SpinOver());
		JSONNode reply = LastSpin()["data"];
		// The sign lit is the one at multiplier - 1: a multiplier of 2 lights sign 1.
		Assert.True(GraphicsDrawerBase.Instance.LineMultiplier[reply["result"]["1"]["virus"]["multiplier"].AsInt - 1].activeSelf);
		Assert.True(Shows(reply["rails"]));
		// The line label shows the virus coins rather than the plain ones.
		Assert.Contains("[label] WinLabelCurrentLine: " + reply["result"]["1"]["virus"]["coins"].AsInt, Screen);
	}

	[Fact]
	public void FarraohGhostIconsAreReadFromAnObjectOnly()
	{
		SpinResult spin = new SpinResult();
		// Ghosts as an object: reel 0 row 1 and reel 3 row 2; reels without a key read -1.
		spin.Parse(Reply(1, "{}", ",\"ghost_icons\":{\"0\":1,\"3\":2}"));
		Assert.Equal(new[] { 1, -1, -1, 2, -1 }, Enumerable.Range(0, 5).Select(reel => spin.specialPositions[reel, 0]));
		// The same ghosts given as an array leave every reel at -1.
		spin.Parse(Reply(1, "{}", ",\"ghost_icons\":[1,2]"));
		Assert.Equal(new[] { -1, -1, -1, -1, -1 }, Enumerable.Range(0, 5).Select(reel => spin.specialPositions[reel, 0]));
	}

	[Fact]
	public void RespinGridsAreNotCountedAsLinesAndAnEmptyListIsNoRespin()
	{
		SpinResult spin = new SpinResult();
		// A line under key 2 beside spins holding two grids.
		spin.Parse(Reply(2, "{\"2\":" + Line(3, 40) + ",\"spins\":[" + Board + ",[[0,0,0],[1,1,1],[2,2,2],[3,3,3],[4,4,4]]]}"));
		Assert.True(spin.Respin);
		Assert.Equal(2, spin.Spins.Length);
		// Grids are read [reel, row]: the second grid's reel 3 is [3,3,3].
		Assert.Equal(3, spin.Spins[1][3, 0]);
		Assert.Equal(1, spin.totalWinlines);
		Assert.Equal(1, spin.winlineList[0]);
		Assert.Equal(40, spin.eachLineCoinsWon[0]);
		// An empty spins list gives no respin and no grids.
		spin.Parse(Reply(4, "{\"spins\":[]}"));
		Assert.False(spin.Respin);
		Assert.Empty(spin.Spins);
	}

	[Fact]
	public void NflReadsLinesInBothDirections()
	{
		SpinResult spin = new SpinResult();
		// Key 2 is a plain line and 9004 a reversed one; each is stored one less, as 1 and 9003.
		spin.ParseNFL(Reply(7, "{\"2\":" + Line(3, 40) + ",\"9004\":" + Line(4, 90) + "}"));
		Assert.Equal(new[] { 1, 9003 }, spin.winlineList);
		Assert.Equal(new[] { false, true }, spin.invertStatus);
		Assert.Equal(new[] { 40, 90 }, spin.eachLineCoinsWon);
	}

	[Fact]
	public void WildMultipliersCountOnlyInValentineAndPatrick()
	{
		SpinResult spin = new SpinResult();
		JSONNode reply = Reply(8, "{\"3\":" + Line(3, 40, ",\"wild\":{\"coins\":120}") + "}");
		// The same reply is parsed under two level names; under valentine the wild line fills the
		// multiplier and the line coins of 120.
		UserData.LevelName = "valentine";
		spin.Parse(reply);
		Assert.Equal(3, spin.valentineMultipliers[0]);
		Assert.Equal(120, spin.valentineEachLineCoinsWon[0]);
		UserData.LevelName = "farraoh";
		spin.Parse(reply);
		// Under farraoh the multiplier stays 0.
		Assert.Equal(0, spin.valentineMultipliers[0]);
	}

	[Fact]
	public void CamelotGridSetsRespinForExcaliburAndShieldsOnlyDuringFreeSpins()
	{
		// CurrentSlot is set before parsing, while the replies carry slot 11.
		SlotManager.CurrentSlot = 10;
		SpinResult spin = new SpinResult();
		// The grid has icon 13 at reel 0 row 0 and icon 14 at reel 1 row 0.
		string grid = "{\"spins\":[[13,1,2],[14,1,2],[3,4,5],[6,7,8],[9,1,2]]}";
		spin.Parse(Reply(11, grid));
		Assert.True(spin.Respin);
		// Without free spins the 14 raises no shields.
		Assert.False(spin.CamelotShields);
		Assert.Equal(14, spin.Spins[0][1, 0]);
		// With three free spins on slot 11 the same grid sets CamelotShields.
		spin.Parse(Reply(11, grid, freeSpins: 3));
		Assert.True(spin.CamelotShields);
		// Only the 13 differs from grid; without it there is no respin, while the 14 still sets
		// shields during free spins.
		spin.Parse(Reply(11, "{\"spins\":[[1,1,2],[14,1,2],[3,4,5],[6,7,8],[9,1,2]]}", freeSpins: 3));
		Assert.False(spin.Respin);
		Assert.True(spin.CamelotShields);
	}

	[Fact]
	public void PiratesFallingsGiveStepsWithLinesAndTheReplacedWild()
	{
		SpinResult spin = new SpinResult();
		spin.ParsePirates(Reply(10, "{\"fallings\":[{\"rails\":" + Board + ",\"lines\":{\"1\":" + Line(3, 40) + "}},"
			+ "{\"rails\":[[0,2,3],[4,5,6],[7,8,9],[1,2,3],[4,5,6]],\"lines\":{\"2\":" + Line(3, 80) + ",\"4\":" + Line(3, 80) + "},\"wild_replaced\":{\"icon\":5,\"line\":2,\"rail\":1}}]}"));
		Assert.Equal(2, spin.PiratesFallings);
		// Line counts per step, and the second step's lines stored one less, as 1 and 3.
		Assert.Equal(new[] { 1, 2 }, spin.PiratesTotalWinLines);
		Assert.Equal(new[] { 1, 3 }, spin.PiratesWinLinesList[1]);
		// The first step replaced no wild.
		Assert.Null(spin.WildReplacedList[0]);
		// The second step's grid has 6 at reel 1 row 2; after parsing that cell holds the replaced
		// icon 5.
		Assert.Equal(5, spin.PiratesRails[1][1, 2]);
		// The replaced wild's rail and line come out as 0 and 0.
		Assert.Equal(0, spin.WildReplacedList[1].WildRail);
		Assert.Equal(0, spin.WildReplacedList[1].WildLine);
		// A single step with neither lines nor a replaced wild is a plain spin.
		spin.ParsePirates(Reply(10, "{\"fallings\":[{\"rails\":" + Board + "}]}"));
		Assert.Equal(0, spin.PiratesFallings);
	}

	[Fact]
	public void ZombieVirusStopsOnTheOriginalBoardAndTheLineTakesTheVirusWin()
	{
		SpinResult spin = new SpinResult();
		spin.ParseZombie(Reply(13, "{\"4\":" + Line(4, 80, ",\"virus\":{\"multiplier\":2,\"coins\":160}") + ",\"spins\":[[9,9,9],[1,1,1],[2,2,2],[3,3,3],[4,4,4]]}"));
		Assert.True(spin.IsZombieVirus);
		// rails takes the spins grid (9 at reel 0 row 0), ChangedRails the reply's rails (Board's
		// 1).
		Assert.Equal(9, spin.rails[0, 0]);
		Assert.Equal(1, spin.ChangedRails[0, 0]);
		Assert.Equal(1, spin.totalWinlines);
		Assert.Equal(2, spin.LineMultiplierValue[0]);
		// The line keeps the virus coins, 160, in place of its plain 80.
		Assert.Equal(160, spin.eachLineCoinsWon[0]);
		// Without spins there is no virus, and rails comes from the reply's rails.
		spin.ParseZombie(Reply(13, "{}"));
		Assert.False(spin.IsZombieVirus);
		Assert.Equal(1, spin.rails[0, 0]);
		// The bonus game is offered on the spin that brings it.
		JSONNode bonus = Reply(13, "{}");
		// Assigning a new key on a JSONNode adds it, so the reply gains games.zombie.available =
		// true.
		bonus["data"]["user_status"]["games"]["zombie"] = JSON.Parse("{\"available\":true}");
		spin.ParseZombie(bonus);
		Assert.True(UserData.BonusGameAvailable);
	}
}
