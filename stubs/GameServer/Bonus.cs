// Game-server stand-in: bonus/index per bonus stage (server_api.md §9), bonus/special, bonus/risk,
// bonus/daily, bonus/getPeriodic and bonus/switchBooster (§6.13-6.18). Bonus wins are credited to
// the balance as they are drawn, so the balance agrees once the client adds the bonus win itself.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>A running bonus game: its slot, the spin's total bet and the stage reached.</summary>
	public class BonusGame
	{
		public int Slot;
		public int TotalBet;
		public int Stage = 1;
		/// <summary>Calls answered in the current stage.</summary>
		public int Step;
		public bool Over;
		/// <summary>Coins credited so far.</summary>
		public long Total;
		/// <summary>Wins in units of the total bet, for the stages that multiply them at the end.</summary>
		public int Units;
		public int Multiplier = 1;
		public int[] Opened = new int[3];
		public int[] Others;
		public int Picks;
		public int NextStep;
		public int Shots;
		public int Meter;
	}

	public partial class Server
	{
		/// <summary>The daily wheel's sector values (the client stops on the label equal to data/win).</summary>
		public int[] WheelValues = { 1000, 2000, 3000, 5000, 7500, 10000, 15000, 25000 };
		/// <summary>Sector values of the paid x3 wheel.</summary>
		public int[] WheelValuesX3 = { 3000, 6000, 9000, 15000, 22500, 30000, 45000, 75000 };

		private void RegisterBonus()
		{
			Route("bonus/index", BonusIndex);
			Route("bonus/special", BonusSpecial);
			Route("bonus/risk", Risk);
			Route("bonus/daily", Daily);
			Route("bonus/getPeriodic", Periodic);
			Route("bonus/switchBooster", SwitchBooster);
		}

		private void Pay(Player p, BonusGame g, long coins)
		{
			p.Balance += coins;
			g.Total += coins;
		}

		private JArray Others(int min, int max, double zero = 0)
		{
			var list = new JArray();
			for (int i = 0; i < 4; i++)
			{
				list.Add(Chance(zero) ? 0 : Roll(min, max));
			}
			return list;
		}

		/// <summary>
		/// One pick of a bonus stage. The server follows the stage flow of each slot (§9): which
		/// call starts which stage, when a zero ends the game, and what multiplies what.
		/// </summary>
		private JObject BonusIndex(Call call)
		{
			var p = call.Player;
			FollowSlotHint(p);
			var g = p.Bonus;
			if (g == null || g.Over)
			{
				// No bonus running (a cheat or a replayed stage): start one at the last bet.
				// Before any spin the client bets 5 on all lines, as it falls back to.
				g = p.Bonus = new BonusGame { Slot = p.Slot, TotalBet = Math.Max(1, (p.LastBet > 0 ? p.LastBet : 5) * (p.LastLines > 0 ? p.LastLines : p.MaxLines)) };
			}
			int tb = g.TotalBet;
			int win = 0;
			var data = new JObject();
			g.Step++;
			switch (g.Slot)
			{
				case 2:
					if (g.Stage == 1)
					{
						// Match three: the statue whose counter grows is revealed; three of a kind ends.
						int statue = Roll(0, 2);
						g.Opened[statue]++;
						win = Roll(2, 6);
						g.Units += win;
						Pay(p, g, (long)win * tb);
						if (g.Opened[statue] >= 3)
						{
							NextStage(g);
						}
					}
					else
					{
						win = Roll(2, 5);
						g.Others = Enumerable.Range(2, 4).Where(x => x != win).OrderBy(x => Random.Next()).Take(2).ToArray();
						g.Multiplier = win;
						Pay(p, g, (long)g.Units * tb * (win - 1));
						g.Over = true;
					}
					break;
				case 3:
					win = Chance(0.2) ? 0 : Roll(5, 30);
					Pay(p, g, (long)win * tb);
					g.Over = true;
					break;
				case 5:
					if (g.Stage == 1)
					{
						win = (g.Step > 1 && Chance(0.3)) || g.Step >= 6 ? 0 : Roll(2, 8);
						Pay(p, g, (long)win * tb);
						if (win == 0)
						{
							NextStage(g);
						}
					}
					else if (g.Stage == 2)
					{
						// Cars: a bust ends; otherwise the player takes (next spin) or risks (stage 3).
						win = Chance(0.3) ? 0 : Roll(5, 20);
						Pay(p, g, (long)win * tb);
						if (win == 0)
						{
							g.Over = true;
						}
						else
						{
							NextStage(g);
						}
					}
					else
					{
						// Safes: all or nothing; a zero takes back the whole bonus win.
						if (Chance(0.5))
						{
							p.Balance -= g.Total;
							g.Total = 0;
						}
						else
						{
							win = Roll(5, 30);
							Pay(p, g, (long)win * tb);
						}
						g.Over = true;
					}
					break;
				case 6:
					if (g.Stage == 1)
					{
						win = Chance(0.25) ? 0 : Roll(2, 10);
						Pay(p, g, (long)win * tb);
						if (win == 0 || g.Step >= 3)
						{
							NextStage(g);
						}
					}
					else if (g.Stage == 2)
					{
						// A 1 would read as 0, and only wins above the total bet go on.
						win = Chance(0.35) ? 0 : Roll(2, 15);
						data["other"] = Others(2, 15, 0.3);
						Pay(p, g, (long)win * tb);
						if (win == 0)
						{
							g.Over = true;
						}
						else
						{
							NextStage(g);
						}
					}
					else
					{
						win = Roll(5, 25);
						Pay(p, g, (long)win * tb);
						g.Over = true;
					}
					break;
				case 7:
					if (g.Stage == 1)
					{
						win = Roll(2, 5);
						g.Multiplier = win;
						NextStage(g);
					}
					else if (g.Stage == 2)
					{
						win = Chance(0.25) ? 0 : Roll(2, 8);
						Pay(p, g, (long)win * tb * g.Multiplier);
						if (win == 0)
						{
							g.Over = true;
						}
						else if (g.Step >= 3)
						{
							NextStage(g);
						}
					}
					else
					{
						win = Roll(5, 20);
						Pay(p, g, (long)win * tb);
						g.Over = true;
					}
					break;
				case 8:
				{
					int coins = Roll(2, 8);
					int increase = Math.Min(Roll(0, 2), 5 - g.Meter);
					g.Meter += increase;
					g.Units += coins;
					Pay(p, g, (long)coins * tb);
					data["coins"] = coins;
					data["level_inc"] = increase;
					if (g.Step >= 3)
					{
						g.Multiplier = g.Meter >= 5 ? 10 : g.Meter >= 3 ? 3 : 2;
						Pay(p, g, (long)g.Units * tb * (g.Multiplier - 1));
						g.Over = true;
					}
					win = coins;
					break;
				}
				case 9:
				{
					// Clovers: values are coins as shown; the multiplier clover (at most two) raises the
					// multiplier and costs no pick, as the client goes on after it whatever the picks.
					if (g.Step == 1)
					{
						g.Picks = 5;
					}
					string kind = "default";
					int extra = 0;
					long coins = 0;
					double roll = Random.NextDouble();
					if (roll < 0.15 && g.Multiplier < 3)
					{
						kind = "multiplier";
						g.Multiplier++;
						g.Picks++;
					}
					else if (roll < 0.25)
					{
						kind = "golden";
						extra = new[] { 3, 4, 5, 10 }[Roll(0, 3)];
						coins = (long)Roll(2, 8) * tb * extra * g.Multiplier;
					}
					else
					{
						coins = (long)Roll(2, 8) * tb * g.Multiplier;
					}
					g.Picks--;
					Pay(p, g, coins);
					data["win"] = Clamp(coins);
					data["additional_multiplier"] = extra;
					data["shamrock_name"] = kind;
					if (g.Picks <= 0)
					{
						g.Over = true;
					}
					break;
				}
				case 11:
					// Camelot: the first call only sends warriors; each later one follows a kill and pays
					// for it. The client ends the game when a warrior reaches the wall; the next spin closes it here.
					data["new"] = g.Step == 1 ? 3 : Roll(1, 3);
					win = g.Step == 1 ? 0 : Roll(1, 5);
					Pay(p, g, (long)win * tb);
					break;
				case 12:
				{
					win = Roll(3, 10);
					int saturation = Math.Min(Roll(0, 3), 8 - g.Meter);
					g.Meter += saturation;
					g.Units += win;
					Pay(p, g, (long)win * tb);
					data["saturation"] = saturation;
					if (g.Step >= 3)
					{
						g.Multiplier = g.Meter >= 8 ? 5 : g.Meter >= 6 ? 4 : g.Meter >= 4 ? 3 : 2;
						Pay(p, g, (long)g.Units * tb * (g.Multiplier - 1));
						g.Over = true;
					}
					break;
				}
				case 13:
				{
					// Zombie: each reply arms the next shot (the client's weapons kill 1, 2, 3 or 5); the first
					// spawns the back row at once, later ones when the weapon has been spun.
					if (g.Step == 1)
					{
						g.Shots = Roll(3, 5);
					}
					int power = new[] { 1, 2, 3, 5 }[Roll(0, 3)];
					g.Units += power;
					Pay(p, g, (long)power * tb);
					g.NextStep = g.Step == 1 ? 1 : 2;
					data["additional_multiplier"] = 0;
					data["weapon_power"] = power;
					data["zombie_count"] = g.Step == 1 ? 6 : power;
					win = power;
					if (g.Step >= g.Shots)
					{
						g.Over = true;
					}
					break;
				}
				default:
					// Farraoh, West, Pirates: stage 1 pick, stages 2 and 3 (a zero goes back).
					if (g.Stage == 2)
					{
						win = Chance(0.3) ? 0 : Roll(5, 25);
					}
					else
					{
						win = g.Stage == 3 && Chance(0.3) ? 0 : Roll(g.Stage == 1 ? 5 : 10, g.Stage == 1 ? 20 : 30);
					}
					data["other"] = Others(5, 30);
					Pay(p, g, (long)win * tb);
					if (g.Stage >= 3 || win == 0)
					{
						g.Over = true;
					}
					else
					{
						NextStage(g);
					}
					break;
			}
			if (data["win"] == null)
			{
				data["win"] = win;
			}
			if (data["other"] == null)
			{
				data["other"] = Others(5, 30);
			}
			data["user_status"] = UserStatus(p);
			return data;
		}

		private static void NextStage(BonusGame g)
		{
			g.Stage++;
			g.Step = 0;
		}

		/// <summary>Christmas doors / Beerfest barrels: the multiplier of the total bet the spin drew and paid, and the other values.</summary>
		private JObject BonusSpecial(Call call)
		{
			var p = call.Player;
			if (p.SpecialIcons < 3)
			{
				// No spin drew a prize: one at the last bet, paid here.
				p.SpecialIcons = 3;
				p.SpecialWin = Roll(2, 10);
				p.Balance += (long)p.SpecialWin * Math.Max(1, p.LastBet * p.LastLines);
			}
			var other = new JArray();
			for (int i = 1; i < p.SpecialIcons; i++)
			{
				other.Add(Roll(1, 10));
			}
			p.SpecialIcons = 0;
			return new JObject { { "win", p.SpecialWin }, { "other", other }, { "user_status", UserStatus(p) } };
		}

		/// <summary>Double-up: red/black doubles, a suit (s h d c) quadruples, a miss loses the stake.</summary>
		private JObject Risk(Call call)
		{
			var p = call.Player;
			if (call.Arg("return") == "true")
			{
				p.Risk = null;
				return new JObject { { "user_status", UserStatus(p) } };
			}
			var risk = p.Risk;
			if (risk == null || risk.Pot <= 0 || risk.Guesses >= 4)
			{
				throw new ServerFailure("risk game not available");
			}
			string bet = call.Arg("bet", string.Empty);
			if (bet != "red" && bet != "black" && !(bet.Length == 1 && "shdc".Contains(bet)))
			{
				throw new ServerFailure("wrong bet");
			}
			char suit = "shdc"[Roll(0, 3)];
			string card = suit + new[] { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" }[Roll(0, 12)];
			bool red = suit == 'h' || suit == 'd';
			bool won = bet == "red" ? red : bet == "black" ? !red : bet[0] == suit;
			p.Balance -= risk.Pot;
			risk.Pot = won ? risk.Pot * (bet.Length == 1 ? 4 : 2) : 0;
			p.Balance += risk.Pot;
			p.LastWin = risk.Pot;
			risk.Guesses++;
			p.Cards.Add(card);
			p.AchievementCounters[6]++;
			return new JObject { { "card", new JObject { { "win", won }, { "card", card } } }, { "user_status", UserStatus(p) } };
		}

		/// <summary>The daily wheel: free once a day (with the streak and friends bonus), or a paid spin after shop/change.</summary>
		private JObject Daily(Call call)
		{
			var p = call.Player;
			var now = Now;
			int win;
			int consecutive = 0;
			int friends = 0;
			if (p.DailyPaid > 0)
			{
				var values = p.DailyPaid == 3 ? WheelValuesX3 : WheelValues;
				win = values[Random.Next(values.Length)];
				p.DailyPaid = 0;
			}
			else if (now >= p.DailyNextAt)
			{
				int streak = NextStreak(p);
				win = WheelValues[Random.Next(WheelValues.Length)];
				consecutive = 500 * streak;
				friends = 100 * Math.Min(10, p.Invoiced.Count);
				p.DailyStreak = streak;
				p.LastDailyAt = now;
				p.DailyNextAt = now.AddDays(1);
			}
			else
			{
				throw new ServerFailure("bonus not available", new JObject { { "user_status", UserStatus(p, false) } });
			}
			p.Balance += win + consecutive + friends;
			var status = UserStatus(p, false);
			if (consecutive > 0)
			{
				status["bonuses"]["consecutive"]["is_new"] = true;
			}
			return new JObject { { "win", win }, { "consecutive_win", consecutive }, { "friends_win", friends }, { "user_status", status } };
		}

		/// <summary>The hourly bonus; the nonce (unchanged) is in the envelope as the client requires.</summary>
		private JObject Periodic(Call call)
		{
			var p = call.Player;
			var now = Now;
			if (now < p.PeriodicNextAt)
			{
				throw new ServerFailure("bonus not available", new JObject { { "user_status", UserStatus(p, false) } });
			}
			int bonus = 1000 + 100 * p.Level;
			p.Balance += bonus;
			p.PeriodicNextAt = now.AddSeconds(PeriodicSeconds);
			return new JObject { { "bonus", bonus }, { "user_status", UserStatus(p, false) } };
		}

		/// <summary>A toggle: the booster asked for is switched off if on, else switched on.</summary>
		private JObject SwitchBooster(Call call)
		{
			var p = call.Player;
			string booster = call.Arg("booster", string.Empty);
			int index = booster.Length == 2 && booster[0] == 'x' ? booster[1] - '2' : -1;
			if (index < 0 || index > 3)
			{
				throw new ServerFailure("wrong booster");
			}
			if (p.ActiveBooster == booster)
			{
				p.ActiveBooster = string.Empty;
			}
			else
			{
				if (p.Boosters[index] <= 0)
				{
					throw new ServerFailure("no boosters");
				}
				p.ActiveBooster = booster;
			}
			return new JObject { { "active", p.ActiveBooster.Length > 0 }, { "user_status", UserStatus(p) } };
		}
	}
}
