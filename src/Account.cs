/*
 * Plain holder of a player's name and logged-in state.
 */
using UnityEngine;

public class Account
{
	public string PlayerName { get; set;}
	public bool IsLoggedIn { get; set;}
}
