// The wire rules every request rests on (server_api.md §2-3): the queued request's encoding, its token and nonce, and the AES text both ways.
using System.Linq;
using SimpleJSON;
using Xunit;

public class ProtocolTests : GameTest
{
	/// <summary>Queues a request as the game does, lets it run and returns the reply its listener got.</summary>
	private JSONNode Send(string name, params string[] args)
	{
		JSONNode reply = null;
		NetworkRequestEvent request = new NetworkRequestEvent(true, name, args);
		request.ResponceReseived += node => { reply = node; };
		NetworkRequests.GlobalNetQueue.AddEvent(request);
		Do("wait 2");
		return reply;
	}

	[Fact]
	public void QueuedRequestArrivesDecodedWithATokenTheServerAccepts()
	{
		LogInAsGuest();
		Server.Requests.Clear();
		Send("user/setLocale", "locale=a b&c=d+e", "note");
		var received = Server.Requests.Last("user/setLocale");
		Assert.True(received.Success, received.Message);
		Assert.Equal(UserData.Uid, received.Uid);
		Assert.Equal(UserData.BuildVersion, received["ver"]);
		Assert.Equal("a b&c=d+e", received["locale"]);
		Assert.Equal(string.Empty, received["note"]);
		// An empty first argument drops all of them: only the version is sent.
		Send("user/status", "", "locale=x");
		received = Server.Requests.Last("user/status");
		Assert.True(received.Success, received.Message);
		Assert.Equal(new[] { "ver" }, received.Args.Keys.ToArray());
	}

	[Fact]
	public void WithoutANonceTheGameGoesBackToLogIn()
	{
		LogInAsGuest();
		Server.Requests.Clear();
		// No token can be made: the request goes out with an empty token and the login page loads,
		// where the saved guest logs in again and gets a new nonce.
		UserData.Nonce = null;
		Send("user/feedback", "text=hi");
		Assert.Equal("unauthorized request", Server.Requests.Last("user/feedback").Message);
		Do("wait 5");
		Assert.Single(Server.Requests.Named("login/init"));
		Assert.Equal(Server.Players.Get(UserData.Uid).Nonce, UserData.Nonce);
	}

	[Fact]
	public void AesTextIsReadBothWays()
	{
		Server.EncryptReplies = true;
		LogInAsGuest();
		Server.Requests.Clear();
		var player = Server.Players.Get(UserData.Uid);
		// The encrypted login reply gave the session nonce; the encrypted queued reply reaches the listener parsed.
		Assert.Equal(player.Nonce, UserData.Nonce);
		JSONNode reply = Send("user/status", "");
		Assert.True(reply["success"].AsBool);
		Assert.Equal(player.Balance, reply["data"]["status"]["balance"].AsInt);
	}
}
