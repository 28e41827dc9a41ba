// J48-J59 the 13 slot machines and their special reel features: each slot's parser on made-up replies, and each feature played in its slot.
using System;
using System.Linq;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class SlotMachineTests : GameTest
{
	private const string Board = "[[1,2,3],[4,5,6],[7,8,9],[1,2,3],[4,5,6]]";

	/// <summary>A made-up spin reply of slot id <paramref name="slot"/> (5 lines played) with this result object and these extra data keys.</summary>
	private static JSONNode Reply(int slot, string result, string extra = "", int freeSpins = 0)
	{
		return JSON.Parse("{\"success\":true,\"data\":{\"rails\":" + Board + ",\"result\":" + result + ",\"coins\":60,\"points\":5,\"level\":3,"
			+ "\"next_level\":{\"points\":900},\"bonuses\":{\"scatter\":false,\"free_spins\":0" + extra + "},"
			+ "\"user_status\":{\"balance\":1000,\"points\":50,\"level\":3,\"slot\":" + slot + ",\"slots\":[1,2],\"last_win\":60,"
			+ "\"free_spins\":{\"" + slot + "\":" + freeSpins + "},\"games\":{\"risk\":{\"available\":true}},\"bet\":{\"last\":10,\"max\":100},"
			+ "\"lines\":{\"last\":5,\"max\":25},\"next_level\":{\"points\":900},\"booster\":{\"available\":{\"x2\":1}},\"achievements\":[]}}}");
	}

	private static string Line(int count, int coins, string more = "")
	{
		return "{\"count\":" + count + ",\"positions\":[2,2,2,2,2],\"list\":[4,4,4],\"coins\":" + coins + more + "}";
	}

	/// <summary>Logs in as a guest of level 30 with every achievement earned, and opens the slot from its lobby tile (already downloaded).</summary>
	private GameServer.Player Open(string name)
	{
		GameServer.Player player = LogInAsGuest();
		player.Level = 30;
		for (int id = 1; id <= 27; id++)
		{
			player.AchievementsDone.Add(id);
		}
		Launch();
		Do("wait 8");
		UserData.LoadedSlots.Add(SlotManager.GetSlotIdByName(name));
		Do("tap " + name);
		Do("wait 6");
		Assert.Equal(name, Application.loadedLevelName);
		return player;
	}

	/// <summary>Spins with the game's special-mechanic cheat on this board, letting time pass until the condition holds (false after 20 s).</summary>
	private bool SpecialSpin(int[][] board, Func<bool> seen)
	{
		Server.NextReels.Enqueue(board);
		Do("click SlotGui.CheatSpecialMechanic");
		for (int i = 0; i < 80; i++)
		{
			if (seen())
			{
				return true;
			}
			Do("wait 0.25");
			// Some events count in real time.
			Thread.Sleep(15);
		}
		return false;
	}

	private static int[][] Plain()
	{
		return new[] { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9 }, new[] { 1, 2, 3 }, new[] { 4, 5, 6 } };
	}

	/// <summary>The icon the reel shows on a row (0 = top).</summary>
	private static int Shown(int reel, int row)
	{
		GraphicsDrawerBase drawer = GraphicsDrawerBase.Instance;
		return drawer.ReelDrawers[reel].GetIconByNumber(drawer.InvertIconNum(row + 1)).IconId;
	}

	private JSONNode LastSpin()
	{
		return JSON.Parse(Server.Requests.Last("spin").Reply);
	}

	[Fact]
	public void FarraohGhostIconsShowAndTurnIntoTheirIcons()
	{
		Open("farraoh");
		Assert.True(SpecialSpin(Plain(), () => UserData.SpinOverFlag && Server.Requests.Named("spin").Count == 1));
		JSONNode ghosts = LastSpin()["data"]["bonuses"]["ghost_icons"];
		Assert.True(ghosts.Count > 0);
		foreach (string reel in ((JSONClass)ghosts).Keys)
		{
			Assert.Equal(LastSpin()["data"]["rails"][reel][ghosts[reel].AsInt].AsInt, Shown(int.Parse(reel), ghosts[reel].AsInt));
		}
	}

	[Fact]
	public void FarraohGhostIconsAreReadFromAnObjectOnly()
	{
		SpinResult spin = new SpinResult();
		spin.Parse(Reply(1, "{}", ",\"ghost_icons\":{\"0\":1,\"3\":2}"));
		Assert.Equal(new[] { 1, -1, -1, 2, -1 }, Enumerable.Range(0, 5).Select(reel => spin.specialPositions[reel, 0]));
		spin.Parse(Reply(1, "{}", ",\"ghost_icons\":[1,2]"));
		Assert.Equal(new[] { -1, -1, -1, -1, -1 }, Enumerable.Range(0, 5).Select(reel => spin.specialPositions[reel, 0]));
	}

	[Fact]
	public void RespinGridsAreNotCountedAsLinesAndAnEmptyListIsNoRespin()
	{
		SpinResult spin = new SpinResult();
		spin.Parse(Reply(2, "{\"2\":" + Line(3, 40) + ",\"spins\":[" + Board + ",[[0,0,0],[1,1,1],[2,2,2],[3,3,3],[4,4,4]]]}"));
		Assert.True(spin.Respin);
		Assert.Equal(2, spin.Spins.Length);
		Assert.Equal(3, spin.Spins[1][3, 0]);
		Assert.Equal(1, spin.totalWinlines);
		Assert.Equal(1, spin.winlineList[0]);
		Assert.Equal(40, spin.eachLineCoinsWon[0]);
		spin.Parse(Reply(4, "{\"spins\":[]}"));
		Assert.False(spin.Respin);
		Assert.Empty(spin.Spins);
	}

	[Fact]
	public void NflReadsLinesInBothDirections()
	{
		SpinResult spin = new SpinResult();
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
		UserData.LevelName = "valentine";
		spin.Parse(reply);
		Assert.Equal(3, spin.valentineMultipliers[0]);
		Assert.Equal(120, spin.valentineEachLineCoinsWon[0]);
		UserData.LevelName = "farraoh";
		spin.Parse(reply);
		Assert.Equal(0, spin.valentineMultipliers[0]);
	}

	[Fact]
	public void CamelotGridSetsRespinForExcaliburAndShieldsOnlyDuringFreeSpins()
	{
		SlotManager.CurrentSlot = 10;
		SpinResult spin = new SpinResult();
		string grid = "{\"spins\":[[13,1,2],[14,1,2],[3,4,5],[6,7,8],[9,1,2]]}";
		spin.Parse(Reply(11, grid));
		Assert.True(spin.Respin);
		Assert.False(spin.CamelotShields);
		Assert.Equal(14, spin.Spins[0][1, 0]);
		spin.Parse(Reply(11, grid, freeSpins: 3));
		Assert.True(spin.CamelotShields);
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
		Assert.Equal(new[] { 1, 2 }, spin.PiratesTotalWinLines);
		Assert.Equal(new[] { 1, 3 }, spin.PiratesWinLinesList[1]);
		Assert.Null(spin.WildReplacedList[0]);
		Assert.Equal(5, spin.PiratesRails[1][1, 2]);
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
		Assert.Equal(9, spin.rails[0, 0]);
		Assert.Equal(1, spin.ChangedRails[0, 0]);
		Assert.Equal(1, spin.totalWinlines);
		Assert.Equal(2, spin.LineMultiplierValue[0]);
		Assert.Equal(160, spin.eachLineCoinsWon[0]);
		spin.ParseZombie(Reply(13, "{}"));
		Assert.False(spin.IsZombieVirus);
		Assert.Equal(1, spin.rails[0, 0]);
	}
}
