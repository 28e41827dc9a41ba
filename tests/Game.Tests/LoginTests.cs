// Guest login into the lobby, the server clock, the push token, analytics.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	[Fact]
	public void GuestLoginReachesTheLobbyShowingTheServersValues()
	{
		// LogInAsGuest returns the server's own record for the player, so each lobby label is
		// checked against the values the server holds; coins use N0 grouping, as the label formats
		// them.
		GameServer.Player player = LogInAsGuest();
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal(player.Id, UserData.Uid);
		Assert.Contains("[label] CoinsLabel: " + player.Balance.ToString("N0"), Screen);
		Assert.Contains("[label] GemsLabel: " + player.Gems, Screen);
		Assert.Contains("[label] LevelTag: " + player.Level, Screen);
		Assert.Contains("[label] PointsLabel: " + player.Points + "/" + player.NextLevelPoints, Screen);
		// The login type is stored as a number, and the test pins the value that a guest login
		// leaves.
		Assert.Equal(3, UserData.LoginType);
	}

	[Fact]
	public void LoginReplySetsTheServerClockWhichTicksEverySecond()
	{
		// Moving the server clock two days ahead means a match can only come from the login reply,
		// not from the device's clock.
		Server.TimeOffset = TimeSpan.FromDays(2);
		LogInAsGuest();
		int expected = (int)(DateTime.UtcNow.AddDays(2) - new DateTime(1970, 1, 1)).TotalSeconds;
		// The 30-second window on each side absorbs the time spent logging in.
		Assert.InRange(UserData.CurrentTimeStamp, expected - 30, expected + 30);
		int before = UserData.CurrentTimeStamp;
		Do("wait 3");
		// Three simulated seconds must advance the stamp by exactly three, one per second.
		Assert.Equal(before + 3, UserData.CurrentTimeStamp);
	}

	[Fact]
	public void PushTokenTravelsWithTheLogin()
	{
		LogInAsGuest();
		// The token is read from the last login/init request the server logged; it must be
		// non-empty and also appear in the push log line.
		string token = Server.Requests.Last("api/login/init")["device_token"];
		Assert.False(string.IsNullOrEmpty(token));
		Assert.Contains("[push] device push id: " + token, Screen);
	}

	[Fact]
	public void LoginReportsRegistrationLoginAndSessionToAnalytics()
	{
		GameServer.Player player = LogInAsGuest();
		Assert.Contains("[mat] event registration user=" + player.Id, Screen);
		Assert.Contains("[mat] event login user=" + player.Id, Screen);
		Assert.Contains("[aws] event lobby_first_enter", Screen);
	}
}
