/*
 * Plain data holder for one player status: points, level, stage progress, spins, balance, bet and
 * line limits, and level-up flags, with no parsing or logic of its own.
 */
using UnityEngine;

using SimpleJSON;

public class UserStatus_ {

	public int points{get; set;}
	public int level{get; set;}
	public int stage{get; set;}
	public int totalStages{get; set;}
	public int lastWin{get; set;}
	public int freeSpins{get; set;}
	public int lastFreeSpins{get; set;}
	public int balance{get; set;}
	public bool bonusGameAvailable{get; set;}
	public bool riskGameAvailable{get; set;}
	public int lastBet{get; set;}
	public int maxBet{get; set;}
	public int lastLines{get; set;}
	public int maxLines{get; set;}
	public bool levelUP{get; set;}
	public int pointsToLvlUp{get; set;}	
}
