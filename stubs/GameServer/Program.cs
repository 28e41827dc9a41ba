// Game-server stand-in: the console program. Options: --port N (default 5080), --maintenance,
// --must-update, --encrypt-replies, --forever (ignore stdin), --gift FROM:TO (a gift from one
// Facebook id to another, waiting for TO's login; may repeat), --offer NAME[:HOURS] (runs a sale,
// e.g. newcomer, doublesale, gems; 48 h by default), --balance N (coins of new players),
// --daily-ready (new players may spin the daily wheel at once), --periodic-seconds N (hourly bonus
// period), --first-slot N (version file slotId), --all-slots N (free-slots promotion for N seconds),
// --session-seconds N (a nonce older than N seconds is answered "unauthorized request");
// env GAME_SERVER_MAINTENANCE=1,
// GAME_SERVER_MUST_UPDATE=1. Runs until stdin closes or Ctrl-C.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 5080;
			bool forever = false;
			bool maintenance = Environment.GetEnvironmentVariable("GAME_SERVER_MAINTENANCE") == "1";
			bool mustUpdate = Environment.GetEnvironmentVariable("GAME_SERVER_MUST_UPDATE") == "1";
			bool encrypt = false;
			var gifts = new List<string[]>();
			var offers = new Dictionary<string, double>();
			long balance = 50000;
			bool dailyReady = false;
			int periodic = 3600;
			int firstSlot = -1;
			int allSlots = 0;
			int sessionSeconds = 0;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--port":
						if (i + 1 >= args.Length || !int.TryParse(args[++i], out port))
						{
							Console.Error.WriteLine("usage: GameServer.exe [--port N] [--maintenance] [--must-update] [--encrypt-replies] [--forever]");
							return 2;
						}
						break;
					case "--maintenance":
						maintenance = true;
						break;
					case "--must-update":
						mustUpdate = true;
						break;
					case "--encrypt-replies":
						encrypt = true;
						break;
					case "--forever":
						forever = true;
						break;
					case "--gift":
						string[] pair = i + 1 < args.Length ? args[++i].Split(':') : new string[0];
						if (pair.Length != 2)
						{
							Console.Error.WriteLine("usage: --gift FROM:TO (Facebook ids)");
							return 2;
						}
						gifts.Add(pair);
						break;
					case "--offer":
						if (i + 1 >= args.Length)
						{
							Console.Error.WriteLine("usage: --offer NAME[:HOURS]");
							return 2;
						}
						string[] offer = args[++i].Split(':');
						double hours;
						offers[offer[0]] = offer.Length > 1 && double.TryParse(offer[1], NumberStyles.Float, CultureInfo.InvariantCulture, out hours) ? hours : 48;
						break;
					case "--balance":
						if (i + 1 >= args.Length || !long.TryParse(args[++i], out balance))
						{
							Console.Error.WriteLine("usage: --balance N");
							return 2;
						}
						break;
					case "--daily-ready":
						dailyReady = true;
						break;
					case "--periodic-seconds":
						periodic = i + 1 < args.Length ? int.Parse(args[++i]) : periodic;
						break;
					case "--first-slot":
						firstSlot = i + 1 < args.Length ? int.Parse(args[++i]) : firstSlot;
						break;
					case "--all-slots":
						allSlots = i + 1 < args.Length ? int.Parse(args[++i]) : allSlots;
						break;
					case "--session-seconds":
						sessionSeconds = i + 1 < args.Length ? int.Parse(args[++i]) : sessionSeconds;
						break;
					default:
						Console.Error.WriteLine("unknown option " + args[i]);
						return 2;
				}
			}
			var server = new Server(port) { Maintenance = maintenance, MustUpdate = mustUpdate, EncryptReplies = encrypt, DailyReadyForNewPlayers = dailyReady, PeriodicSeconds = periodic, FirstSlot = firstSlot, SessionSeconds = sessionSeconds };
			foreach (string[] gift in gifts)
			{
				server.SendGift(gift[0], gift[1]);
			}
			server.Players.StartBalance = balance;
			foreach (var offer in offers)
			{
				server.Offers[offer.Key] = server.Now.AddHours(offer.Value);
			}
			if (allSlots > 0)
			{
				server.AllSlotsFinish = server.Now.AddSeconds(allSlots);
			}
			server.Log = line =>
			{
				lock (Console.Out)
				{
					Console.WriteLine(line);
				}
			};
			try
			{
				server.Start();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("[server] cannot listen on port " + port + ": " + e.Message);
				return 1;
			}
			Console.WriteLine("[server] listening on " + server.BaseUrl);
			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stop.Set();
			};
			if (!forever)
			{
				var reader = new Thread(() =>
				{
					while (Console.In.ReadLine() != null)
					{
					}
					stop.Set();
				}) { IsBackground = true };
				reader.Start();
			}
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
