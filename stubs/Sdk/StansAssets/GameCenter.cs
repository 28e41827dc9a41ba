// Stand-in for Stan's Assets GameCenterManager / GameCenterPlayerTemplate: Game Center is not available here, so Init answers at once with a failed ISN_Result and the player stays unauthenticated (Player is a blank template with empty Id, Alias and DisplayName, so callers can read it).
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

	public static bool IsPlayerAuthenticated
	{
		get
		{
			return false;
		}
	}

	public static GameCenterPlayerTemplate Player
	{
		get
		{
			return _player;
		}
	}

	public static void Init()
	{
		Console.WriteLine("[gamecenter] authenticate: Game Center is not available, player not authenticated");
		Action<ISN_Result> handler = OnAuthFinished;
		if (handler != null)
		{
			handler(new ISN_Result(false, "Game Center is not available"));
		}
	}

	// Older spelling of Init, used by GameCenterSlot.
	public static void init()
	{
		Init();
	}
}
