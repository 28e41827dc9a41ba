/*
 * Copies player state from server JSON into static fields. UserStatus.Parse fills UserStatus's own
 * fields from a status node. ParseTemp takes a whole reply, caches it in UserData.LastUserStatus
 * and spreads its user_status and statistics values over UserData and DailyBonusController, and it
 * may also queue a booster request on the shared network queue. A key that is absent reads as zero
 * or false through SimpleJSON's As accessors, so a partial reply leaves zeros rather than
 * throwing.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

using System.Linq;
using Random = UnityEngine.Random;

	public static class UserStatus
	{
		//Points
		public static int Points;
		//Level of user
		public static int Level;
		//Index of last open
		public static int Slot;
        /// <summary>
        /// A new list is built on every Parse, holding the slots array in reply order.
        /// </summary>
        public static List<int> Slots;
		//LastWin
		public static int LastWin;
		//FreeSpins
		public static List<int> FreeSpins;
		//Booster was activated flag
		public static bool BoosterActive;
		//Boosters
		public static int X2Boosters;
		public static int X3Boosters;
		public static int X4Boosters;
		public static int X5Boosters;
		public static int Balance;
		public static int LastBet;
		public static int MaxBet;
		public static int LastLines;
		public static int MaxLines;
		//Next level
		public static int NextLevelPoints;
		public static bool NextLevelAchieved;
		//CurrentLevel
		public static int CurrentLevelPoints;
		//FacebookConnected
		public static bool FacebookConnect;

		public static void Parse(JSONNode statusNode)
		{
			Points = statusNode["points"].AsInt;
			Level = statusNode["level"].AsInt;
			Slot = statusNode["slot"].AsInt;
            Slots = new List<int>();
            for (int i = 0; i < statusNode["slots"].AsArray.Count; i++)
		    {
                Slots.Add(statusNode["slots"][i].AsInt);
		    }
			LastWin = statusNode["last_win"].AsInt;
			FreeSpins = new List<int>();
			// free_spins is read as an object keyed "1", "2" and so on, not as an array. With
			// three children, keys "1" to "3" go to indices 0 to 2. The keys must run
			// consecutively from 1, because a missing key in that range reads as 0.
			for (int i = 1; i <= statusNode["free_spins"].Childs.Count(); i++)
			{
				FreeSpins.Add(statusNode["free_spins"][i.ToString(CultureInfo.InvariantCulture)].AsInt);
			}
			BoosterActive = statusNode["booster"]["active"].AsBool;
			X2Boosters = statusNode["booster"]["available"]["x2"].AsInt;
			X3Boosters = statusNode["booster"]["available"]["x3"].AsInt;
			X4Boosters = statusNode["booster"]["available"]["x4"].AsInt;
			X5Boosters = statusNode["booster"]["available"]["x5"].AsInt;
			Balance = statusNode["balance"].AsInt;
			LastBet = statusNode["bet"]["last"].AsInt;
			MaxBet = statusNode["bet"]["max"].AsInt;
			LastLines = statusNode["lines"]["last"].AsInt;
			MaxLines = statusNode["lines"]["max"].AsInt;
			NextLevelPoints = statusNode["next_level"]["points"].AsInt;
			NextLevelAchieved = statusNode["next_level"]["achieved"].AsBool;
			CurrentLevelPoints = statusNode["current_level"]["points"].AsInt;
			FacebookConnect = statusNode["fb_connect"].AsBool;
		}

        /// <summary>
        /// Unlike Parse, this writes into UserData and other controllers rather than into
        /// UserStatus's own fields, and it expects the full reply with the data wrapper.
        /// </summary>
        public static void ParseTemp(JSONNode requestResult)
		{

		    UserData.LastUserStatus = requestResult;
			UserData.BoosterX2 = requestResult["data"]["user_status"]["booster"]["available"]["x2"].AsInt;
			UserData.BoosterX3 = requestResult["data"]["user_status"]["booster"]["available"]["x3"].AsInt;
			UserData.BoosterX4 = requestResult["data"]["user_status"]["booster"]["available"]["x4"].AsInt;
			UserData.BoosterX5 = requestResult["data"]["user_status"]["booster"]["available"]["x5"].AsInt;

            var oldFS = UserData.FreeSpins;
			UserData.FreeSpins = requestResult["data"]["user_status"]["free_spins"].AsInt;
		    // If free spins rise from zero, NewFreeSpins is the increase. If they rise from a
		    // non-zero count, it is one more than the increase, so 3 to 8 gives 6. When the count
		    // does not rise, NewFreeSpins keeps its earlier value.
		    var deltaFS = UserData.FreeSpins - oldFS;
		    if (deltaFS > 0 && oldFS == 0)
		    {
		        UserData.NewFreeSpins = deltaFS;
		    } else if (deltaFS > 0 && oldFS != 0)
		    {
		        UserData.NewFreeSpins = deltaFS + 1;
		    }

		    // This only sets FreeSpinsActive and never clears it, so a count of zero leaves an
		    // earlier true in place.
		    if (UserData.FreeSpins > 0)
			{
				UserData.FreeSpinsActive = true;
			}
			UserData.Maxbet = requestResult["data"]["user_status"]["bet"]["max"].AsInt;
			UserData.Maxlines = requestResult["data"]["user_status"]["lines"]["max"].AsInt;
			// Lines always starts at the maximum, whatever the last lines value in the reply.
			UserData.Lines = UserData.Maxlines;
			UserData.Bet = requestResult["data"]["user_status"]["bet"]["last"].AsInt;
			// A last bet of zero falls back to the first entry of SlotBase.BetList.
			if (UserData.Bet == 0)
			{
				UserData.Bet = SlotBase.BetList[0];
			}

			if (requestResult["data"]["user_status"]["booster"]["active"].AsBool)
			{
				// When the reply reports an active booster, a bonus/switchBooster request carrying
				// that value is added to NetworkRequests.GlobalNetQueue. It runs later through the
				// queue, after this method has returned.
				var request = new NetworkRequestEvent(true, "bonus/switchBooster", new string[] { "booster=" + (string)requestResult["data"]["user_status"]["booster"]["active"] });
				NetworkRequests.GlobalNetQueue.AddEvent(request);
			}
			UserData.BoosterActivate = string.Empty;
			UserData.Balance = requestResult["data"]["user_status"]["balance"].AsInt;
			UserData.Split = requestResult["data"]["statistics"]["split"].AsInt;
			UserData.Points = requestResult["data"]["user_status"]["points"].AsInt;
			UserData.PointsTolvlup = requestResult["data"]["user_status"]["next_level"]["points"].AsInt;
			UserData.Gems = requestResult["data"]["user_status"]["gems"].AsInt;
			UserData.Level = requestResult["data"]["user_status"]["level"].AsInt;
			UserData.BonusTimer = requestResult["data"]["user_status"]["bonuses"]["periodic"]["time_left"].AsInt;
			UserData.PreviousSlots = new List<int>();
			for (int i = 0; i < requestResult["data"]["user_status"]["slots"].Count; i++)
			{
				UserData.PreviousSlots.Add(requestResult["data"]["user_status"]["slots"][i].AsInt);
            }

            UserData.TmpSlots = new List<int>();
            // The slot numbers are the keys of tmp_slots, not its values. Convert.ToInt32 throws
            // on a key that is not numeric.
            if (requestResult["data"]["user_status"]["tmp_slots"] != null)
            {
                var tmpslots = requestResult["data"]["user_status"]["tmp_slots"].Keys.ToList();
                for (int i = 0; i < tmpslots.Count; i++)
                {
                    UserData.TmpSlots.Add(Convert.ToInt32(tmpslots[i]));
                }
            }

            UserData.LastBet = requestResult["data"]["user_status"]["bet"]["last"].AsInt;
			UserData.LastLines = requestResult["data"]["user_status"]["lines"]["last"].AsInt;
			DailyBonusController.Time = requestResult["data"]["user_status"]["bonuses"]["daily"]["time"].AsInt;
			DailyBonusController.TimeLeft = requestResult["data"]["user_status"]["bonuses"]["daily"]["time_left"].AsInt;
			DailyBonusController.Multiplier = requestResult["data"]["user_status"]["bonuses"]["daily"]["multiplier"].AsInt;
			DailyBonusController.Paid = requestResult["data"]["user_status"]["bonuses"]["daily"]["paid"].AsBool;
			// The reply counts consecutive days from 1 and this stores them from 0, so day 1 is
			// stored as 0.
			DailyBonusController.DayNumber = requestResult["data"]["user_status"]["bonuses"]["consecutive"]["number"].AsInt - 1;
			DailyBonusController.IsNew = requestResult["data"]["user_status"]["bonuses"]["consecutive"]["is_new"].AsBool;
			// Records the local clock time at which these daily values were read.
			DailyBonusController.OurTime = DateTime.Now;
			// Holds the same slots array that went into PreviousSlots above, this time as an
			// array.
			UserData.Slots = new int[requestResult["data"]["user_status"]["slots"].Count];
			for (int i = 0; i < requestResult["data"]["user_status"]["slots"].Count; i++)
			{
				UserData.Slots[i] = requestResult["data"]["user_status"]["slots"][i].AsInt;
			}

		}
	}

	public static class Bonuses
	{
		//Bonus value
		public static int PeriodicBonus;
		//Time left for this bonus
		public static int PeriodicTimeLeft;
		//Daily bonus time
		public static int DailyTime;
		//Daily bonus playing time left
		public static int DailyTimeLeft;
		//Multiplier for this day
		public static int DailyMultiplier;
		//Bonus paid for this day or not
		public static bool DailyPaid;
		//Day number in consecutive days
		public static int ConsecutiveNumber;
		//New bonus available or not
		public static bool ConsecutiveIsNew;
		//Level achieved
		public static int LevelAchieved;

		public static void Parse(JSONNode bonusesNode)
		{
		}
	}

	public static class Achievements
	{
		public static void Parse(JSONNode achivementsNode)
		{
		}
	}
