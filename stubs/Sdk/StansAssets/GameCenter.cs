// Stand-in for Stan's Assets GameCenterManager / GameCenterPlayerTemplate: Init authenticates the user of the setting GAME_SIGNIN (SignInSetting.cs: its id, first name and name) and answers at once; without it Init answers with a failed ISN_Result and the player stays unauthenticated (Player is then a blank template with empty Id, Alias and DisplayName, so callers can read it).
using System;

public class GameCenterPlayerTemplate
{
	public string Id = string.Empty;

	public string Alias = string.Empty;

	public string DisplayName = string.Empty;
}

public static class GameCenterManager
{
	public static event Action<ISN_Result> OnAuthFinished;

	private static readonly GameCenterPlayerTemplate _player = new GameCenterPlayerTemplate();

	public static bool IsPlayerAuthenticated { get; private set; }

	public static GameCenterPlayerTemplate Player
	{
		get
		{
			return _player;
		}
	}

	public static void Init()
	{
		System.Collections.Generic.Dictionary<string, object> user = SignInSetting.User();
		IsPlayerAuthenticated = user != null;
		_player.Id = SignInSetting.Text(user, "id");
		_player.Alias = SignInSetting.Text(user, "first_name");
		_player.DisplayName = SignInSetting.Text(user, "name");
		Console.WriteLine(user != null ? "[gamecenter] authenticate: player " + _player.DisplayName + " (" + _player.Id + ") authenticated" : "[gamecenter] authenticate: no player in " + SignInSetting.Name + ", player not authenticated");
		Action<ISN_Result> handler = OnAuthFinished;
		if (handler != null)
		{
			handler(user != null ? new ISN_Result(true) : new ISN_Result(false, "Game Center is not available"));
		}
	}

	// Older spelling of Init, used by GameCenterSlot.
	public static void init()
	{
		Init();
	}
}
