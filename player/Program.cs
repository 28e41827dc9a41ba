// The start: registers the scene table, loads the game's first scene (LoginPage) and runs the frame loop on the commands read from standard input.
using System;
using UnityEngine;

public static class Program
{
	/// <summary>Game seconds run after the first scene is loaded, before the first command is read.</summary>
	public const float StartSeconds = 3f;

	public static int Main(string[] args)
	{
		Scenes.Register();
		Commands.RealTime = true;
		Engine.LoadScene(args.Length > 0 ? args[0] : UserData.LoginPageName);
		Commands.Wait(StartSeconds);
		Console.WriteLine("[player] ready: click Type.Method [args] | tap ObjectName | wait seconds | quit");
		bool echo = Console.IsInputRedirected;
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (echo && line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
			}
			if (!Commands.Execute(line))
			{
				break;
			}
		}
		return 0;
	}
}
