// Game-server stand-in: the in-memory players, the level and bet tables, and the user_status
// block (server_api.md §5.1) built from a player's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class Player
	{
		public int Id;
		/// <summary>udid of guest / Game Center logins (md5 of the device id + salt).</summary>
		public string Udid;
		public string FacebookId;
		public string AccountType;
		public string Locale = "eng";
		public string DeviceToken;
		public string Nonce;
		/// <summary>When the nonce was dealt; SessionSeconds counts from here.</summary>
		public DateTime NonceTime;
		/// <summary>User hashes the token may carry (udid, md5 of the Facebook id).</summary>
		public HashSet<string> Hashes = new HashSet<string>();
		public bool IsNew = true;
		public DateTime Created;

		public long Balance = 50000;
		public int Gems = 10;
		public long Points;
		public int Level = 1;
		public int LastBet;
		public int LastLines;
		public long LastWin;
		/// <summary>Free spins left; reported under the current slot's key.</summary>
		public int FreeSpins;
		/// <summary>Boosters x2, x3, x4, x5.</summary>
		public int[] Boosters = { 2, 2, 2, 2 };
		/// <summary>"x2".."x5" while a booster is switched on, else "".</summary>
		public string ActiveBooster = string.Empty;
		/// <summary>Current slot id (1..13), from user/slot or the slot the client last loaded.</summary>
		public int Slot = 1;
		public int SlotHintSeen;
		public HashSet<int> BoughtSlots = new HashSet<int>();
		public Dictionary<int, DateTime> TmpSlots = new Dictionary<int, DateTime>();
		public HashSet<int> SlotsPlayed = new HashSet<int>();

		public DateTime PeriodicNextAt;
		public DateTime DailyNextAt;
		public DateTime LastDailyAt;
		public int DailyStreak;
		/// <summary>Paid wheel bought with shop/change: 0 none, 1 single, 3 the x3 wheel.</summary>
		public int DailyPaid;

		public RiskState Risk;
		public BonusGame Bonus;
		/// <summary>Icons 13 of the last Christmas/Beerfest spin, for bonus/special (0 = none), and the prize that spin drew and paid, in total bets.</summary>
		public int SpecialIcons;
		public int SpecialWin;
		public List<string> Cards = new List<string> { "h10", "sK", "d7", "cA" };

		public int[] AchievementCounters = new int[9];
		public HashSet<int> AchievementsDone = new HashSet<int>();
		public List<int> PendingAchievements = new List<int>();

		public Dictionary<int, string> Gifts = new Dictionary<int, string>();
		public int NextGiftId = 1;
		public Dictionary<string, DateTime> GiftsSent = new Dictionary<string, DateTime>();
		public HashSet<string> Invoiced = new HashSet<string>();
		public List<string> Feedback = new List<string>();
		public HashSet<string> Orders = new HashSet<string>();

		// Set by cheats: the next spin forces these.
		public bool ForceBonus;
		public bool ForceSpecial;
		public bool ForceFreeSpins;
		public bool ForceRisk;

		public int MaxBet { get { return Levels.MaxBet(Level); } }
		public int MaxLines { get { return Levels.MaxLines; } }
		public long NextLevelPoints { get { return Levels.Threshold(Level); } }

		public int BoosterMultiplier
		{
			get { return ActiveBooster.Length == 2 ? ActiveBooster[1] - '0' : 1; }
		}

		public List<int> UnlockedSlots(DateTime now)
		{
			var list = new List<int>();
			for (int slot = 1; slot <= 13; slot++)
			{
				if (Level >= Levels.SlotLevels[slot - 1] || BoughtSlots.Contains(slot))
				{
					list.Add(slot);
				}
			}
			return list;
		}

		public Dictionary<int, int> TemporarySlots(DateTime now)
		{
			var result = new Dictionary<int, int>();
			foreach (var pair in TmpSlots)
			{
				if (pair.Value > now)
				{
					result[pair.Key] = (int)(pair.Value - now).TotalSeconds;
				}
			}
			return result;
		}

		/// <summary>Adds XP; returns the coins of the level-ups it caused (0 when none).</summary>
		public int AddPoints(long points)
		{
			Points += points;
			int reward = 0;
			while (Level < Levels.Thresholds.Length && Points >= Levels.Threshold(Level))
			{
				Level++;
				reward += Levels.LevelReward(Level);
				Boosters[0]++;
			}
			Balance += reward;
			return reward;
		}
	}

	public class RiskState
	{
		public long Pot;
		public int Guesses;
	}

	public class PlayerStore
	{
		private readonly List<Player> _players = new List<Player>();
		private int _nextId = 1001;

		public List<Player> All
		{
			get
			{
				lock (_players)
				{
					return new List<Player>(_players);
				}
			}
		}

		public Player Get(int id)
		{
			lock (_players)
			{
				return _players.FirstOrDefault(p => p.Id == id);
			}
		}

		public Player ByUdid(string udid)
		{
			lock (_players)
			{
				return _players.FirstOrDefault(p => p.Udid == udid);
			}
		}

		public Player ByFacebook(string facebookId)
		{
			lock (_players)
			{
				return _players.FirstOrDefault(p => p.FacebookId != null && p.FacebookId == facebookId);
			}
		}

		/// <summary>Coins a new player starts with.</summary>
		public long StartBalance = 50000;

		/// <summary>Adds a new player with the next free id.</summary>
		public Player Create()
		{
			lock (_players)
			{
				var player = new Player { Id = _nextId++, Balance = StartBalance };
				_players.Add(player);
				return player;
			}
		}
	}

	public static class Levels
	{
		/// <summary>Cumulative XP at the start of each level (level L starts at Thresholds[L-1]), as UserData.PreviousLevels.</summary>
		public static readonly long[] Thresholds =
		{
			0, 125, 625, 2500, 7000, 17000, 23000, 36500, 70250, 126500, 246500, 290250, 355875, 487125,
			732125, 1152125, 1242125, 1377125, 1627125, 2067125, 2787125, 2933375, 3152750, 3546500, 4221500,
			5301500, 5492750, 5779625, 6285875, 7140875, 8490875, 8738375, 9109625, 9784625, 10954625,
			12844625, 13182125, 13688375, 14588375, 16118375, 18548375, 18998375, 19673375, 20939000,
			23189000, 26901500, 27576500, 28589000, 30417125, 33567125, 38629625, 39529625, 40879625,
			43410875, 47910875, 55335875, 56685875, 58710875, 62367125, 68667125, 78792125, 80592125,
			83292125, 88073375, 96173375, 108998375, 111248375, 114623375, 120810875, 131610875, 149160875,
			152535875, 157598375, 166598375, 181898375, 206198375, 210698375, 217448375, 230104625,
			252604625, 289729625, 296479625, 306604625, 324885875, 356385875, 407010875, 416010875,
			429510875, 453417125, 493917125, 558042125, 569292125, 586167125, 617104625, 671104625,
			758854625, 774604625, 798229625, 840417125, 912417125, 1027167125
		};

		/// <summary>The client's bet ladder (SlotBase); a max bet must be one of these.</summary>
		public static readonly int[] BetList =
		{
			5, 6, 7, 8, 9, 10, 12, 15, 20, 25, 30, 35, 40, 45, 50, 55, 57, 60, 65, 70, 75, 77, 80, 85, 90, 95,
			100, 105, 110, 115, 120, 130, 140, 145, 150, 160, 170, 180, 190, 200, 210, 220, 225, 250, 275, 300,
			325, 350, 375, 400, 450, 500, 550, 600, 650, 700, 750, 800, 850, 900, 950, 1000, 1100, 1200, 1300,
			1500, 1600, 1700, 1800, 2000, 2250, 2500, 2750, 3000, 3250, 3500, 3750, 4000, 4250, 4500, 4750, 5000
		};

		/// <summary>Level at which slot id 1..13 unlocks.</summary>
		public static readonly int[] SlotLevels = { 1, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24 };

		public const int MaxLines = 20;

		public static readonly string[] SlotNames =
		{
			"farraoh", "odissey", "dinner", "west", "miami", "christmas", "nfl", "valentine", "patrick",
			"pirates", "camelot", "beerfest", "zombie"
		};

		/// <summary>Number of bonus stages (bonus_game bundles) per slot id 1..13.</summary>
		public static readonly int[] BonusStages = { 3, 2, 1, 3, 3, 3, 3, 1, 1, 3, 1, 1, 1 };

		/// <summary>The user_status/games key that starts each slot's bonus game (server_api.md §7).</summary>
		public static readonly string[] GameKeys =
		{
			"bonus", "match", "bonus", "bonus", "miami", "xmasgen", "nfl", "valentin", "patrick", "bonus",
			"camelot", "beergen", "zombie"
		};

		public static long Threshold(int level)
		{
			return Thresholds[Math.Min(level, Thresholds.Length - 1)];
		}

		public static int MaxBet(int level)
		{
			return BetList[Math.Min(5 + 2 * (level - 1), BetList.Length - 1)];
		}

		public static int LevelReward(int level)
		{
			return 500 * level;
		}

		/// <summary>Slot id (1..13) of a slot or scene name, 0 when unknown.</summary>
		public static int SlotId(string name)
		{
			for (int i = 0; i < SlotNames.Length; i++)
			{
				if (string.Equals(SlotNames[i], name, StringComparison.OrdinalIgnoreCase))
				{
					return i + 1;
				}
			}
			return 0;
		}
	}

	public partial class Server
	{
		/// <summary>
		/// The user_status block. freeSpinsObject: spin replies read free_spins as {"slot": n},
		/// the login and user/status replies read it as an Int.
		/// </summary>
		public JObject UserStatus(Player p, bool freeSpinsObject = true, bool levelUp = false, int levelReward = 0, List<int> achievements = null)
		{
			var now = Now;
			var slots = new JArray();
			foreach (int slot in p.UnlockedSlots(now))
			{
				slots.Add(slot);
			}
			var tmpSlots = new JObject();
			foreach (var pair in p.TemporarySlots(now))
			{
				tmpSlots[pair.Key.ToString()] = pair.Value;
			}
			JToken freeSpins;
			if (freeSpinsObject)
			{
				var byslot = new JObject();
				for (int slot = 1; slot <= 13; slot++)
				{
					byslot[slot.ToString()] = slot == p.Slot ? p.FreeSpins : 0;
				}
				freeSpins = byslot;
			}
			else
			{
				freeSpins = p.FreeSpins;
			}
			var achieved = new JArray();
			if (achievements != null)
			{
				foreach (int id in achievements)
				{
					achieved.Add(new JObject { { "id", id }, { "bonus", Achievements.Bonus(id) } });
				}
			}
			int dailyLeft = Math.Max(0, (int)Math.Ceiling((p.DailyNextAt - now).TotalSeconds));
			int periodicLeft = Math.Max(0, (int)Math.Ceiling((p.PeriodicNextAt - now).TotalSeconds));
			return new JObject
			{
				{ "balance", Clamp(p.Balance) },
				{ "points", Clamp(p.Points) },
				{ "level", p.Level },
				{ "gems", p.Gems },
				{ "slot", p.Slot },
				{ "slots", slots },
				{ "tmp_slots", tmpSlots },
				{ "last_win", Clamp(p.LastWin) },
				{ "free_spins", freeSpins },
				{ "booster", new JObject
					{
						{ "active", p.ActiveBooster.Length > 0 ? (JToken)p.ActiveBooster : false },
						{ "available", new JObject { { "x2", p.Boosters[0] }, { "x3", p.Boosters[1] }, { "x4", p.Boosters[2] }, { "x5", p.Boosters[3] } } }
					}
				},
				{ "bet", new JObject { { "last", p.LastBet }, { "max", p.MaxBet } } },
				{ "lines", new JObject { { "last", p.LastLines > 0 ? p.LastLines : p.MaxLines }, { "max", p.MaxLines } } },
				{ "next_level", new JObject { { "points", Clamp(p.NextLevelPoints) }, { "achieved", levelUp } } },
				{ "current_level", new JObject { { "points", Clamp(Levels.Threshold(p.Level - 1)) } } },
				{ "bonuses", new JObject
					{
						{ "periodic", new JObject { { "time_left", periodicLeft } } },
						{ "level_achieved", levelReward },
						{ "daily", new JObject { { "time", 86400 }, { "time_left", dailyLeft }, { "multiplier", Math.Max(1, p.DailyStreak) }, { "paid", p.DailyPaid > 0 } } },
						{ "consecutive", new JObject { { "number", NextStreak(p) }, { "is_new", dailyLeft == 0 } } }
					}
				},
				{ "games", Games(p) },
				{ "achievements", achieved },
				{ "fb_connect", p.FacebookId != null }
			};
		}

		/// <summary>The games block: risk, every slot's bonus key, and the bonus-stage details.</summary>
		private JObject Games(Player p)
		{
			var games = new JObject();
			var cards = new JArray();
			foreach (string card in p.Cards.Skip(Math.Max(0, p.Cards.Count - 4)))
			{
				cards.Add(card);
			}
			games["risk"] = new JObject
			{
				{ "available", p.Risk != null && p.Risk.Pot > 0 && p.Risk.Guesses < 4 },
				{ "balance", Clamp(p.Risk != null ? p.Risk.Pot : 0) },
				{ "cards", cards }
			};
			foreach (string key in Levels.GameKeys.Distinct())
			{
				games[key] = new JObject { { "available", false } };
			}
			var bonus = p.Bonus;
			if (bonus != null && !bonus.Over)
			{
				games[Levels.GameKeys[bonus.Slot - 1]]["available"] = true;
			}
			var match = (JObject)games["match"];
			int[] opened = bonus != null && bonus.Slot == 2 ? bonus.Opened : new int[3];
			match["opened"] = new JObject { { "1", opened[0] }, { "2", opened[1] }, { "3", opened[2] } };
			match["next_step"] = bonus != null && bonus.Slot == 2 && bonus.Stage > 1 ? 1 : 0;
			match["multipliers"] = new JArray(bonus != null && bonus.Others != null && bonus.Others.Length >= 2 ? bonus.Others.Take(2).ToArray() : new[] { 2, 3 });
			bool ours = bonus != null;
			games["valentin"]["multiplier"] = ours && bonus.Slot == 8 ? bonus.Multiplier : 1;
			var patrick = (JObject)games["patrick"];
			patrick["balance"] = ours && bonus.Slot == 9 ? Clamp(bonus.Total) : 0;
			patrick["multiplier"] = ours && bonus.Slot == 9 ? Math.Max(1, bonus.Multiplier) : 1;
			patrick["picks"] = ours && bonus.Slot == 9 ? bonus.Picks : 0;
			var zombie = (JObject)games["zombie"];
			zombie["balance"] = ours && bonus.Slot == 13 ? bonus.Units : 0;
			zombie["multiplier"] = 1;
			zombie["next_step"] = ours && bonus.Slot == 13 ? bonus.NextStep : 0;
			return games;
		}

		/// <summary>The streak day the next daily spin would count (1-based, at most 5).</summary>
		private int NextStreak(Player p)
		{
			if (p.DailyStreak == 0)
			{
				return 1;
			}
			var now = Now;
			if (now < p.DailyNextAt)
			{
				return p.DailyStreak;
			}
			return now - p.LastDailyAt < TimeSpan.FromHours(48) ? Math.Min(5, p.DailyStreak + 1) : 1;
		}
	}

	/// <summary>Achievements: 9 types x 3 levels; id = 3 * type + level + 1 (1..27).</summary>
	public static class Achievements
	{
		// Counters: 0 boosters used, 1 spins, 2 big wins, 3 level, 4 gifts sent and invites,
		// 5 max-bet spins, 6 risk guesses, 7 bonus games, 8 slots played.
		// The values of each level are those of the client's own table (AchievementsManager.AchievementsList), which its popup shows.
		public static readonly int[,] Values =
		{
			{ 10, 50, 500 }, { 50, 1000, 50000 }, { 2500, 50000, 1000000 }, { 10, 100, 1000 }, { 15, 100, 1000 },
			{ 50, 250, 5000 }, { 5, 100, 1000 }, { 25, 250, 5000 }, { 2, 5, 25 }
		};

		/// <summary>The coins of each level, as the client's table has them (the popup shows them and adds them to the balance).</summary>
		public static readonly int[,] Coins =
		{
			{ 1000, 5000, 10000 }, { 100, 1000, 10000 }, { 500, 2500, 10000 }, { 200, 1000, 5000 }, { 200, 1000, 5000 },
			{ 500, 2000, 10000 }, { 500, 2500, 10000 }, { 250, 1500, 4000 }, { 300, 1500, 15000 }
		};

		public static int Bonus(int id)
		{
			return Coins[(id - 1) / 3, (id - 1) % 3];
		}

		/// <summary>Marks newly reached achievements, queues them for the next spin reply and pays their bonus.</summary>
		public static void Check(Player p)
		{
			p.AchievementCounters[3] = p.Level;
			p.AchievementCounters[8] = p.SlotsPlayed.Count;
			for (int type = 0; type < 9; type++)
			{
				for (int level = 0; level < 3; level++)
				{
					int id = type * 3 + level + 1;
					if (p.AchievementCounters[type] >= Values[type, level] && p.AchievementsDone.Add(id))
					{
						p.PendingAchievements.Add(id);
						p.Balance += Bonus(id);
					}
				}
			}
		}

		/// <summary>Each entry carries the type's whole progress: the client shows it against the next level's value.</summary>
		public static JArray List(Player p)
		{
			var list = new JArray();
			for (int type = 0; type < 9; type++)
			{
				for (int level = 0; level < 3; level++)
				{
					list.Add(new JObject
					{
						{ "achieved", p.AchievementCounters[type] },
						{ "value", Values[type, level] },
						{ "bonus", Bonus(type * 3 + level + 1) }
					});
				}
			}
			return list;
		}
	}
}
