// J33-J47: playing a slot (spin, bet and lines, max bet, auto-spin, stop, win lines, celebrations, free spins, boosters, level up, achievements, new location, paytable, risk game, back to the lobby), and the rules they rest on.
using System;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class SlotTests : GameTest
{
	/// <summary>Logs in as a guest and opens farraoh from its lobby tile (already downloaded), as a player would.</summary>
	private GameServer.Player OpenFarraoh()
	{
		GameServer.Player player = LogInAsGuest();
		UserData.LoadedSlots.Add(1);
		Do("tap farraoh");
		Do("wait 6");
		return player;
	}

	/// <summary>A board of one icon everywhere but the given icon on the middle row of reels 0..count-1.</summary>
	private static int[][] Board(int fill, int icon = -1, int count = 0)
	{
		int[][] board = new int[5][];
		for (int reel = 0; reel < 5; reel++)
		{
			board[reel] = new[] { fill, fill, fill };
			if (reel < count)
			{
				board[reel][1] = icon;
			}
		}
		return board;
	}

	/// <summary>Row 1 (middle) of reels 0-2 holds icon 4, nothing else lines up: line 1 alone wins 3 x icon 4 (50 at bet 5).</summary>
	private static int[][] OneLine()
	{
		return new[] { new[] { 1, 4, 7 }, new[] { 2, 4, 8 }, new[] { 3, 4, 9 }, new[] { 5, 5, 7 }, new[] { 6, 6, 8 } };
	}

	/// <summary>The icon the reel shows on a row (0 = top) once stopped.</summary>
	private static int Shown(int reel, int row)
	{
		GraphicsDrawerBase drawer = GraphicsDrawerBase.Instance;
		return drawer.ReelDrawers[reel].GetIconByNumber(drawer.InvertIconNum(row + 1)).IconId;
	}

	[Fact]
	public void SpinTakesTheBetStopsOnTheServersReelsAndShowsTheWin()
	{
		GameServer.Player player = OpenFarraoh();
		Assert.Equal("farraoh", Application.loadedLevelName);
		Server.NextReels.Enqueue(OneLine());
		Do("tap GUI_Spin");
		Assert.Contains("[label] GUI_BalanceLabel: 49,900", Screen);
		Do("wait 8");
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
}
