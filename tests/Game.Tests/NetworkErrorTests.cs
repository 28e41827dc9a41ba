// How a queued request (NetworkRequestEvent.NextFrame) reacts to a failed reply: the update, something-wrong and no-internet popups, and the login page reload.
using System;
using System.Collections.Generic;
using System.Reflection;
using GameServer;
using Newtonsoft.Json.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class NetworkErrorTests : GameTest
{
	/// <summary>Queues a request as the game does and lets it run.</summary>
	private void Send(string name, params string[] args)
	{
		// The two-second wait lets the queue send the request and handle its reply before the test
		// asserts.
		NetworkRequests.GlobalNetQueue.AddEvent(new NetworkRequestEvent(true, name, args));
		Do("wait 2");
	}

	/// <summary>How many copies of this PopupsContainer prefab PopupsManager has put on screen.</summary>
	private static int Shown(Func<PopupsContainer, GameObject> prefab)
	{
		// Instantiated prefabs get Unity's (Clone) suffix, so copies are found by the prefab's
		// name plus that suffix; the lambda picks the prefab from the container.
		return Engine.FindGameObjects(prefab(PopupsManager.Container).name + "(Clone)").Length;
	}

	[Fact]
	public void OldVersionShowsTheUpdatePopup()
	{
		LogInAsGuest();
		// The server is set to fail user/status with an old_version message, which must bring up
		// the update popup and not the generic one.
		Server.Fail("user/status", "old_version");
		Send("user/status", "");
		Assert.Equal(1, Shown(c => c.NewUpdatePopup));
		Assert.Equal(0, Shown(c => c.SomethingWrongPopup));
	}

	[Fact]
	public void UnknownMessageShowsSomethingWrong()
	{
		LogInAsGuest();
		Send("no/suchRequest", "");
		// The server itself rejects the unknown path with that message, and the client answers
		// with the generic popup.
		Assert.Equal("unknown request no/suchRequest", Server.Requests.Last("no/suchRequest").Message);
		Assert.Equal(1, Shown(c => c.SomethingWrongPopup));
	}

	[Fact]
	public void WrongSlotAndTransportFailureShowTheNoInternetPopup()
	{
		LogInAsGuest();
		Server.Fail("user/slot", "wrong slot");
		Send("user/slot", "slot_id=3");
		Assert.Equal(1, Shown(c => c.NoConnectionPopup));
		Server.Stop();
		Send("user/status", "");
		// Two different failures, a wrong-slot reply and then a stopped server, each add one
		// no-connection popup, so the count goes from 1 to 2.
		Assert.Equal(2, Shown(c => c.NoConnectionPopup));
		Assert.Equal(0, Shown(c => c.SomethingWrongPopup));
	}

	[Fact]
	public void UnauthorizedInTheLobbyShowsSomethingWrong()
	{
		LogInAsGuest();
		// A nonce the server never issued makes the request's token fail, so the server answers
		// unauthorized.
		UserData.Nonce = "stale-nonce";
		Send("user/status", "");
		Assert.Equal("unauthorized request", Server.Requests.Last("user/status").Message);
		Assert.Contains("[label] Title: Something went wrong", Screen);
	}

	[Fact]
	public void UnauthorizedOnTheLoginPageReloadsIt()
	{
		Launch();
		LoginPage first = LoginPage.Instance;
		UserData.Nonce = "stale-nonce";
		// LastUserStatus is set to a non-null value so that its clearing to null can be seen.
		UserData.LastUserStatus = new JSONClass();
		Send("user/status", "");
		Assert.Equal("unauthorized request", Server.Requests.Last("user/status").Message);
		Assert.Null(UserData.LastUserStatus);
		Assert.Equal(UserData.LoginPageName, Application.loadedLevelName);
		// A different LoginPage instance shows the page was loaded again rather than kept.
		Assert.NotSame(first, LoginPage.Instance);
	}

	[Fact]
	public void ExpiredSessionLogsInAgainAndReachesTheLobby()
	{
		LogInAsGuest();
		// Sessions last 60 seconds and the server clock moves 61 seconds ahead, so the periodic
		// bonus request is refused and the client must log in again through registration/login.
		Server.SessionSeconds = 60;
		Server.TimeOffset = TimeSpan.FromSeconds(61);
		Do("click TimeBonus.CollectBonusClick");
		Do("wait 8");
		Assert.Equal("unauthorized request", Server.Requests.Last("bonus/getPeriodic").Message);
		Assert.True(Server.Requests.Last("registration/login").Success);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}
}
