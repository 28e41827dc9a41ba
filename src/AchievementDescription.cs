/*
 * Plain data holder for one achievement's type, name, message, values and coins.
 */
using UnityEngine;


public class AchievementDescription
{
    public AchievementsType AchievementType;
    public string AchievementName;
    public string Message;

    public int[] Values;
    public int[] Coins;
}
