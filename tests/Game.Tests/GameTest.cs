// Shared start of the tests: a fresh data folder and engine, the game's static state as in a new process, the server stand-in in-process on a free loopback port, and the player's scene table and commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly Server Server;
	protected readonly string DataPath;
	private readonly StringWriter _output = new StringWriter();
	private readonly TextWriter _console = Console.Out;

	static GameTest()
	{
		Scenes.Register();
	}

	protected GameTest()
	{
		Console.SetOut(_output);
		Engine.Reset();
		ResetGameStatics();
		DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Engine.PersistentDataPath = DataPath;
		Server = new Server();
		// Every run draws the same: a feature the server draws at random (a farraoh ghost wild) must not turn a dealt board into a win in one run of ten.
		Server.Random = new System.Random(1);
		UnityEngine.Random.InitState(1);
		Server.Start();
		Engine.GameHost = Server.BaseUrl.TrimEnd('/');
	}

	/// <summary>What the game printed so far: labels, logs, popups, scenes.</summary>
	protected string Screen
	{
		get { return _output.ToString(); }
	}

	/// <summary>Starts the game as the player does: loads LoginPage and lets the start-up run.</summary>
	protected void Launch()
	{
		Engine.LoadScene(UserData.LoginPageName);
		// PopupsManager finds its container in its static constructor, on first use in a new process.
		typeof(PopupsManager).TypeInitializer.Invoke(null, null);
		Engine.Run(Program.StartSeconds);
	}

	/// <summary>Launches and logs in as a guest, as a player would; the game is then in the lobby. Returns the server's player.</summary>
	protected GameServer.Player LogInAsGuest()
	{
		Launch();
		Do("click LoginPage.GuestButtonClick");
		Do("wait 8");
		return Server.Players.All.Single();
	}

	/// <summary>The icon a slot's reel shows on a row (0 = top) once stopped.</summary>
	protected static int Shown(int reel, int row)
	{
		GraphicsDrawerBase drawer = GraphicsDrawerBase.Instance;
		return drawer.ReelDrawers[reel].GetIconByNumber(drawer.InvertIconNum(row + 1)).IconId;
	}

	/// <summary>One player command: click Type.Method, tap Name, wait N.</summary>
	protected void Do(string command)
	{
		Commands.Execute(command);
	}

	/// <summary>Puts every static field of the game's own classes back as a new process has them.</summary>
	private static void ResetGameStatics()
	{
		foreach (Type type in typeof(UserData).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters || type == typeof(PopupsManager))
			{
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
		}
		foreach (Type type in typeof(UserData).Assembly.GetTypes())
		{
			if (!type.ContainsGenericParameters && type.TypeInitializer != null && type != typeof(PopupsManager))
			{
				type.TypeInitializer.Invoke(null, null);
			}
		}
	}

	public void Dispose()
	{
		Server.Stop();
		Engine.Reset();
		Console.SetOut(_console);
		try
		{
			Directory.Delete(DataPath, true);
		}
		catch (IOException)
		{
		}
	}
}
