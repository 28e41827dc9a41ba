// Game-server stand-in: the spin call with random reels, line wins and the per-slot reply shapes
// (server_api.md §6.3, §7, §8: Parse, ParseNFL, ParsePirates, ParseZombie).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>Rows (0 = top) of each pay line on reels 0..4; line n is Paylines[n - 1].</summary>
		public static readonly int[][] Paylines =
		{
			new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
			new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 1, 2, 1 },
			new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 0, 0, 1 },
			new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 1, 1, 0, 1, 1 },
			new[] { 1, 1, 2, 1, 1 }, new[] { 0, 0, 2, 0, 0 }, new[] { 2, 2, 0, 2, 2 }, new[] { 0, 2, 0, 2, 0 },
			new[] { 2, 0, 2, 0, 2 }, new[] { 1, 0, 2, 0, 1 }, new[] { 1, 2, 0, 2, 1 }, new[] { 0, 2, 2, 2, 0 },
			new[] { 2, 0, 0, 0, 2 }
		};

		/// <summary>Line pay per bet for 3, 4 and 5 of icon 0 (wild) .. 9. Icons 10-14 do not pay.</summary>
		private static readonly int[,] Pays =
		{
			{ 25, 100, 500 }, { 20, 80, 300 }, { 15, 60, 200 }, { 12, 40, 150 }, { 10, 30, 100 },
			{ 8, 25, 80 }, { 6, 20, 60 }, { 5, 15, 50 }, { 4, 12, 40 }, { 3, 10, 30 }
		};

		private class LineWin
		{
			public int Line;
			public int Count;
			public int[] Rows;
			public List<int> Icons;
			public long Coins;
			public bool Wild;
		}

		private void RegisterSpins()
		{
			Route("spin", Spin);
		}

		/// <summary>Icon weights of a slot: 0 wild, 1-9 plain, 11 scatter, 12 bonus, 13/14 slot specials.</summary>
		private static List<int> Weights(int slot)
		{
			var weights = new List<int> { 2, 3, 4, 5, 6, 7, 8, 9, 10, 10, 0, 3, 3, 0, 0 };
			if (slot == 5 || slot == 6 || slot == 11 || slot == 12)
			{
				weights[13] = 3;
			}
			if (slot == 11)
			{
				weights[14] = 2;
			}
			return weights;
		}

		private int RandomIcon(int slot, bool plainOnly = false)
		{
			var weights = Weights(slot);
			if (plainOnly)
			{
				for (int i = 10; i < weights.Count; i++)
				{
					weights[i] = 0;
				}
			}
			int roll = Random.Next(weights.Sum());
			for (int icon = 0; icon < weights.Count; icon++)
			{
				roll -= weights[icon];
				if (roll < 0)
				{
					return icon;
				}
			}
			return 9;
		}

		private int[][] RandomBoard(int slot)
		{
			var board = new int[5][];
			for (int reel = 0; reel < 5; reel++)
			{
				board[reel] = new int[3];
				for (int row = 0; row < 3; row++)
				{
					board[reel][row] = RandomIcon(slot);
				}
			}
			return board;
		}

		private static int[][] Copy(int[][] board)
		{
			return board.Select(reel => reel.ToArray()).ToArray();
		}

		private static int CountIcon(int[][] board, int icon)
		{
			return board.Sum(reel => reel.Count(x => x == icon));
		}

		private static JArray Grid(int[][] board)
		{
			var grid = new JArray();
			foreach (var reel in board)
			{
				grid.Add(new JArray(reel));
			}
			return grid;
		}

		private static List<LineWin> Evaluate(int[][] board, int lines, int bet, bool bothWays)
		{
			var wins = new List<LineWin>();
			for (int n = 1; n <= lines && n <= Paylines.Length; n++)
			{
				var win = Run(board, Paylines[n - 1], false, bet);
				if (win != null)
				{
					win.Line = n;
					wins.Add(win);
				}
				if (bothWays && (win == null || win.Count < 5))
				{
					var back = Run(board, Paylines[n - 1], true, bet);
					if (back != null)
					{
						back.Line = 9000 + n;
						wins.Add(back);
					}
				}
			}
			return wins;
		}

		/// <summary>The run from the left (or right) end of a line: wild 0 stands in for icons 1-9.</summary>
		private static LineWin Run(int[][] board, int[] rows, bool reverse, int bet)
		{
			int symbol = -1;
			bool wild = false;
			var icons = new List<int>();
			for (int i = 0; i < 5; i++)
			{
				int reel = reverse ? 4 - i : i;
				int icon = board[reel][rows[reel]];
				if (icon == 0)
				{
					wild = true;
				}
				else if (icon >= 1 && icon <= 9 && (symbol < 0 || symbol == icon))
				{
					symbol = icon;
				}
				else
				{
					break;
				}
				icons.Add(icon);
			}
			if (icons.Count < 3)
			{
				return null;
			}
			return new LineWin
			{
				Count = icons.Count,
				Rows = rows,
				Icons = icons,
				Coins = (long)bet * Pays[Math.Max(symbol, 0), icons.Count - 3],
				Wild = wild && symbol > 0
			};
		}

		private static JObject LineJson(LineWin win, long coins)
		{
			var positions = new JArray();
			foreach (int row in win.Rows)
			{
				positions.Add(row + 1);
			}
			return new JObject { { "count", win.Count }, { "positions", positions }, { "list", new JArray(win.Icons) }, { "coins", Clamp(coins) } };
		}

		/// <summary>Pirates: winning cells vanish, the icons above fall down, new icons come in on top.</summary>
		private int[][] Collapse(int[][] board, List<LineWin> wins, int slot)
		{
			var gone = new bool[5, 3];
			foreach (var win in wins)
			{
				for (int reel = 0; reel < win.Count; reel++)
				{
					gone[reel, win.Rows[reel]] = true;
				}
			}
			var next = new int[5][];
			for (int reel = 0; reel < 5; reel++)
			{
				var kept = new List<int>();
				for (int row = 0; row < 3; row++)
				{
					if (!gone[reel, row])
					{
						kept.Add(board[reel][row]);
					}
				}
				while (kept.Count < 3)
				{
					kept.Insert(0, RandomIcon(slot));
				}
				next[reel] = kept.ToArray();
			}
			return next;
		}

		/// <summary>The members of a spin's result: line numbers with their wild or virus, and the feature keys (fallings with their steps).</summary>
		private static string Carried(JObject result)
		{
			var names = new List<string>();
			foreach (var member in result.Properties())
			{
				string name = member.Name;
				if (member.Value is JObject)
				{
					name += string.Concat(((JObject)member.Value).Properties().Where(k => k.Value is JObject).Select(k => "+" + k.Name));
				}
				else if (name == "fallings")
				{
					name += "[" + string.Join(" ", member.Value.Select(step => string.Join("+", ((JObject)step["lines"]).Properties().Select(k => k.Name)) + (step["wild_replaced"] != null ? "+wild_replaced" : string.Empty))) + "]";
				}
				names.Add(name);
			}
			return string.Join(",", names);
		}

		/// <summary>The cheat's next spin (cheat/index name=special_mechanic): a board that carries the slot's feature where random reels alone may not.</summary>
		private static void ForceFeature(int[][] board, int slot)
		{
			switch (slot)
			{
				case 6:
				case 12:
					// Christmas doors / Beerfest barrels: three icons 13 start the pick (bonus/special).
					board[0][0] = 13;
					board[2][1] = 13;
					board[4][2] = 13;
					break;
				case 7:
					// NFL: a run of 5s from the right on line 1 only.
					board[0][1] = 8;
					board[1][1] = 7;
					board[2][1] = 5;
					board[3][1] = 5;
					board[4][1] = 5;
					break;
				case 8:
				case 9:
					// Valentine / Patrick: a wild in a run of 4s from the left on line 1.
					board[0][1] = 4;
					board[1][1] = 0;
					board[2][1] = 4;
					break;
				case 13:
					// Zombie: a run of 2s on line 1, which the virus keeps a run whatever it turns them into.
					board[0][1] = 2;
					board[1][1] = 2;
					board[2][1] = 2;
					break;
				case 10:
					// Pirates: a run of 3s on line 1 and a wild on the top row to shoot the next icon.
					board[0][1] = 3;
					board[1][1] = 3;
					board[2][1] = 6;
					board[3][1] = 8;
					board[4][0] = 0;
					break;
			}
		}

		private JObject Spin(Call call)
		{
			var p = call.Player;
			FollowSlotHint(p);
			p.Bonus = null;
			p.Risk = null;
			p.SpecialIcons = 0;
			int slot = p.Slot;
			int bet = call.IntArg("bet");
			int lines = Math.Min(call.IntArg("lines"), p.MaxLines);
			if (bet <= 0 || lines <= 0)
			{
				throw new ServerFailure("wrong bet");
			}
			int totalBet = bet * lines;
			bool free = p.FreeSpins > 0;
			int boost = 1;
			if (free)
			{
				p.FreeSpins--;
			}
			else if (p.ActiveBooster.Length > 0 && p.Boosters[p.BoosterMultiplier - 2] > 0)
			{
				boost = p.BoosterMultiplier;
				p.Boosters[boost - 2]--;
				p.AchievementCounters[0]++;
			}
			else
			{
				if (p.Balance < totalBet)
				{
					throw new ServerFailure("not enough coins");
				}
				p.Balance -= totalBet;
			}
			if (p.ActiveBooster.Length > 0 && p.Boosters[p.BoosterMultiplier - 2] == 0)
			{
				p.ActiveBooster = string.Empty;
			}
			p.LastBet = bet;
			p.LastLines = lines;
			p.AchievementCounters[1]++;
			if (bet >= p.MaxBet && lines >= p.MaxLines)
			{
				p.AchievementCounters[5]++;
			}
			p.SlotsPlayed.Add(slot);

			bool special = p.ForceSpecial;
			p.ForceSpecial = false;
			int[][] board;
			if (NextReels.Count > 0)
			{
				board = Copy(NextReels.Dequeue());
			}
			else
			{
				board = RandomBoard(slot);
			}
			if (p.ForceRisk)
			{
				// The risk cheat (cheat/index name=risk_game): a win on line 1, which the double-up then offers.
				p.ForceRisk = false;
				board[0][1] = board[1][1] = board[2][1] = 9;
			}
			var data = new JObject();
			var result = new JObject();
			var bonuses = new JObject { { "scatter", false }, { "free_spins", 0 } };
			int[][] rails = board;
			long coins = 0;
			if (special)
			{
				ForceFeature(board, slot);
			}

			if (slot == 10)
			{
				// Cascades: each winning step is shown, its winning icons removed and refilled; the
				// step multiplier grows by one per fall.
				var fallings = new JArray();
				for (int step = 0; step < 8; step++)
				{
					// A wild on the board may shoot one plain icon and turn it wild (result/fallings[i]/wild_replaced).
					JObject replaced = null;
					if (CountIcon(rails, 0) > 0 && (special || Chance(0.3)))
					{
						rails = Copy(rails);
						int reel = step == 0 && special ? 2 : Roll(0, 4);
						int row = step == 0 && special ? 1 : Roll(0, 2);
						if (rails[reel][row] != 0)
						{
							replaced = new JObject { { "icon", rails[reel][row] }, { "line", row }, { "rail", reel } };
							rails[reel][row] = 0;
						}
						special = false;
					}
					var wins = Evaluate(rails, lines, bet, false);
					if (wins.Count == 0 && replaced == null)
					{
						break;
					}
					var lineObject = new JObject();
					foreach (var win in wins)
					{
						long lineCoins = win.Coins * Math.Min(step + 1, 5) * boost;
						coins += lineCoins;
						lineObject[win.Line.ToString()] = LineJson(win, lineCoins);
					}
					var falling = new JObject { { "rails", Grid(rails) }, { "lines", lineObject } };
					if (replaced != null)
					{
						falling["wild_replaced"] = replaced;
					}
					fallings.Add(falling);
					if (wins.Count == 0)
					{
						break;
					}
					rails = Collapse(rails, wins, slot);
				}
				if (fallings.Count > 0)
				{
					result["fallings"] = fallings;
				}
			}
			else
			{
				JToken before = null;
				if (slot == 1 && (special || Chance(0.1)))
				{
					// Farraoh: ghost icons show on the reels, then turn into wilds.
					var ghosts = new JObject();
					rails = Copy(board);
					int count = Roll(1, 2);
					for (int i = 0; i < count; i++)
					{
						int reel = Roll(0, 4);
						int row = Roll(0, 2);
						ghosts[reel.ToString()] = row;
						rails[reel][row] = 0;
					}
					bonuses["ghost_icons"] = ghosts;
				}
				else if ((slot == 2 || slot == 4 || slot == 5) && (special || ((CountIcon(board, 0) > 0 || (slot == 5 && CountIcon(board, 13) > 0)) && Chance(0.5))))
				{
					// Respins: wilds (and Miami's gangster 13) stay, the other cells spin again.
					var spins = new JArray();
					var current = board;
					if (CountIcon(current, 0) == 0)
					{
						current[Roll(0, 4)][Roll(0, 2)] = 0;
					}
					int respins = Roll(1, 2);
					for (int i = 0; i < respins; i++)
					{
						spins.Add(Grid(current));
						var next = Copy(current);
						for (int reel = 0; reel < 5; reel++)
						{
							for (int row = 0; row < 3; row++)
							{
								if (next[reel][row] != 0 && next[reel][row] != 13)
								{
									next[reel][row] = RandomIcon(slot);
								}
							}
						}
						current = next;
					}
					rails = current;
					before = spins;
				}
				else if (slot == 3 && (special || Chance(0.08)))
				{
					// Dinner: the reels stop on the ice-cream board, where one reel is all ice creams (8), and that reel turns wild.
					int reel = Roll(1, 3);
					board[reel] = new[] { 8, 8, 8 };
					result["ice_creams"] = Grid(board);
					rails = Copy(board);
					rails[reel] = new[] { 0, 0, 0 };
				}
				else if (slot == 11 && (special || CountIcon(board, 13) > 0 || (free && CountIcon(board, 14) > 0)))
				{
					// Camelot: one grid under result/spins. Excalibur (13) makes a respin that turns
					// some cells wild; shields (14) show during free spins.
					bool sword = special || (CountIcon(board, 13) > 0 && Chance(0.35));
					if (sword || (free && CountIcon(board, 14) > 0))
					{
						if (sword && CountIcon(board, 13) == 0)
						{
							board[2][1] = 13;
						}
						rails = Copy(board);
						int count = sword ? Roll(2, 4) : 0;
						for (int i = 0; i < count; i++)
						{
							int reel = Roll(0, 4);
							int row = Roll(0, 2);
							if (rails[reel][row] != 13)
							{
								rails[reel][row] = 0;
							}
						}
						// During free spins the shields turn into wilds.
						for (int reel = 0; reel < 5 && free; reel++)
						{
							for (int row = 0; row < 3; row++)
							{
								if (rails[reel][row] == 14)
								{
									rails[reel][row] = 0;
								}
							}
						}
						before = Grid(board);
					}
				}
				else if (slot == 13 && (special || Chance(0.15)))
				{
					// Zombie: the virus turns every icon of one kind into another.
					rails = Copy(board);
					int from = Roll(1, 9);
					int to = Chance(0.3) ? 0 : Roll(1, 9);
					for (int reel = 0; reel < 5; reel++)
					{
						for (int row = 0; row < 3; row++)
						{
							if (rails[reel][row] == from)
							{
								rails[reel][row] = to;
							}
						}
					}
					before = Grid(board);
				}

				foreach (var win in Evaluate(rails, lines, bet, slot == 7))
				{
					long lineCoins = win.Coins * boost;
					var json = LineJson(win, lineCoins);
					if ((slot == 8 || slot == 9) && win.Wild)
					{
						long wild = lineCoins * Roll(2, 3);
						json["wild"] = new JObject { { "coins", Clamp(wild) } };
						lineCoins = wild;
					}
					if (slot == 13 && before != null && (special || Chance(0.5)))
					{
						int multiplier = Roll(2, 3);
						lineCoins *= multiplier;
						json["virus"] = new JObject { { "multiplier", multiplier }, { "coins", Clamp(lineCoins) } };
					}
					coins += lineCoins;
					result[win.Line.ToString()] = json;
				}
				if (before != null)
				{
					result["spins"] = before;
				}
			}

			// Scatters give free spins, bonus icons start the bonus game, doors/barrels the pick.
			if (CountIcon(rails, 11) >= 3 || p.ForceFreeSpins)
			{
				p.FreeSpins += 10;
				bonuses["scatter"] = true;
				bonuses["free_spins"] = 10;
			}
			p.ForceFreeSpins = false;
			if (CountIcon(rails, 12) >= 3 || p.ForceBonus)
			{
				p.Bonus = new BonusGame { Slot = slot, TotalBet = totalBet };
				p.AchievementCounters[7]++;
			}
			p.ForceBonus = false;
			long prize = 0;
			if ((slot == 6 || slot == 12) && CountIcon(rails, 13) >= 3)
			{
				// The door or barrel the player opens pays with this spin, in its balance and last win; bonus/special tells the multiplier.
				p.SpecialIcons = CountIcon(rails, 13);
				p.SpecialWin = Roll(2, 10);
				prize = (long)p.SpecialWin * totalBet;
			}

			p.Balance += coins + prize;
			p.LastWin = coins + prize;
			if (coins > (long)totalBet * 5)
			{
				p.AchievementCounters[2]++;
			}
			int points = Math.Max(1, totalBet / 10);
			int levelReward = p.AddPoints(points);
			if (coins > 0 && !free && p.FreeSpins == 0 && p.Bonus == null)
			{
				p.Risk = new RiskState { Pot = coins };
			}
			Achievements.Check(p);
			var earned = new List<int>(p.PendingAchievements);
			p.PendingAchievements.Clear();

			data["rails"] = Grid(rails);
			data["result"] = result;
			data["coins"] = Clamp(coins);
			data["points"] = points;
			data["level"] = p.Level;
			data["next_level"] = new JObject { { "points", Clamp(p.NextLevelPoints) } };
			data["Balance"] = Clamp(p.Balance);
			data["bonuses"] = bonuses;
			data["used_booster"] = boost > 1;
			data["user_status"] = UserStatus(p, true, levelReward > 0, levelReward, earned);
			// The console tells what the reels show and which of the slot's features the reply carries.
			Say("spin slot " + slot + ": rails " + Grid(rails).ToString(Newtonsoft.Json.Formatting.None) + " win " + coins + " result " + Carried(result)
				+ (bonuses["ghost_icons"] != null ? " ghost_icons " + bonuses["ghost_icons"].ToString(Newtonsoft.Json.Formatting.None) : string.Empty));
			return data;
		}
	}
}
