/*
 * Turns a server spin response, a SimpleJSON tree rooted at "data", into per-line win arrays, reel
 * grids and respin flags on a SpinResult instance. It also copies the player's balance, level,
 * free spins, boosters, slot list and achievements into the static UserData and
 * AchievementsManager state. Parse serves most slots and branches on SlotManager.CurrentSlot and
 * UserStatus.stage, while ParseNFL, ParsePirates and ParseZombie read other result layouts;
 * ParseUserStatus updates only player state and is the first step of ParseZombie. Parse, ParseNFL
 * and ParsePirates run in one order: user status, line wins, grids, UserData totals and free-spin
 * deltas, slot unlocks, then achievements. Fields a parse does not assign keep the values of an
 * earlier call on the same instance, and the static booster snapshots and LastWin are shared by
 * every instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using SimpleJSON;

/// <summary>
/// Holds one decoded spin. The line-win arrays share one index: entry i of winSquaresQnt,
/// squarePositions, eachLineCoinsWon, audioNumbers, invertStatus and winlineList all describe the
/// same winning line, and each parse allocates them all to totalWinlines before filling them from
/// slot 0 upward.
/// </summary>
public class SpinResult {
	/// <summary>
	/// Read from data.bonuses.scatter by each of the full parses.
	/// </summary>
	public bool scatter { get; private set; }
	public int bonusFreeSpins { get; private set; }
	/// <summary>
	/// Filled only by Parse: a 5-by-1 grid with one value per reel, where -1 marks a reel whose
	/// ghost_icons entry is empty.
	/// </summary>
	public int[,] specialPositions { get; private set; }
	public bool usedBooster { get; private set; }
	/// <summary>
	/// Public and assignable from outside; each full parse resets it to false, and only Parse can
	/// set it back to true, from the respin grids.
	/// </summary>
	public bool Respin;
	/// <summary>
	/// Assigned only inside the CurrentSlot 10 branch of Parse, so for other slots it keeps its
	/// earlier value.
	/// </summary>
	public bool CamelotShields;
	/// <summary>
	/// Taken from data.Balance, except in Parse when SlotManager.CurrentSlot is 11, where
	/// user_status.balance is used instead.
	/// </summary>
	public int coinsGot { get; private set; }
	public int pointsGot { get; private set; }
	
	/// <summary>
	/// Win-line number for each filled entry. In Parse and ParseZombie it is the loop index count1
	/// for array-shaped results and count1 - 1 for keyed results; for example key "3" gives 2.
	/// </summary>
	public int[] winlineList { get; private set; }
	/// <summary>
	/// Number of entries under data.result, less one when a non-empty "spins" entry sits among
	/// them, since that entry is a grid and not a line.
	/// </summary>
	public int totalWinlines { get; private set; }
	/// <summary>
	/// Row i holds the five "positions" values of winning line i, one per reel.
	/// </summary>
	public int[,] squarePositions { get; private set; }
	public int[] eachLineCoinsWon { get; private set; }
	/// <summary>
	/// Filled only by Parse, and only for the valentine and patrick levels when a line carries a
	/// "wild" object; other slots stay 0.
	/// </summary>
	public int[] valentineEachLineCoinsWon { get; private set; }
	/// <summary>
	/// Integer quotient of the wild coins over the plain line coins; 300 wild coins on a 100-coin
	/// line gives 3.
	/// </summary>
	public int[] valentineMultipliers { get; private set; }
	/// <summary>
	/// The "count" value of each winning line; any value of 5 also sets fiveInARow.
	/// </summary>
	public int[] winSquaresQnt { get; private set; }
	/// <summary>
	/// Has a public setter, unlike its neighbours. ParseNFL sets entries to true for lines read
	/// from the 9000 key range and false for the ordinary range; Parse leaves them false.
	/// </summary>
	public bool[] invertStatus { get; set; }
	
	/// <summary>
	/// For each winning line, the distinct icon ids from its "list" array in first-seen order; a
	/// list of 3, 3, 7, 3 yields 3, 7.
	/// </summary>
	public List<int>[] audioNumbers { get; private set; }
	
	/// <summary>
	/// True when at least one winning line in this result has a count of exactly 5; reset to false
	/// before the line loop.
	/// </summary>
	public bool fiveInARow { get; private set; }
	
	/// <summary>
	/// Reel grid indexed [reel, row]. Parse, ParseNFL and ParseZombie allocate 5 by 5 and fill rows
	/// 0 to 3, so row 4 stays 0; ParsePirates allocates 5 by 3.
	/// </summary>
	public int[,] rails { get; private set; }
	/// <summary>
	/// Assigned only by ParseZombie, from data.rails, whether or not a virus grid is present.
	/// </summary>
	public int[,] ChangedRails { get; private set; }
	/// <summary>
	/// One 5-by-5 grid per respin, indexed [spin][reel, row]; null when the result has no spins
	/// entry.
	/// </summary>
	public int[][,] Spins { get; private set; }
	
	/// <summary>
	/// One status object per SpinResult; every parse writes into the same instance, so fields a
	/// parse skips keep older values.
	/// </summary>
	public UserStatus_ UserStatus { get; private set; }

    /// <summary>
    /// Created up front because every parse method writes into UserStatus fields without checking
    /// it for null.
    /// </summary>
    public SpinResult()
    {
        UserStatus = new UserStatus_();
    }
	
	/// <summary>
	/// Main parser for most slots. It updates UserData from user_status, fills UserStatus, reads
	/// the bonus flags, walks the win lines into the shared-index arrays, reads ghost icons and the
	/// reel grid, decodes respin grids with a Camelot branch, then updates free spins, boosters,
	/// slots and achievements. Later steps read values that earlier steps set, such as
	/// UserStatus.stage and lastLines, so the steps cannot be reordered freely.
	/// </summary>
	public void Parse(JSONNode n) {
        // The raw node is kept in UserData so other code can reread the full response later.
        UserData.LastSpinResult = n;
		//new USERSTATUS RESULT
		UserData.LastSpinBalance = n["data"]["user_status"]["balance"].AsInt;
		UserData.Points = n["data"]["user_status"]["points"].AsInt;
		UserData.PointsTolvlup = n["data"]["user_status"]["next_level"]["points"].AsInt;
		UserData.Level = n["data"]["user_status"]["level"].AsInt;
		UserData.BonusTimer = n["data"]["user_status"]["bonuses"]["periodic"]["time_left"].AsInt;
		// PreviousSlots and AvailableStages are rebuilt from the same user_status.slots array; a
		// response with three slots gives two three-entry collections with equal values.
		UserData.PreviousSlots = new List<int>();
		UserData.AvailableStages = new int[n["data"]["user_status"]["slots"].Count];
		for (int i = 0; i < n["data"]["user_status"]["slots"].Count; i++) {
			UserData.AvailableStages[i] = n["data"]["user_status"]["slots"][i].AsInt;
			UserData.PreviousSlots.Add(n["data"]["user_status"]["slots"][i].AsInt);
		}
		
		//USER STATUS
		UserStatus.points = n["data"]["user_status"]["points"].AsInt;
		UserStatus.level = n["data"]["user_status"]["level"].AsInt;
		// The stage number is turned into a string key for the free_spins object and picks the
		// games entry used for the bonus flag; stage 6 reads free_spins["6"].
		UserStatus.stage = n["data"]["user_status"]["slot"].AsInt;
		UserStatus.totalStages = n["data"]["user_status"]["slots"].AsInt;
		UserStatus.lastWin = n["data"]["user_status"]["last_win"].AsInt;
		UserStatus.freeSpins = n["data"]["user_status"]["free_spins"][UserStatus.stage.ToString()].AsInt;

        // Notification count is the new free-spin total less one less than the previous total;
        // with 5 before and 12 now it becomes 12 - 4 = 8.
        UserData.LastFreeSpinsInNotification =
            n["data"]["user_status"]["free_spins"][UserStatus.stage.ToString()].AsInt;
        if (UserData.LastFreeSpins != 0)
        {
            UserData.LastFreeSpinsInNotification -= (UserData.LastFreeSpins - 1);
        }

	    // Comparison must run before LastFreeSpins is overwritten below, otherwise both sides
	    // would be equal and FreeSpinsInit would never be cleared here.
	    if (UserStatus.freeSpins > UserData.LastFreeSpins)
	    {
            UserData.FreeSpinsInit = false;
	    }

		// Stored last so the next spin compares against this spin's total.
		UserData.LastFreeSpins = n["data"]["user_status"]["free_spins"][UserStatus.stage.ToString()].AsInt;
		
		UserStatus.balance = n["data"]["user_status"]["balance"].AsInt;
		// Default bonus flag from games.bonus; stages 2, 5, 6, 8, 9, 11, 12 and 13 then replace it
		// with their own games entry, and any other stage keeps this default.
		UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["bonus"]["available"].AsBool;
	    if (UserStatus.stage == 2)
	    {
            UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["match"]["available"].AsBool;
	    }
        if (UserStatus.stage == 5) {
            UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["miami"]["available"].AsBool;
        }
		if (UserStatus.stage == 6) {
        	UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["xmasgen"]["available"].AsBool;
		}
		if (UserStatus.stage == 8) {
			UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["valentin"]["available"].AsBool;
		}
		if (UserStatus.stage == 9) {
			UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["patrick"]["available"].AsBool;
		}
		if (UserStatus.stage == 11) {
			UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["camelot"]["available"].AsBool;
		}
        if (UserStatus.stage == 12) {
            UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["beergen"]["available"].AsBool;
        }
        if (UserStatus.stage == 13) {
            UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["zombie"]["available"].AsBool;
        }
		// Risk-game flag is read for every stage, independently of the bonus override above.
		UserStatus.riskGameAvailable = n["data"]["user_status"]["games"]["risk"]["available"].AsBool;
		UserStatus.lastBet = n["data"]["user_status"]["bet"]["last"].AsInt;
		UserStatus.maxBet = n["data"]["user_status"]["bet"]["max"].AsInt;
		// lastLines sets the scan range of the win-line loop: indices 0 through lastLines
		// inclusive, so 20 lines means 21 keys are checked.
		UserStatus.lastLines = n["data"]["user_status"]["lines"]["last"].AsInt;
		// maxLines also selects the result layout below: a result whose entry count equals it is
		// read by numeric index, anything else by string key.
		UserStatus.maxLines = n["data"]["user_status"]["lines"]["max"].AsInt;
		UserStatus.levelUP = n["data"]["user_status"]["next_level"]["achieved"].AsBool;
		UserStatus.pointsToLvlUp = n["data"]["user_status"]["next_level"]["points"].AsInt;

        // Slot 11 takes the coin figure from user_status.balance; all other slots read
        // data.Balance.
        if (SlotManager.CurrentSlot == 11)
        {
            coinsGot = n["data"]["user_status"]["balance"].AsInt;
        }
        else
        {
            coinsGot = n["data"]["Balance"].AsInt;    
        }
		pointsGot = n["data"]["points"].AsInt;
		
		
		// Scatter, bonus free spins and booster use come from the spin's own bonuses block, not
		// from user_status.
		scatter = n["data"]["bonuses"]["scatter"].AsBool;
		bonusFreeSpins = n["data"]["bonuses"]["free_spins"].AsInt;
		usedBooster = n["data"]["used_booster"].AsBool;

	    // Cleared first so that only the respin branches below can switch it on for this spin.
	    Respin = false;

		// Example: a result with keys "1", "4" and "spins" has Count 3; the non-empty spins entry
		// drops totalWinlines to 2.
		totalWinlines = n["data"]["result"].Count;
		if (n["data"]["result"]["spins"] != null && n["data"]["result"]["spins"].ToString().Length > 0)
		{
			totalWinlines -= 1;
		}
		
		// All per-line arrays are sized before the loop; if the scan range finds fewer entries
		// than totalWinlines, the trailing slots keep their defaults, with null in audioNumbers.
		audioNumbers = new List<int>[totalWinlines];
		winlineList = new int[totalWinlines];
		squarePositions = new int[totalWinlines, 5];
		winSquaresQnt = new int[totalWinlines];
		eachLineCoinsWon = new int[totalWinlines];
		valentineEachLineCoinsWon = new int[totalWinlines];
		valentineMultipliers = new int[totalWinlines];
		invertStatus = new bool[totalWinlines];
		// Reset per spin so a five-of-a-kind from an earlier spin does not carry over.
		fiveInARow = false;
		// count is the next free slot in the per-line arrays, while count1 is the line index being
		// probed; they differ whenever a line has no win.
		int count = 0; //reserved
		int count1 = 0; //all
		// Probes every index from 0 to lastLines; with lastLines 9 and wins at keys "1" and "3",
		// count ends at 2 and winlineList holds 0 and 2.
		for (; count1 < UserStatus.lastLines + 1; count1++) {
            // The same test runs on every iteration, so one spin always uses a single layout for
            // all its lines.
            if (n["data"]["result"].Count == UserStatus.maxLines)
            {
                UnityEngine.Debug.LogError("=================================PROBLEM===================================");

                // Array layout: the line is read by numeric position, and winlineList below stores
                // count1 unchanged.
                if (n["data"]["result"][count1] != null)
                {
                    // Each found entry fills slot count of every per-line array before count is
                    // advanced at the end of the block.
                    winSquaresQnt[count] = n["data"]["result"][count1]["count"].AsInt;
                    for (int i = 0; i < 5; i++)
                    {
                        squarePositions[count, i] = n["data"]["result"][count1]["positions"][i].AsInt;
                    }
                    if (n["data"]["result"][count1]["count"].AsInt == 5)
                    {
                        fiveInARow = true;
                    }
                    // A fresh list per line, so icon ids are deduplicated within a line but may
                    // repeat across lines.
                    audioNumbers[count] = new List<int>();
                    string abc = string.Empty;
                    // The abc string only gathers a text trace of the icon ids as they are
                    // scanned; no result field depends on it.
                    abc += "IconsCount = " + n["data"]["result"][count1]["list"].Count;
                    for (int i = 0; i < n["data"]["result"][count1]["list"].Count; i++)
                    {
                        abc += "  ID = " + n["data"]["result"][count1]["list"][i].AsInt;
                        if (audioNumbers[count].Contains(n["data"]["result"][count1]["list"][i].AsInt) == false)
                        {
                            abc += " Add = " + n["data"]["result"][count1]["list"][i].AsInt;
                            audioNumbers[count].Add(n["data"]["result"][count1]["list"][i].AsInt);
                        }
                    }

                    // Plain line payout; for valentine and patrick lines with a wild it becomes
                    // the divisor of the multiplier below.
                    eachLineCoinsWon[count] = n["data"]["result"][count1]["coins"].AsInt;
                    // LevelName gates the wild-coin data, so lines of other levels keep 0 in both
                    // valentine arrays.
                    if (UserData.LevelName == "valentine" || UserData.LevelName == "patrick")
                    {
                        if (n["data"]["result"][count1.ToString()]["wild"] != null)
                        {
                            valentineEachLineCoinsWon[count] = n["data"]["result"][count1.ToString()]["wild"]["coins"].AsInt;
                            // Integer division truncates; 250 wild coins over a 100-coin line
                            // gives 2.
                            valentineMultipliers[count] = valentineEachLineCoinsWon[count]/eachLineCoinsWon[count];
                        }
                    }

                    // count only moves on when an entry was found, which keeps the per-line arrays
                    // packed from slot 0.
                    winlineList[count] = count1;
                    count++;
                    
                }
            }
            else
            {
                // Keyed layout: each line is looked up by its decimal string, and absent keys are
                // skipped.
                if (n["data"]["result"][count1.ToString()] != null)
                {
                    winSquaresQnt[count] = n["data"]["result"][count1.ToString()]["count"].AsInt;
                    for (int i = 0; i < 5; i++)
                    {
                        squarePositions[count, i] = n["data"]["result"][count1.ToString()]["positions"][i].AsInt;
                    }
                    if (n["data"]["result"][count1.ToString()]["count"].AsInt == 5)
                    {
                        fiveInARow = true;
                    }
                    audioNumbers[count] = new List<int>();
                    string abc = string.Empty;
                    abc += "IconsCount = " + n["data"]["result"][count1.ToString()]["list"].Count;
                    for (int i = 0; i < n["data"]["result"][count1.ToString()]["list"].Count; i++)
                    {
                        abc += "  ID = " + n["data"]["result"][count1.ToString()]["list"][i].AsInt;
                        if (audioNumbers[count].Contains(n["data"]["result"][count1.ToString()]["list"][i].AsInt) == false)
                        {
                            abc += " Add = " + n["data"]["result"][count1.ToString()]["list"][i].AsInt;
                            audioNumbers[count].Add(n["data"]["result"][count1.ToString()]["list"][i].AsInt);
                        }
                    }

                    // Same payout field as the array layout, read through the string key.
                    eachLineCoinsWon[count] = n["data"]["result"][count1.ToString()]["coins"].AsInt;

                    if (UserData.LevelName == "valentine" || UserData.LevelName == "patrick")
                    {
                        if (n["data"]["result"][count1.ToString()]["wild"] != null)
                        {
                            valentineEachLineCoinsWon[count] = n["data"]["result"][count1.ToString()]["wild"]["coins"].AsInt;
                            valentineMultipliers[count] = valentineEachLineCoinsWon[count] / eachLineCoinsWon[count];
                        }
                    }

                    // Keyed results store count1 - 1, so key "1" maps to winlineList value 0.
                    winlineList[count] = count1 - 1;
                    count++;
                }
            }
			
		}
		
    	
		// Rebuilt on each call, one column per reel; each reel starts at -1 and is replaced only
		// when its ghost_icons entry has text.
		specialPositions = new int[5, 1];
		for (int j = 0; j < 5; j++)
		{
			specialPositions[j, 0] = -1;
			// An empty ghost_icons entry leaves -1, so a reel with no ghost icon stays
			// distinguishable from an icon id of 0.
			if (n["data"]["bonuses"]["ghost_icons"][j.ToString()].ToString().Length > 0) {
				this.specialPositions[j, 0] = n["data"]["bonuses"]["ghost_icons"][j.ToString()].AsInt;
			}
		}
		
		// Local grid filled first and then published, so the property is only replaced once every
		// read has run.
		int[,] rails = new int[5, 5];
		for (int j = 0; j < 5; j++) {
			for (int k = 0; k < 4; k++) {
				// Four rows are read per reel, leaving row index 4 at 0 in the 5-by-5 array.
				rails[j, k] = n["data"]["rails"][j][k].AsInt;
			}
		}
		this.rails = rails;



		// Camelot handling for slot 10: reads a single respin grid, flags shields and respin from
		// its icons, and clears all three fields when the result is an array or has no spins key.
		if (SlotManager.CurrentSlot == 10)
		{
			bool camelotShields = false;
			bool camelotRespin = false;

			// Requires an object-shaped result that holds a spins key; an array result skips
			// straight to the clearing branch.
			if (!(n["data"]["result"] is JSONArray) && JSONUtils.HasKey(n["data"]["result"], "spins"))
			{
				// A single grid here, unlike the multi-grid branch used for other slots.
				Spins = new int[1][,];
				Spins[0] = new int[5, 5];
				for (int i = 0; i < 5; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						// The spins entry is read as one grid indexed [reel][row], not as a list
						// of grids.
						Spins[0][i, j] = n["data"]["result"]["spins"][i][j].AsInt;

						// Any cell equal to 14 sets the local shields flag; it only reaches
						// CamelotShields when free spins remain.
						if (n["data"]["result"]["spins"][i][j].AsInt == 14)
						{
							camelotShields = true;
						}

						// Any cell matching CamelotSlot.EscaliburIcon marks the spin for a respin.
						if (n["data"]["result"]["spins"][i][j].AsInt == CamelotSlot.EscaliburIcon)
						{
							camelotRespin = true;
						}
					}
				}

                // Shields are shown only while the stage still has free spins; with 0 free spins
                // CamelotShields is false even if the icon appeared.
                if (this.UserStatus.freeSpins > 0)
				{
					CamelotShields = camelotShields;
				}
				else
				{
					CamelotShields = false;
				}

				// Respin mirrors the local flag, so a grid without the respin icon clears it.
				if (camelotRespin)
				{
					Respin = true;
				}
				else
				{
					Respin = false;
				}
			}
			else
			{
				// Result is an array or lacks a spins key: no respin grid, and both Camelot flags
				// are cleared.
				Spins = null;
				Respin = false;
				CamelotShields = false;
			}
		}
		else if (JSONUtils.HasKey(n["data"]["result"], "spins"))
		{
            UnityEngine.Debug.LogError("has key spins");
			// Jagged array sized to the number of spins; two spins give Spins[0] and Spins[1],
			// each 5 by 5 with row 4 left at 0.
			Spins = new int[n["data"]["result"]["spins"].Count][,];
			for (int i = 0; i < n["data"]["result"]["spins"].Count; i++)
			{
				Spins[i] = new int[5, 5];
				for (int j = 0; j < 5; j++)
				{
					for (int k = 0; k < 4; k++)
					{
						// Unlike the Camelot branch, each grid is read as spins[i][reel][row].
						Spins[i][j, k] = n["data"]["result"]["spins"][i][j][k].AsInt;
					}
				}
			}

			// An empty spins array still allocates a zero-length Spins but keeps Respin false.
			if (n["data"]["result"]["spins"].Count == 0)
			{
				Respin = false;
			}
			else
			{
				Respin = true;
			}
		}
		else
		{
            // No spins key: Spins is cleared so an earlier spin's grids are not reused.
            Spins = null;
			Respin = false;
		}
        
        // The bonus flag copied to UserData is the stage-specific value chosen above.
        UserData.BonusGameAvailable = UserStatus.bonusGameAvailable;
        // The spin payout lands in both UserData.TotalWin and the static LastWin, which every
        // SpinResult instance shares.
        UserData.TotalWin = n["data"]["coins"].AsInt;
        LastWin = n["data"]["coins"].AsInt;
        
        // During free spins the payout is added to a running total; outside them the total is left
        // untouched.
        if(UserData.FreeSpinsActive){
            UserData.FreeSpinsWin += LastWin;
        }
        
        // PointsTolvlup is now read from top-level data.next_level, replacing the user_status
        // value written at the start.
        UserData.Points = n["data"]["user_status"]["points"].AsInt;
        UserData.PointsTolvlup = n["data"]["next_level"]["points"].AsInt;
        
        
        // NewFreeSpins counts newly granted spins. From 0 to 10 it is 10; from 3 to 12 the gain is
        // 9 and it becomes 10. With no gain it keeps its previous value.
        int tempFreeSpins = UserData.FreeSpins;
        UserData.FreeSpins = n["data"]["user_status"]["free_spins"][UserStatus.stage.ToString()].AsInt;
        int currentfreeSpins = UserData.FreeSpins - tempFreeSpins;
        if(currentfreeSpins > 0 && tempFreeSpins == 0){
            UserData.NewFreeSpins = currentfreeSpins;
        }else if(currentfreeSpins > 0 && tempFreeSpins != 0){
            UserData.NewFreeSpins = currentfreeSpins + 1;
        }
        
        // Level is replaced by the top-level data.level value, overwriting the user_status level
        // read at the start.
        UserData.Level = n["data"]["level"].AsInt;
        
        // Booster counts are snapshotted before the server values replace them, so the old and new
        // counts can be compared.
        OldX2Boosters = UserData.BoosterX2;
        OldX3Boosters = UserData.BoosterX3;
        OldX4Boosters = UserData.BoosterX4;
        OldX5Boosters = UserData.BoosterX5;
        
        // The booster in use has its snapshot lowered by one; with 4 x3 boosters and x3 active,
        // OldX3Boosters becomes 3.
        if(UserData.BoosterActivate == "x2"){
            OldX2Boosters -= 1;
        }
        if(UserData.BoosterActivate == "x3"){
            OldX3Boosters -= 1;
        }
        if(UserData.BoosterActivate == "x4"){
            OldX4Boosters -= 1;
        }
		if(UserData.BoosterActivate == "x5"){
			OldX5Boosters -= 1;
		}
        
        // Current booster stock from the server overwrites the local counts after the snapshot is
        // taken.
        UserData.BoosterX2 = n["data"]["user_status"]["booster"]["available"]["x2"].AsInt;
        UserData.BoosterX3 = n["data"]["user_status"]["booster"]["available"]["x3"].AsInt;
        UserData.BoosterX4 = n["data"]["user_status"]["booster"]["available"]["x4"].AsInt;
		UserData.BoosterX5 = n["data"]["user_status"]["booster"]["available"]["x5"].AsInt;
        
        UserData.Maxbet = n["data"]["user_status"]["bet"]["max"].AsInt;
        UserData.Maxlines = n["data"]["user_status"]["lines"]["max"].AsInt;
        
        UserData.RiskGameAvailable = UserStatus.riskGameAvailable;
        
        // Level-up flag and bonus coins are only set here, never cleared, so clearing them is left
        // to other code.
        if(n["data"]["user_status"]["next_level"]["achieved"].AsBool){
            Debug.LogError("Level up!");
            UserData.IsLvlUp = true;
            UserData.LvlUpCoins = n["data"]["user_status"]["bonuses"]["level_achieved"].AsInt;
        }
	    //SLOTS 2
        var lastSlots = UserData.Slots;
        // The slot array is rebuilt from user_status.slots after keeping a reference to the old
        // one for the unlock test.
        UserData.Slots = new int[n["data"]["user_status"]["slots"].Count];
        for(int i = 0; i < n["data"]["user_status"]["slots"].Count; i++){
            UserData.Slots[i] = n["data"]["user_status"]["slots"][i].AsInt;
        }
        // A slot counts as unlocked when the list grew and its last entry is new; old 1, 2, 3 and
        // new 1, 2, 3, 4 adds 4 to UnlockSlots.
        if (lastSlots != null && UserData.Slots.GetLength(0) > lastSlots.GetLength(0) && !lastSlots.Contains(UserData.Slots.Last()))
        {
            UserData.UnlockSlots.Add(UserData.Slots.Last<int>());
        }
        // PreviousSlots was rebuilt from the same slots earlier in Parse, so it holds a list by
        // the time this check runs.
        if(UserData.PreviousSlots == null){
           UserData.PreviousSlots = UserData.Slots.ToList<int>(); 
        }
        var currentSlots = new List<int>();
        
        //Всі нові слоти
        foreach(var i in UserData.Slots){
            // A slot already in PreviousSlots or in BoughtSlots is skipped; only the rest go into
            // currentSlots.
            if (UserData.PreviousSlots.Contains(i))
            {
                continue;
            }
            if (UserData.BoughtSlots.Contains(i))
            {
                continue;
            }
            currentSlots.Add(i);
        }
                                      
        //Після нових ---> Купленні(поп апи)

        UserData.PreviousSlots = UserData.Slots.ToList<int>();
        
        // PreviousSlots ends as the new slot list followed by every bought slot, so a bought slot
        // that is also in Slots appears twice.
        foreach(var i in UserData.BoughtSlots){
                UserData.PreviousSlots.Add(i);
        }
        
        
        
        // The per-spin list of achieved entries is emptied before this response's achievements are
        // processed.
        AchievementsManager.Achieved.Clear();
        if (AchievementsManager.AchievementNumbers != null)
        {
            // Joins the known achievement ids into one log line, each followed by three spaces.
            string balls = AchievementsManager.AchievementNumbers.Aggregate(string.Empty, (current, a) => current + a + "   ");
            DebugConsole.LogWarning("ACHIEVEMENTS = " + balls);
        }

        // Number of achievements listed in this response; zero skips the whole block.
        int ballscount = n["data"]["user_status"]["achievements"].AsArray.Count;
        DebugConsole.LogWarning("ACHIEVEMENTS COUNT = " + ballscount);
        if (ballscount > 0)
        {
            // Ids are gathered first so index i in this list matches index i of the achievements
            // array when the bonus is read.
            List<int> newsballs = new List<int>();
            for (int i = 0; i < ballscount; i++)
            {
                newsballs.Add(n["data"]["user_status"]["achievements"][i]["id"].AsInt);
            }
            for (int i = 0; i < newsballs.Count; i++)
            {
                // With no known-achievement list, nothing is added and nothing is generated.
                if (AchievementsManager.AchievementNumbers != null)
                {
                    Debug.LogWarning("ACHIEVEMENTS != null");
                    // Only ids not already known are generated; a repeated id in one response is
                    // handled once, since the first pass adds it.
                    if (AchievementsManager.AchievementNumbers.Contains(newsballs[i]) == false)
                    {
                        Debug.LogWarning("ADD");
                        AchievementsManager.AchievementNumbers.Add(newsballs[i]);
                        // The bonus is read from the same array position as the id, which the
                        // gathered list keeps aligned.
                        AchievementsManager.GenerateAchievment(newsballs[i], n["data"]["user_status"]["achievements"][i]["bonus"].AsInt);
                    }

                }
            }
        }
	}
	
	/// <summary>
	/// Static booster snapshots shared by all SpinResult instances; only Parse writes them, each as
	/// the pre-spin count less one for the active booster.
	/// </summary>
	public static int OldX2Boosters;
	public static int OldX3Boosters;
	public static int OldX4Boosters;
	public static int OldX5Boosters;
	/// <summary>
	/// Static payout of the most recent parse of any kind, shared across instances.
	/// </summary>
	public static int LastWin;

	//NFLNEWRESULT
	public void ParseNFL(JSONNode n) {
		//new USERSTATUS RESULT
		UserData.LastSpinBalance = n["data"]["user_status"]["balance"].AsInt;
		// ParseNFL reads a result whose lines sit under two key ranges, 0 to lastLines and 9000 to
		// 9000 + lastLines, the second marked through invertStatus. It has no Camelot, ghost-icon
		// or valentine handling, so Spins, specialPositions and the valentine arrays keep earlier
		// values.
		UserData.Points = n["data"]["user_status"]["points"].AsInt;
		UserData.PointsTolvlup = n["data"]["user_status"]["next_level"]["points"].AsInt;
		UserData.Level = n["data"]["user_status"]["level"].AsInt;
		UserData.BonusTimer = n["data"]["user_status"]["bonuses"]["periodic"]["time_left"].AsInt;
		// As in Parse, PreviousSlots and AvailableStages are rebuilt from the same slots array.
		UserData.PreviousSlots = new List<int>();
		UserData.AvailableStages = new int[n["data"]["user_status"]["slots"].Count];
		for (int i = 0; i < n["data"]["user_status"]["slots"].Count; i++) {
			UserData.AvailableStages[i] = n["data"]["user_status"]["slots"][i].AsInt;
			UserData.PreviousSlots.Add(n["data"]["user_status"]["slots"][i].AsInt);
		}
		
		//USER STATUS
		UserStatus.points = n["data"]["user_status"]["points"].AsInt;
		UserStatus.level = n["data"]["user_status"]["level"].AsInt;
		UserStatus.stage = n["data"]["user_status"]["slot"].AsInt;
		UserStatus.totalStages = n["data"]["user_status"]["slots"].AsInt;
		UserStatus.lastWin = n["data"]["user_status"]["last_win"].AsInt;

        // This free-spin count keys free_spins by the stage just read.
        UserStatus.freeSpins = n["data"]["user_status"]["free_spins"][UserStatus.stage.ToString()].AsInt;
        
        // The notification count is not taken from the response here; its existing value is
        // lowered by LastFreeSpins + 1 when LastFreeSpins is non-zero.
        if (UserData.LastFreeSpins != 0)
        {
            UserData.LastFreeSpinsInNotification -= (UserData.LastFreeSpins + 1);
        }

        // Compared before LastFreeSpins is overwritten, so a growing count clears FreeSpinsInit.
        if (UserStatus.freeSpins > UserData.LastFreeSpins)
        {
            UserData.FreeSpinsInit = false;
        }

        UserData.LastFreeSpins = n["data"]["user_status"]["free_spins"][UserStatus.stage.ToString()].AsInt;
		
		UserStatus.balance = n["data"]["user_status"]["balance"].AsInt;
        // The bonus flag always comes from games.nfl, with no stage-based override.
        UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["nfl"]["available"].AsBool;
		UserStatus.riskGameAvailable = n["data"]["user_status"]["games"]["risk"]["available"].AsBool;
		UserStatus.lastBet = n["data"]["user_status"]["bet"]["last"].AsInt;
		UserStatus.maxBet = n["data"]["user_status"]["bet"]["max"].AsInt;
		UserStatus.lastLines = n["data"]["user_status"]["lines"]["last"].AsInt;
		UserStatus.maxLines = n["data"]["user_status"]["lines"]["max"].AsInt;
		UserStatus.levelUP = n["data"]["user_status"]["next_level"]["achieved"].AsBool;
		UserStatus.pointsToLvlUp = n["data"]["user_status"]["next_level"]["points"].AsInt;
		
		// Always data.Balance here, with no slot-specific source.
		coinsGot = n["data"]["Balance"].AsInt;
		pointsGot = n["data"]["points"].AsInt;
		
		
		scatter = n["data"]["bonuses"]["scatter"].AsBool;
		bonusFreeSpins = n["data"]["bonuses"]["free_spins"].AsInt;
		usedBooster = n["data"]["used_booster"].AsBool;
		
		Respin = false;
		// Sized like Parse: all result entries, less one when a non-empty spins entry exists.
		totalWinlines = n["data"]["result"].Count;
		if (n["data"]["result"]["spins"].ToString().Length > 0)
		{
			totalWinlines -= 1;
		}
		
		audioNumbers = new List<int>[totalWinlines];
		winlineList = new int[totalWinlines];
		squarePositions = new int[totalWinlines, 5];
		winSquaresQnt = new int[totalWinlines];
		eachLineCoinsWon = new int[totalWinlines];
		invertStatus = new bool[totalWinlines];
		fiveInARow = false;
		int count = 0; //reserved
		// First range: keys 0 to lastLines, each found entry filling the next packed slot.
		for (int count1 = 0; count1 < UserStatus.lastLines + 1; count1++) {
			if (n["data"]["result"][count1.ToString()] != null) {
				winSquaresQnt[count] = n["data"]["result"][count1.ToString()]["count"].AsInt;
				for (int i = 0; i < 5; i++) {
					squarePositions[count, i] = n["data"]["result"][count1.ToString()]["positions"][i].AsInt;
				}
				if (n["data"]["result"][count1.ToString()]["count"].AsInt == 5)
				{
					fiveInARow = true;
				}
				eachLineCoinsWon[count] = n["data"]["result"][count1.ToString()]["coins"].AsInt;
				audioNumbers[count] = new List<int>();
				for (int i = 0; i < n["data"]["result"][count1.ToString()]["list"].Count; i++)
				{
					if (this.audioNumbers[count].Contains(n["data"]["result"][count1.ToString()]["list"][i].AsInt) == false)
					{
						this.audioNumbers[count].Add(n["data"]["result"][count1.ToString()]["list"][i].AsInt);
					}
				}
				
				// Key "4" gives winlineList 3, the same minus-one mapping as the keyed layout of
				// Parse.
				winlineList[count] = count1 - 1;
				// Ordinary-range lines are marked as not inverted.
				this.invertStatus[count] = false;
				count++;
			}
		}
		
		//9000
		for(int count1 = 9000; count1 < UserStatus.lastLines + 1 + 9000; count1++) {
			// Second range: keys 9000 to 9000 + lastLines continue filling from the same count, so
			// these lines follow the ordinary ones in every array.
			if (n["data"]["result"][count1.ToString()] != null) {
				winSquaresQnt[count] = n["data"]["result"][count1.ToString()]["count"].AsInt;
				for (int i = 0; i < 5; i++)
				{
					squarePositions[count, i] = n["data"]["result"][count1.ToString()]["positions"][i].AsInt;
				}
				if (n["data"]["result"][count1.ToString()]["count"].AsInt == 5)
				{
					fiveInARow = true;
				}
				eachLineCoinsWon[count] = n["data"]["result"][count1.ToString()]["coins"].AsInt;
				audioNumbers[count] = new List<int>();
				for (int i = 0; i < n["data"]["result"][count1.ToString()]["list"].Count; i++)
				{
					if (audioNumbers[count].Contains(n["data"]["result"][count1.ToString()]["list"][i].AsInt) == false)
					{
						audioNumbers[count].Add(n["data"]["result"][count1.ToString()]["list"][i].AsInt);
					}
				}
				
				// The minus-one mapping keeps the offset, so key "9003" gives winlineList 9002.
				winlineList[count] = count1 -1;
				// Lines from the 9000 range are the only ones flagged as inverted.
				this.invertStatus[count] = true;
				count++;
			}
		}
		
		// Same 5-by-5 grid with four rows read as in Parse, leaving row index 4 at 0.
		int[,] rails = new int[5, 5];
		for (int j = 0; j < 5; j++) {
			for (int k = 0; k < 4; k++) {
				rails[j, k] = n["data"]["rails"][j][k].AsInt;
			}
		}
		this.rails = rails;

  
        // The bonus flag copied out is the games.nfl value set above.
        UserData.BonusGameAvailable = UserStatus.bonusGameAvailable;
        UserData.TotalWin = n["data"]["coins"].AsInt;
        UserData.Points = n["data"]["user_status"]["points"].AsInt;
        UserData.PointsTolvlup = n["data"]["next_level"]["points"].AsInt;


		// Same free-spin delta rule as Parse: from 3 to 12 gives NewFreeSpins 10, and no gain
		// leaves it unchanged.
		int tempFreeSpins = UserData.FreeSpins;
		UserData.FreeSpins = n["data"]["user_status"]["free_spins"][UserStatus.stage.ToString()].AsInt;
		int currentfreeSpins = UserData.FreeSpins - tempFreeSpins;
		if(currentfreeSpins > 0 && tempFreeSpins == 0){
			UserData.NewFreeSpins = currentfreeSpins;
		}else if(currentfreeSpins > 0 && tempFreeSpins != 0){
			UserData.NewFreeSpins = currentfreeSpins + 1;
		}

        Debug.Log("FREE SPINS: " + UserData.FreeSpins);

        
        // Level and boosters are overwritten directly; unlike Parse, no Old*Boosters snapshot is
        // taken.
        UserData.Level = n["data"]["level"].AsInt;
        UserData.BoosterX2 = n["data"]["user_status"]["booster"]["available"]["x2"].AsInt;
        UserData.BoosterX3 = n["data"]["user_status"]["booster"]["available"]["x3"].AsInt;
        UserData.BoosterX4 = n["data"]["user_status"]["booster"]["available"]["x4"].AsInt;
		UserData.BoosterX5 = n["data"]["user_status"]["booster"]["available"]["x5"].AsInt;
        UserData.Maxbet = n["data"]["user_status"]["bet"]["max"].AsInt;
        UserData.Maxlines = n["data"]["user_status"]["lines"]["max"].AsInt;
        
        // LastWin is set after the UserData totals here, but the running free-spin total still
        // adds this spin's coins.
        LastWin = n["data"]["coins"].AsInt;
        
        if(UserData.FreeSpinsActive){
            UserData.FreeSpinsWin += LastWin;
        }
        
        UserData.RiskGameAvailable = UserStatus.riskGameAvailable;
        
        if(n["data"]["user_status"]["next_level"]["achieved"].AsBool){
            Debug.LogError("Level up!");
            UserData.IsLvlUp = true;
            UserData.LvlUpCoins = n["data"]["user_status"]["bonuses"]["level_achieved"].AsInt;
        }
        
        //SLOTS 2
        var lastSlots = UserData.Slots;
        // Slot list, unlock check and PreviousSlots rebuild follow the same rules as in Parse.
        UserData.Slots = new int[n["data"]["user_status"]["slots"].Count];
        for(int i = 0; i < n["data"]["user_status"]["slots"].Count; i++){
            UserData.Slots[i] = n["data"]["user_status"]["slots"][i].AsInt;
        }
        
        // Adds the last slot to UnlockSlots only when the list grew and that slot is new.
        if (lastSlots != null && UserData.Slots.GetLength(0) > lastSlots.GetLength(0) && !lastSlots.Contains(UserData.Slots.Last()))
        {
            UserData.UnlockSlots.Add(UserData.Slots.Last<int>());
        }
        if(UserData.PreviousSlots == null){
            UserData.PreviousSlots = UserData.Slots.ToList<int>(); 
        }
        var currentSlots = new List<int>();
        
        //Всі нові слоти
        foreach(var i in UserData.Slots){
            if(UserData.PreviousSlots.Contains(i)) continue;
            if(UserData.BoughtSlots.Contains(i)) continue;
            currentSlots.Add(i);
        }
                                      
        //Після нових ---> Купленні(поп апи)

        UserData.PreviousSlots = UserData.Slots.ToList<int>();
        
        foreach(var i in UserData.BoughtSlots){
            UserData.PreviousSlots.Add(i);
        }
        
        
        // Achievement handling matches Parse: clear, log, then generate each id not already known,
        // with its bonus from the same position.
        AchievementsManager.Achieved.Clear();
        if (AchievementsManager.AchievementNumbers != null)
        {
            string balls = string.Empty;
            foreach (int ball in AchievementsManager.AchievementNumbers)
            {
                balls += ball + "   ";
            }
            Debug.LogWarning("ACHIEVEMENTS = " + balls);
        }

        int ballscount = n["data"]["user_status"]["achievements"].AsArray.Count;
        DebugConsole.LogWarning("ACHIEVEMENTS COUNT = " + ballscount);
        if (ballscount > 0)
        {
            List<int> newsballs = new List<int>();
            for (int i = 0; i < ballscount; i++)
            {
                newsballs.Add(n["data"]["user_status"]["achievements"][i]["id"].AsInt);
            }

            for (int i = 0; i < newsballs.Count; i++)
            {
                if (AchievementsManager.AchievementNumbers != null)
                {
                    if (AchievementsManager.AchievementNumbers.Contains(newsballs[i]) == false)
                    {
                        AchievementsManager.AchievementNumbers.Add(newsballs[i]);
                        AchievementsManager.GenerateAchievment(newsballs[i], n["data"]["user_status"]["achievements"][i]["bonus"].AsInt);
                    }
                }
            }

        }
	}
	
	/// <summary>
	/// Number of cascades in a Pirates result; set to 0 when the only falling has neither lines nor
	/// a wild replacement.
	/// </summary>
	public int PiratesFallings;
	/// <summary>
	/// Per-falling list of line counts; index i matches falling i, with null for a falling that has
	/// no rails.
	/// </summary>
	public List<List<int>> PiratesWinSquaresQnt;
 	/// <summary>
 	/// Per-falling grid of [line, reel] positions, sized by that falling's entry in
 	/// PiratesTotalWinLines.
 	/// </summary>
 	public List<int[,]> PiratesSquarePositions;
	/// <summary>
	/// Per falling, per line, the distinct icon ids in first-seen order.
	/// </summary>
	public List<List<List<int>>> PiratesAudioNumbers;
	public List<List<int>> PiratesEachLineCoinsWon;
	/// <summary>
	/// Per-falling reel grid 5 by 3, or null when the falling carries no rails, in which case a
	/// wild replacement patches the base rails instead.
	/// </summary>
	public List<int[,]> PiratesRails;
	/// <summary>
	/// Per falling, the number of line keys found in the 0 to lastLines range.
	/// </summary>
	public List<int> PiratesTotalWinLines;
	/// <summary>
	/// Per falling, whether any of its lines has a count of 5.
	/// </summary>
	public List<bool> PiratesFiveInARowPresent;
	/// <summary>
	/// Per falling, the line numbers stored as key minus one.
	/// </summary>
	public List<List<int>> PiratesWinLinesList;
	/// <summary>
	/// One entry per falling: a replacement record, or null when the falling has no wild_replaced
	/// object.
	/// </summary>
	public List<PiratesWildReplaced> WildReplacedList;
	/// <summary>
	/// Describes one wild replacement: where an icon was placed and where the wild cell was found
	/// afterwards.
	/// </summary>
	public class PiratesWildReplaced
	{
		/// <summary>
		/// Reel index of the replaced cell, used as the first grid index.
		/// </summary>
		public int Rail;
		/// <summary>
		/// Row index of the replaced cell, used as the second grid index.
		/// </summary>
		public int Line;
		/// <summary>
		/// Icon id written into the grid at Rail and Line.
		/// </summary>
		public int IconId;
        /// <summary>
        /// Row of the last grid cell holding 0 after the replacement, in reel-then-row scan order.
        /// </summary>
        public int WildLine;
        /// <summary>
        /// Reel of that same cell; both stay 0 when no cell holds 0.
        /// </summary>
        public int WildRail;
	}

    //PIRATES NEW RESULT
    public void ParsePirates(JSONNode n)
    {
        // ParsePirates reads a cascading result: a base 5-by-3 grid, then for each falling an
        // optional grid, an optional wild replacement and its own win lines, kept in parallel
        // lists indexed by falling. Player-state updates match ParseNFL, with the bonus flag taken
        // from games.bonus.
        UserData.LastSpinBalance = n["data"]["user_status"]["balance"].AsInt;
        UserData.Points = n["data"]["user_status"]["points"].AsInt;
        UserData.PointsTolvlup = n["data"]["user_status"]["next_level"]["points"].AsInt;
        UserData.Level = n["data"]["user_status"]["level"].AsInt;
        UserData.BonusTimer = n["data"]["user_status"]["bonuses"]["periodic"]["time_left"].AsInt;
        // As in the other parses, PreviousSlots and AvailableStages mirror the slots array.
        UserData.PreviousSlots = new List<int>();
        UserData.AvailableStages = new int[n["data"]["user_status"]["slots"].Count];
        for (int i = 0; i < n["data"]["user_status"]["slots"].Count; i++)
        {
            UserData.AvailableStages[i] = n["data"]["user_status"]["slots"][i].AsInt;
            UserData.PreviousSlots.Add(n["data"]["user_status"]["slots"][i].AsInt);
        }

        //USER STATUS
        this.UserStatus.points = n["data"]["user_status"]["points"].AsInt;
        this.UserStatus.level = n["data"]["user_status"]["level"].AsInt;
        this.UserStatus.stage = n["data"]["user_status"]["slot"].AsInt;
        this.UserStatus.totalStages = n["data"]["user_status"]["slots"].AsInt;
        this.UserStatus.lastWin = n["data"]["user_status"]["last_win"].AsInt;
        this.UserStatus.freeSpins = n["data"]["user_status"]["free_spins"][this.UserStatus.stage.ToString()].AsInt;




        // Notification count starts from the new free-spin total and loses LastFreeSpins + 1 when
        // that is non-zero; 10 now and 4 before gives 5.
        UserData.LastFreeSpinsInNotification = this.UserStatus.freeSpins;
        if (UserData.LastFreeSpins != 0)
        {
            UserData.LastFreeSpinsInNotification -= (UserData.LastFreeSpins + 1);
        }

        // Must run before LastFreeSpins is overwritten so an increase is still visible.
        if (this.UserStatus.freeSpins > UserData.LastFreeSpins)
        {
            UserData.FreeSpinsInit = false;
        }

        UserData.LastFreeSpins = n["data"]["user_status"]["free_spins"][this.UserStatus.stage.ToString()].AsInt;

        this.UserStatus.balance = n["data"]["user_status"]["balance"].AsInt;
        // Pirates uses games.bonus for the bonus flag with no stage override.
        this.UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["bonus"]["available"].AsBool;
        this.UserStatus.riskGameAvailable = n["data"]["user_status"]["games"]["risk"]["available"].AsBool;
        this.UserStatus.lastBet = n["data"]["user_status"]["bet"]["last"].AsInt;
        this.UserStatus.maxBet = n["data"]["user_status"]["bet"]["max"].AsInt;
        this.UserStatus.lastLines = n["data"]["user_status"]["lines"]["last"].AsInt;
        this.UserStatus.maxLines = n["data"]["user_status"]["lines"]["max"].AsInt;
        this.UserStatus.levelUP = n["data"]["user_status"]["next_level"]["achieved"].AsBool;
        this.UserStatus.pointsToLvlUp = n["data"]["user_status"]["next_level"]["points"].AsInt;

        coinsGot = n["data"]["Balance"].AsInt;
        pointsGot = n["data"]["points"].AsInt;


        scatter = n["data"]["bonuses"]["scatter"].AsBool;
        bonusFreeSpins = n["data"]["bonuses"]["free_spins"].AsInt;
        usedBooster = n["data"]["used_booster"].AsBool;

        // Respin is reset but nothing in ParsePirates sets it again.
        Respin = false;
        // Same sizing as the other parses: result entries less a non-empty spins entry.
        totalWinlines = n["data"]["result"].Count;
        if (n["data"]["result"]["spins"].ToString().Length > 0)
        {
            totalWinlines -= 1;
        }

        audioNumbers = new List<int>[totalWinlines];
        winlineList = new int[totalWinlines];
        squarePositions = new int[totalWinlines, 5];
        winSquaresQnt = new int[totalWinlines];
        eachLineCoinsWon = new int[totalWinlines];
        invertStatus = new bool[totalWinlines];
        fiveInARow = false;

        //Pirates Set Initial
        WildReplacedList = new List<PiratesWildReplaced>();
        // Pirates grids have three rows per reel, so rails is reallocated 5 by 3 here.
        rails = new int[5, 3];



        // The falling count is taken from the fallings array length before any falling is read.
        PiratesFallings = n["data"]["result"]["fallings"].AsArray.Count;
        // A single falling with no lines and no wild replacement counts as no cascade, so the
        // per-falling lists are not rebuilt.
        if (PiratesFallings == 1 && n["data"]["result"]["fallings"][0]["lines"] == null && n["data"]["result"]["fallings"][0]["wild_replaced"] == null)
            PiratesFallings = 0;


        // Base grid read from data.rails, three rows per reel.
        for (int count3 = 0; count3 < 5; count3++)
        {

            for (int count4 = 0; count4 < 3; count4++)
            {
                rails[count3, count4] = n["data"]["rails"][count3][count4].AsInt;
            }
        }


        // With no fallings, the Pirates lists keep whatever an earlier call stored.
        if (PiratesFallings > 0)
        {
            // All per-falling lists are recreated so index i in each lines up with falling i of
            // this response.
            this.PiratesRails = new List<int[,]>();
            this.PiratesWinSquaresQnt = new List<List<int>>();
            this.PiratesSquarePositions = new List<int[,]>();
            this.PiratesAudioNumbers = new List<List<List<int>>>();
            this.PiratesEachLineCoinsWon = new List<List<int>>();
            this.PiratesTotalWinLines = new List<int>();
            this.PiratesFiveInARowPresent = new List<bool>();
            this.PiratesWinLinesList = new List<List<int>>();

            // First pass per falling: grid, wild replacement and line count, each list gaining
            // exactly one entry per falling.
            for (int i = 0; i < PiratesFallings; i++)
            {
                // A falling with rails gets its own 5-by-3 grid, filled at index i, which matches
                // because exactly one entry is added per falling.
                if (n["data"]["result"]["fallings"][i]["rails"] != null)
                {
                    this.PiratesRails.Add(new int[5, 3]);
                    for (int count3 = 0; count3 < 5; count3++)
                    {
                        for (int count4 = 0; count4 < 3; count4++)
                        {
                            PiratesRails[i][count3, count4] = n["data"]["result"]["fallings"][i]["rails"][count3][count4].AsInt;
                        }
                    }
                } else {
                    // A null placeholder keeps the index aligned for fallings without a grid.
                    this.PiratesRails.Add(null);
                }




                //WILD REPLACED

                if (n["data"]["result"]["fallings"][i]["wild_replaced"] != null)
                {
                    // Icon, row and reel of the replacement come straight from the wild_replaced
                    // object.
                    PiratesWildReplaced PiratesNewWildReplacedLine = new PiratesWildReplaced();

                    PiratesNewWildReplacedLine.IconId = n["data"]["result"]["fallings"][i]["wild_replaced"]["icon"].AsInt;
                    PiratesNewWildReplacedLine.Line = n["data"]["result"]["fallings"][i]["wild_replaced"]["line"].AsInt;
                    PiratesNewWildReplacedLine.Rail = n["data"]["result"]["fallings"][i]["wild_replaced"]["rail"].AsInt;

                    // Same object under a second name, so the WildRail and WildLine set through it
                    // end up in the record added to the list.
                    PiratesWildReplaced wildReplaced = PiratesNewWildReplacedLine;

                    // The icon is written into the falling's own grid when it has one, otherwise
                    // into the base rails.
                    if (this.PiratesRails[i] != null)
                        this.PiratesRails[i][wildReplaced.Rail, wildReplaced.Line] = wildReplaced.IconId;
                    else
                        rails[wildReplaced.Rail, wildReplaced.Line] = wildReplaced.IconId;

                    // Scans every cell reel by reel and row by row; each cell equal to 0
                    // overwrites the stored position, so the last such cell wins.
                    for (int i1 = 0; i1 < 5; i1++)
                    {
                        for (int i2 = 0; i2 < 3; i2++)
                        {
                            if (this.PiratesRails[i] != null)
                            {
                                if (this.PiratesRails[i][i1, i2] == 0)
                                {
                                    wildReplaced.WildRail = i1;
                                    wildReplaced.WildLine = i2;
                                }
                            }
                            else
                            {
                                if (this.rails[i1, i2] == 0)
                                {
                                    wildReplaced.WildRail = i1;
                                    wildReplaced.WildLine = i2;
                                }
                            }
                        }
                    }

                    // Adds the record, now holding both the replaced cell and the scanned wild
                    // cell.
                    WildReplacedList.Add(PiratesNewWildReplacedLine);
                }
                else
                {
                    // Null keeps WildReplacedList aligned with the fallings.
                    WildReplacedList.Add(null);
                }

                // Counts line keys 0 to lastLines present in this falling; a falling with no lines
                // object counts 0.
                if (n["data"]["result"]["fallings"][i]["lines"] != null) {
                    int intH = 0;
                    for (int j = 0; j < this.UserStatus.lastLines + 1; j++) {
                        if (n["data"]["result"]["fallings"][i]["lines"][j.ToString()] != null) {
                            intH += 1;
                        }
                    }
                    // This count sizes the falling's position grid in the second pass.
                    this.PiratesTotalWinLines.Add(intH);
                } else {
                    this.PiratesTotalWinLines.Add(0);
                }
            }

            // Second pass reads the lines only for fallings that carry rails; the rest get null
            // entries in every list.
            for (int i = 0; i < PiratesFallings; i++) {
                if (n["data"]["result"]["fallings"][i]["rails"] != null) {
                    int count = 0; //reserved
                    this.PiratesWinSquaresQnt.Add(new List<int>());
                    // Sized from the first-pass count, which scans the same key range, so count
                    // never exceeds its rows.
                    this.PiratesSquarePositions.Add(new int[PiratesTotalWinLines[i], 5]);
                    this.PiratesAudioNumbers.Add(new List<List<int>>());
                    this.PiratesEachLineCoinsWon.Add(new List<int>());
                    this.PiratesWinLinesList.Add(new List<int>());
                    this.PiratesFiveInARowPresent.Add(false);
                    // Same key range as the first pass; each found key fills row count and
                    // advances it.
                    for (int j = 0; j < this.UserStatus.lastLines + 1; j++) {
                        if (n["data"]["result"]["fallings"][i]["lines"][j.ToString()] != null) {
                            this.PiratesWinSquaresQnt[i].Add(n["data"]["result"]["fallings"][i]["lines"][j.ToString()]["count"].AsInt);
                            for (int k = 0; k < 5; k++) {
                                // Row count of this falling's grid receives the line's five
                                // positions.
                                this.PiratesSquarePositions[i][count, k] = n["data"]["result"]["fallings"][i]["lines"][j.ToString()]["positions"][k].AsInt;
                            }
                            if (n["data"]["result"]["fallings"][i]["lines"][j.ToString()]["count"].AsInt == 5) {
                                this.PiratesFiveInARowPresent[i] = true;       
                            }
                            this.PiratesEachLineCoinsWon[i].Add(n["data"]["result"]["fallings"][i]["lines"][j.ToString()]["coins"].AsInt);
                            this.PiratesAudioNumbers[i].Add(new List<int>());
                            for (int k = 0; k < n["data"]["result"]["fallings"][i]["lines"][j.ToString()]["list"].AsArray.Count; k++) {
                                int value = n["data"]["result"]["fallings"][i]["lines"][j.ToString()]["list"][k].AsInt;
                                // Icon ids are deduplicated per line, keeping first-seen order.
                                if (this.PiratesAudioNumbers[i][count].Contains(value) == false) {
                                    this.PiratesAudioNumbers[i][count].Add(value); 
                                }
                            }
                            // Line number stored as key minus one, matching the other parses.
                            PiratesWinLinesList[i].Add(j - 1);
                            count++;
                        }
                    }
                } else {
                    // Every per-falling list gets a null or false entry so all of them stay the
                    // same length.
                    PiratesWinSquaresQnt.Add(null);
                    PiratesSquarePositions.Add(null);
                    PiratesAudioNumbers.Add(null);
                    PiratesEachLineCoinsWon.Add(null);
                    PiratesWinLinesList.Add(null);
                    PiratesFiveInARowPresent.Add(false);
                }

            }
        }

        // The games.bonus flag read above is copied to UserData.
        UserData.BonusGameAvailable = this.UserStatus.bonusGameAvailable;
        UserData.TotalWin = n["data"]["coins"].AsInt;
        UserData.Points = n["data"]["user_status"]["points"].AsInt;
        UserData.PointsTolvlup = n["data"]["next_level"]["points"].AsInt;


        // Same delta rule as the other parses for NewFreeSpins.
        int tempFreeSpins = UserData.FreeSpins;
        UserData.FreeSpins = n["data"]["user_status"]["free_spins"][this.UserStatus.stage.ToString()].AsInt;
        int currentfreeSpins = UserData.FreeSpins - tempFreeSpins;
        if (currentfreeSpins > 0 && tempFreeSpins == 0)
        {
            UserData.NewFreeSpins = currentfreeSpins;
        }
        else if (currentfreeSpins > 0 && tempFreeSpins != 0)
        {
            UserData.NewFreeSpins = currentfreeSpins + 1;
        }


        Debug.Log("FREE SPINS: " + UserData.FreeSpins);
        
        
        // Level is overwritten from top-level data.level after the user_status level set at the
        // start.
        UserData.Level = n["data"]["level"].AsInt;
        UserData.BoosterX2 = n["data"]["user_status"]["booster"]["available"]["x2"].AsInt;
        UserData.BoosterX3 = n["data"]["user_status"]["booster"]["available"]["x3"].AsInt;
        UserData.BoosterX4 = n["data"]["user_status"]["booster"]["available"]["x4"].AsInt;
        UserData.BoosterX5 = n["data"]["user_status"]["booster"]["available"]["x5"].AsInt;
        UserData.Maxbet = n["data"]["user_status"]["bet"]["max"].AsInt;
        UserData.Maxlines = n["data"]["user_status"]["lines"]["max"].AsInt;
        
        // Static LastWin and the running free-spin total both take this spin's coins.
        LastWin = n["data"]["coins"].AsInt;
        
        if (UserData.FreeSpinsActive)
        {
            UserData.FreeSpinsWin += LastWin;
        }
        
        UserData.RiskGameAvailable = this.UserStatus.riskGameAvailable;
        
        if (n["data"]["user_status"]["next_level"]["achieved"].AsBool)
        {
            Debug.LogError("Level up!");
            UserData.IsLvlUp = true;
            UserData.LvlUpCoins = n["data"]["user_status"]["bonuses"]["level_achieved"].AsInt;
        }
        
        //SLOTS 2
        int[] lastSlots = UserData.Slots;
        // Slot list is rebuilt, then checked against the previous array for a newly unlocked last
        // slot.
        UserData.Slots = new int[n["data"]["user_status"]["slots"].Count];
        for (int i = 0; i < n["data"]["user_status"]["slots"].Count; i++)
        {
            UserData.Slots[i] = n["data"]["user_status"]["slots"][i].AsInt;
        }

        // A longer list whose last slot was not there before adds that slot to UnlockSlots.
        if (lastSlots != null && UserData.Slots.GetLength(0) > lastSlots.GetLength(0) && !lastSlots.Contains(UserData.Slots.Last()))
        {
            UserData.UnlockSlots.Add(UserData.Slots.Last<int>());
        }
        if (UserData.Slots != null)
        {
            if (UserData.PreviousSlots == null)
            {
                UserData.PreviousSlots = UserData.Slots.ToList<int>(); 
            }
            var currentSlots = new List<int>();

            //Всі нові слоти
            foreach (int i in UserData.Slots)
            {
                if (UserData.PreviousSlots.Contains(i))
                {
                    continue;    
                }
                if (UserData.BoughtSlots.Contains(i))
                {
                    continue;   
                }
                currentSlots.Add(i);
            }

            //Після нових ---> Купленні(поп апи)

            UserData.PreviousSlots = UserData.Slots.ToList<int>();

            foreach (var i in UserData.BoughtSlots)
            {
                UserData.PreviousSlots.Add(i);
            }
        }

        // Same achievement handling as Parse: clear, log, then add and generate each id not yet
        // known.
        AchievementsManager.Achieved.Clear();
        if (AchievementsManager.AchievementNumbers != null)
        {
            string balls = string.Empty;
            foreach (int ball in AchievementsManager.AchievementNumbers)
            {
                balls +=  ball + "   ";
            }
            Debug.LogWarning("ACHIEVEMENTS = " + balls);
        }

        int ballscount = n["data"]["user_status"]["achievements"].AsArray.Count;
        DebugConsole.LogWarning("ACHIEVEMENTS COUNT = " + ballscount);
        if (ballscount > 0)
        {
            List<int> newsballs = new List<int>();
            for (int i = 0; i < ballscount; i++)
            {
                newsballs.Add(n["data"]["user_status"]["achievements"][i]["id"].AsInt);
            }

            for (int i = 0; i < newsballs.Count; i++)
            {

                if (AchievementsManager.AchievementNumbers != null)
                {
                    if (AchievementsManager.AchievementNumbers.Contains (newsballs [i]) == false) {
                        AchievementsManager.AchievementNumbers.Add (newsballs [i]);
                        AchievementsManager.GenerateAchievment (newsballs [i], n ["data"] ["user_status"] ["achievements"] [i] ["bonus"].AsInt);
                    }

                }
            }

        }
    }

    
    //USERSTATUS CLEAN
	public void ParseUserStatus(JSONNode n) {
		//new USERSTATUS RESULT
		UserData.LastSpinBalance = n["data"]["user_status"]["balance"].AsInt;
		// ParseUserStatus updates player state only: balance, points, level, free spins, boosters,
		// bet limits, slots and achievements, with no win lines or grids. It reads data.coins,
		// data.next_level and data.level as well, so the node must have the same shape as a spin
		// response.
		UserData.Points = n["data"]["user_status"]["points"].AsInt;
		UserData.PointsTolvlup = n["data"]["user_status"]["next_level"]["points"].AsInt;
		UserData.Level = n["data"]["user_status"]["level"].AsInt;
		UserData.BonusTimer = n["data"]["user_status"]["bonuses"]["periodic"]["time_left"].AsInt;
		// PreviousSlots and AvailableStages are rebuilt from the slots array, as in the other
		// parses.
		UserData.PreviousSlots = new List<int>();
		UserData.AvailableStages = new int[n["data"]["user_status"]["slots"].Count];
		for (int i = 0; i < n["data"]["user_status"]["slots"].Count; i++) {
			UserData.AvailableStages[i] = n["data"]["user_status"]["slots"][i].AsInt;
			UserData.PreviousSlots.Add(n["data"]["user_status"]["slots"][i].AsInt);
		}
		
		//USER STATUS
		UserStatus.points = n["data"]["user_status"]["points"].AsInt;
		UserStatus.level = n["data"]["user_status"]["level"].AsInt;
		UserStatus.stage = n["data"]["user_status"]["slot"].AsInt;
		UserStatus.totalStages = n["data"]["user_status"]["slots"].AsInt;
		UserStatus.lastWin = n["data"]["user_status"]["last_win"].AsInt;

        UserStatus.freeSpins = n["data"]["user_status"]["free_spins"][UserStatus.stage.ToString()].AsInt;

        // The existing notification value is lowered by LastFreeSpins + 1 when that is non-zero;
        // it is not reassigned from the response first.
        if (UserData.LastFreeSpins != 0)
        {
            UserData.LastFreeSpinsInNotification -= (UserData.LastFreeSpins + 1);
        }

        // Must precede the LastFreeSpins update so an increase in free spins clears FreeSpinsInit.
        if (UserStatus.freeSpins > UserData.LastFreeSpins)
        {
            UserData.FreeSpinsInit = false;
        }

        UserData.LastFreeSpins = n["data"]["user_status"]["free_spins"][UserStatus.stage.ToString()].AsInt;

        UserStatus.balance = n["data"]["user_status"]["balance"].AsInt;
        // No bonus-game flag is read here; only the risk flag is.
        UserStatus.riskGameAvailable = n["data"]["user_status"]["games"]["risk"]["available"].AsBool;
        UserStatus.lastBet = n["data"]["user_status"]["bet"]["last"].AsInt;
        UserStatus.maxBet = n["data"]["user_status"]["bet"]["max"].AsInt;
        UserStatus.lastLines = n["data"]["user_status"]["lines"]["last"].AsInt;
        UserStatus.maxLines = n["data"]["user_status"]["lines"]["max"].AsInt;
        UserStatus.levelUP = n["data"]["user_status"]["next_level"]["achieved"].AsBool;
        UserStatus.pointsToLvlUp = n["data"]["user_status"]["next_level"]["points"].AsInt;
		
		
		// Copies whatever bonus flag UserStatus already holds; ParseZombie sets both values again
		// right after calling this method.
		UserData.BonusGameAvailable = this.UserStatus.bonusGameAvailable;
		UserData.TotalWin = n["data"]["coins"].AsInt;
		UserData.Points = n["data"]["user_status"]["points"].AsInt;
		UserData.PointsTolvlup = n["data"]["next_level"]["points"].AsInt;
		
		
		// NewFreeSpins follows the same rule as the spin parsers: from 0 to 8 gives 8, from 2 to 8
		// gives 7.
		int tempFreeSpins = UserData.FreeSpins;
		UserData.FreeSpins = n["data"]["user_status"]["free_spins"][this.UserStatus.stage.ToString()].AsInt;
		int currentfreeSpins = UserData.FreeSpins - tempFreeSpins;
		if(currentfreeSpins > 0 && tempFreeSpins == 0){
			UserData.NewFreeSpins = currentfreeSpins;
		}else if(currentfreeSpins > 0 && tempFreeSpins != 0){
			UserData.NewFreeSpins = currentfreeSpins + 1;
		}
		
		Debug.Log("FREE SPINS: " + UserData.FreeSpins);
		
		// Level is replaced by top-level data.level after the user_status value set earlier.
		UserData.Level = n["data"]["level"].AsInt;
		UserData.BoosterX2 = n["data"]["user_status"]["booster"]["available"]["x2"].AsInt;
		UserData.BoosterX3 = n["data"]["user_status"]["booster"]["available"]["x3"].AsInt;
		UserData.BoosterX4 = n["data"]["user_status"]["booster"]["available"]["x4"].AsInt;
		UserData.BoosterX5 = n["data"]["user_status"]["booster"]["available"]["x5"].AsInt;
		UserData.Maxbet = n["data"]["user_status"]["bet"]["max"].AsInt;
		UserData.Maxlines = n["data"]["user_status"]["lines"]["max"].AsInt;
		
		// The static LastWin and the free-spin total take data.coins even though no lines are
		// parsed.
		LastWin = n["data"]["coins"].AsInt;
		
		if (UserData.FreeSpinsActive) {
			UserData.FreeSpinsWin += LastWin;
		}
		
		UserData.RiskGameAvailable = this.UserStatus.riskGameAvailable;
		
		if (n["data"]["user_status"]["next_level"]["achieved"].AsBool) {
			Debug.LogError("Level up!");
			UserData.IsLvlUp = true;
			UserData.LvlUpCoins = n["data"]["user_status"]["bonuses"]["level_achieved"].AsInt;
		}
		
		//SLOTS 2
		int[] lastSlots = UserData.Slots;
		// The slot array is replaced, and a newly added last slot is queued in UnlockSlots.
		UserData.Slots = new int[n["data"]["user_status"]["slots"].Count];
		for (int i = 0; i < n["data"]["user_status"]["slots"].Count; i++) {
			UserData.Slots[i] = n["data"]["user_status"]["slots"][i].AsInt;
		}

		if (lastSlots != null && UserData.Slots.GetLength(0) > lastSlots.GetLength(0) && !lastSlots.Contains(UserData.Slots.Last()))
		{
			UserData.UnlockSlots.Add(UserData.Slots.Last<int>());
		}
		if (UserData.PreviousSlots == null) {
			UserData.PreviousSlots = UserData.Slots.ToList<int>(); 
		}
		var currentSlots = new List<int>();
		
		//Всі нові слоти
		foreach (int i in UserData.Slots) {
			if (UserData.PreviousSlots.Contains(i))
			{
				continue;    
			}
			if (UserData.BoughtSlots.Contains(i))
			{
				continue;   
			}
			currentSlots.Add(i);
		}
		
		//Після нових ---> Купленні(поп апи)
		
		UserData.PreviousSlots = UserData.Slots.ToList<int>();
		
		foreach(var i in UserData.BoughtSlots){
			UserData.PreviousSlots.Add(i);
		}
		
		
		// Achievement handling matches the other parses, so calling this after a spin parse can
		// generate nothing new for ids already added.
		AchievementsManager.Achieved.Clear();
		if (AchievementsManager.AchievementNumbers != null)
		{
			string balls = string.Empty;
			foreach (int ball in AchievementsManager.AchievementNumbers)
			{
				balls +=  ball + "   ";
			}
			Debug.LogWarning("ACHIEVEMENTS = " + balls);
		}
		
		int ballscount = n["data"]["user_status"]["achievements"].AsArray.Count;
		DebugConsole.LogWarning("ACHIEVEMENTS COUNT = " + ballscount);
		if (ballscount > 0)
		{
			List<int> newsballs = new List<int>();
			for (int i = 0; i < ballscount; i++)
			{
				newsballs.Add(n["data"]["user_status"]["achievements"][i]["id"].AsInt);
			}
			
			for (int i = 0; i < newsballs.Count; i++)
			{
				
				if (AchievementsManager.AchievementNumbers != null)
				{
					if (AchievementsManager.AchievementNumbers.Contains(newsballs[i]) == false)
					{
						AchievementsManager.AchievementNumbers.Add(newsballs[i]);
						AchievementsManager.GenerateAchievment(newsballs[i], n["data"]["user_status"]["achievements"][i]["bonus"].AsInt);
					}
					
				}
			}
		}
    }


    //Zombie Virus Mode
    public bool IsZombieVirus = false;
    /// <summary>
    /// One virus multiplier per winning line, 0 for lines without one; filled only by ParseZombie.
    /// </summary>
    public int[] LineMultiplierValue;
    public List<int> ghostIcons = new List<int>();
    /// <summary>
    /// Zombie parser: runs ParseUserStatus for player state, then reads win lines with optional
    /// virus multipliers and coins, and picks rails from the virus grid in result.spins when
    /// present, otherwise from data.rails. ChangedRails always holds the data.rails grid.
    /// </summary>
    public void ParseZombie(JSONNode n)
    {
        // The raw node is stored here because ParseUserStatus does not store it.
        UserData.LastSpinResult = n;
        // Runs first, so the player-state fields, slots and achievements are already updated
        // before the lines are read.
        ParseUserStatus(n);

        // The drawer's multiplier list is emptied only when an instance exists; otherwise the step
        // is skipped.
        if (GraphicsDrawerBase.Instance != null)
        {
            GraphicsDrawerBase.Instance.LineMultiplierValueList.Clear();
        }
        
        // The bonus flag comes from games.zombie and replaces the value ParseUserStatus copied to
        // UserData.
        UserStatus.bonusGameAvailable = n["data"]["user_status"]["games"]["zombie"]["available"].AsBool;
        UserData.BonusGameAvailable = UserStatus.bonusGameAvailable;
        coinsGot = n["data"]["Balance"].AsInt;
        pointsGot = n["data"]["points"].AsInt;
        scatter = n["data"]["bonuses"]["scatter"].AsBool;
        bonusFreeSpins = n["data"]["bonuses"]["free_spins"].AsInt;
        usedBooster = n["data"]["used_booster"].AsBool;

        // Reset here and never set again in this parser.
        Respin = false;
        // Same sizing rule as the other parses: result entries less a non-empty spins entry.
        totalWinlines = n["data"]["result"].Count;
        if (n["data"]["result"]["spins"].ToString().Length > 0)
        {
            totalWinlines -= 1;
        }

        audioNumbers = new List<int>[totalWinlines];
        winlineList = new int[totalWinlines];
        squarePositions = new int[totalWinlines, 5];
        winSquaresQnt = new int[totalWinlines];
        eachLineCoinsWon = new int[totalWinlines];
        invertStatus = new bool[totalWinlines];
        // Allocated with the other per-line arrays, so entries for lines without a virus stay 0.
        LineMultiplierValue = new int[totalWinlines];
        fiveInARow = false;
        int count = 0; //reserved
        int count1 = 0; //all
        for (; count1 < this.UserStatus.lastLines + 1; count1++)
        {
            // Same layout test as Parse: a result count equal to maxLines means numeric indexing,
            // and winlineList stores count1 unchanged.
            if (n["data"]["result"].Count == UserStatus.maxLines)
            {
                Debug.LogError("HUGE FUCKING PROBLEM");
                if (n["data"]["result"][count1] != null)
                {
                    winSquaresQnt[count] = n["data"]["result"][count1]["count"].AsInt;
                    for (int i = 0; i < 5; i++)
                    {
                        squarePositions[count, i] = n["data"]["result"][count1]["positions"][i].AsInt;
                    }
                    if (n["data"]["result"][count1]["count"].AsInt == 5)
                    {
                        fiveInARow = true;
                    }
                    audioNumbers[count] = new List<int>();
                    string abc = string.Empty;
                    abc += "IconsCount = " + n["data"]["result"][count1]["list"].Count;
                    for (int i = 0; i < n["data"]["result"][count1]["list"].Count; i++)
                    {
                        abc += "  ID = " + n["data"]["result"][count1]["list"][i].AsInt;
                        if (audioNumbers[count].Contains(n["data"]["result"][count1]["list"][i].AsInt) == false)
                        {
                            abc += " Add = " + n["data"]["result"][count1]["list"][i].AsInt;
                            audioNumbers[count].Add(n["data"]["result"][count1]["list"][i].AsInt);
                        }
                    }

                    eachLineCoinsWon[count] = n["data"]["result"][count1]["coins"].AsInt;

                    // A virus object replaces the line payout with its own coins, and records its
                    // multiplier when one is given.
                    if (n["data"]["result"][count1]["virus"] != null)
                    {
                        if (n["data"]["result"][count1]["virus"]["multiplier"] != null)
                        {
                            int multiplier = n["data"]["result"][count1]["virus"]["multiplier"].AsInt;
                            Debug.Log("This line was modified by a virus!!!!!!!!!!" + multiplier);
                            this.LineMultiplierValue[count] = multiplier;
                        }

                        // Virus coins override the plain payout; a 50-coin line with 150 virus
                        // coins stores 150.
                        eachLineCoinsWon[count] = n["data"]["result"][count1]["virus"]["coins"].AsInt;
                    }

                    winlineList[count] = count1;
                    count++;
                    
                }
            }
            else
            {
                // Keyed layout, read by decimal string key as in Parse.
                if (n["data"]["result"][count1.ToString()] != null)
                {
                    winSquaresQnt[count] = n["data"]["result"][count1.ToString()]["count"].AsInt;
                    for (int i = 0; i < 5; i++)
                    {
                        squarePositions[count, i] = n["data"]["result"][count1.ToString()]["positions"][i].AsInt;
                    }
                    if (n["data"]["result"][count1.ToString()]["count"].AsInt == 5)
                    {
                        fiveInARow = true;
                    }
                    audioNumbers[count] = new List<int>();
                    string abc = string.Empty;
                    abc += "IconsCount = " + n["data"]["result"][count1.ToString()]["list"].Count;
                    for (int i = 0; i < n["data"]["result"][count1.ToString()]["list"].Count; i++)
                    {
                        abc += "  ID = " + n["data"]["result"][count1.ToString()]["list"][i].AsInt;
                        if (audioNumbers[count].Contains(n["data"]["result"][count1.ToString()]["list"][i].AsInt) == false)
                        {
                            abc += " Add = " + n["data"]["result"][count1.ToString()]["list"][i].AsInt;
                            audioNumbers[count].Add(n["data"]["result"][count1.ToString()]["list"][i].AsInt);
                        }
                    }

                    eachLineCoinsWon[count] = n["data"]["result"][count1.ToString()]["coins"].AsInt;

                    // Same virus override in the keyed layout.
                    if (n["data"]["result"][count1.ToString()]["virus"] != null)
                    {
                        if (n["data"]["result"][count1.ToString()]["virus"]["multiplier"] != null)
                        {
                            int multiplier = n["data"]["result"][count1.ToString()]["virus"]["multiplier"].AsInt;
                            Debug.Log("This line was modified by a virus!!!!!!!!!!" + multiplier);
                            this.LineMultiplierValue[count] = multiplier;
                        }

                        eachLineCoinsWon[count] = n["data"]["result"][count1.ToString()]["virus"]["coins"].AsInt;
                    }

                    // Keyed lines store key minus one, so key "2" gives winlineList 1.
                    winlineList[count] = count1 - 1;
                    count++;
                }
            }
			
		}

		// A local 5-by-5 grid, published to rails only when the virus grid is present.
		int[,] rails = new int[5, 5];
		// A spins entry marks a virus spin; its grid, indexed [reel][row], becomes rails with four
		// rows read per reel.
		if (n["data"]["result"]["spins"] != null)
		{
            Debug.Log("VirusPresent!");
			IsZombieVirus = true;
			for (int j = 0; j < 5; j++) {
				for (int k = 0; k < 4; k++) {
					rails[j, k] = n["data"]["result"]["spins"][j][k].AsInt;
				}
			}
			this.rails = rails;

		}
		else
		{
            Debug.Log("VirusNotPresent!");
			// Without a virus, rails is set from ChangedRails after that grid is built below.
			IsZombieVirus = false;
		}

        // Always read from data.rails, four rows per reel, whether or not a virus occurred.
        int[,] changedRails = new int[5, 5];
        for (int j = 0; j < 5; j++)
        {
            for (int k = 0; k < 4; k++)
            {
                changedRails[j, k] = n["data"]["rails"][j][k].AsInt;
            }
        }
        ChangedRails = changedRails;

	    // With no virus, rails and ChangedRails refer to the same array, so a write through either
	    // is seen by both.
	    if (!IsZombieVirus)
	    {
	        this.rails = changedRails;	
	    }
    }


    /// <summary>
    /// Text view of rails: three lines of text, each holding one row across all five reels
    /// separated by spaces, so only rows 0 to 2 of a 5-by-5 grid appear.
    /// </summary>
    public string GetRailsInStringFormat()
    {
        string bb = string.Empty;
        // Outer loop walks rows and inner loop walks reels, transposing the [reel, row] layout
        // into rows of text.
        for (int count4 = 0; count4 < 3; count4++)
        {
            for (int count3 = 0; count3 < 5; count3++)
            {
                // Each value is followed by a space, so every text line ends with a trailing space
                // before the newline.
                bb += this.rails[count3, count4] + " ";
            }

            bb += System.Environment.NewLine;
        }
        return bb;
    }

}
