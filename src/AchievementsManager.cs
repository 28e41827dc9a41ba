/*
 * Keeps the player's achievement state and opens the achievement popups. AchievementsHandler turns
 * a server reply into one progress entry per achievement type. It records the numbers of met tiers
 * in AchievementNumbers and, when an earlier state exists, puts each type whose level rose into
 * Achieved. GenerateAchievment adds to Achieved directly from an achievement number. The show
 * methods instantiate prefabs from the PopupsContainer found in the static constructor and parent
 * them under the current canvas root. ClearEverything empties the lists, so the next reply is
 * treated as the first again.
 */
#region

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#endregion

/// <summary>
///     Handler for achievements system.
/// </summary>
public static class AchievementsManager
{
    #region Public data and structures.

    /// <summary>
    ///     Achievements data list.
    /// </summary>
    public static List<AchievementListDescription> Achievements = new List<AchievementListDescription>();

    /// <summary>
    ///     Achievement numbers list.
    /// </summary>
    public static List<int> AchievementNumbers;

    /// <summary>
    ///     Achieved achievements list.
    /// </summary>
    public static readonly List<AchievementListDescription> Achieved = new List<AchievementListDescription>();

    #endregion

    #region Private variables and constants.

    /// <summary>
    ///     Active achievement popup.
    /// </summary>
    private static GameObject _activeAchievementPopup;

    /// <summary>
    ///     Active achievement list popup.
    /// </summary>
    private static GameObject _activeAchievementListPopup;

    /// <summary>
    ///     Popups container found in the scene.
    /// </summary>
    public static readonly PopupsContainer Container;

    #endregion

    #region Public properties.
    
    /// <summary>
    /// Static catalogue with one entry per achievement type, and its order matters:
    /// AchievementsHandler maps block i of the server data to AchievementsList[i].AchievementType,
    /// and ShowAchievementsPopup fills entry i from the i-th localized name and description.
    /// </summary>
    public static readonly List<AchievementDescription> AchievementsList = new List<AchievementDescription> {
        new AchievementDescription
        {
            AchievementType = AchievementsType.MasterBooster,
            Values = new [] {10, 50, 500},
            Coins = new [] {1000, 5000, 10000}
        },
        new AchievementDescription
        {
            AchievementType = AchievementsType.SpinToWin,
            Values = new [] {50, 1000, 50000},
            Coins = new [] {100, 1000, 10000}
        },
        new AchievementDescription
        {
            AchievementType = AchievementsType.BestWinner,
            Values = new [] {2500, 50000, 1000000},
            Coins = new [] {500, 2500, 10000}
        },
        new AchievementDescription
        {
            AchievementType = AchievementsType.HeroSlots,
            Values = new [] {10, 100, 1000},
            Coins = new [] {200, 1000, 5000}
        },
        new AchievementDescription
        {
            AchievementType = AchievementsType.ThanksGiving,
            Values = new [] {15, 100, 1000},
            Coins = new [] {200, 1000, 5000}
        },
        new AchievementDescription
        {
            AchievementType = AchievementsType.MaxBet,
            Values = new [] {50, 250, 5000},
            Coins = new [] {500, 2000, 10000}
        },
        new AchievementDescription
        {
            AchievementType = AchievementsType.LikeMiniGames,
            Values = new [] {5, 100, 1000},
            Coins = new [] {500, 2500, 10000}
        },
        new AchievementDescription
        {
            AchievementType = AchievementsType.BonusKing,
            Values = new [] {25, 250, 5000},
            Coins = new [] {250, 1500, 4000}
        },
        new AchievementDescription
        {
            AchievementType = AchievementsType.Adventurer,
            Values = new[] {2, 5, 25},
            Coins = new[] {300, 1500, 15000}
        }
    };

    #endregion

    #region Constructors.

    /// <summary>
    ///     Initializes the <see cref="AchievementsManager" /> class.
    ///     Finds the popups container.
    /// </summary>
    static AchievementsManager()
    {
        // Runs once, on first use of any static member, so the PopupsContainer must already be in
        // the loaded scene by then; every later popup uses the container found here.
        Container = Object.FindObjectOfType<PopupsContainer>();

        if (Container == null)
        {
            DebugConsole.LogError("Achievements container missed!");
        }
    }

    #endregion

    #region Public methods.

    /// <summary>
    ///     Logs the achievements system initialization.
    /// </summary>
    public static void Initialize()
    {
        DebugConsole.LogError("Achievements initialized");
    }

    /// <summary>
    ///     Shows achievements popup.
    /// </summary>
    /// <param name="achievementsType" >Achievement type.</param>
    /// <param name="level">Achievement level.</param>
    /// <param name="gameEvent">Event source.</param>
    public static void ShowAchievementsPopup(AchievementsType achievementsType, int level, GameEvent gameEvent)
    {
        // On every call, refreshes each entry's name and message by list index from the localized
        // popup data in the current language, so a language change shows on the next popup.
        for (int i = 0; i < AchievementsList.Count; i++)
        {
            AchievementsList[i].AchievementName =
                (string) FontsController.PopupsNode[LocalizationSettings.GetStringLanguage()]["Achivement"]["AchievementNames"][i];
            AchievementsList[i].Message = (string) FontsController.PopupsNode[LocalizationSettings.GetStringLanguage()]["Achivement"]
                ["AchievementDescription"][i];
        }

        GameManager.CurrentDarkBGCanvas.SetActive(true);

        // A new popup is created on every call, and the field keeps only the latest one.
        _activeAchievementPopup = Object.Instantiate(Container.AchievementPopup);
        _activeAchievementPopup.transform.SetParent(GameManager.CurrentCanvasRoot.transform, false);

        AchievementDescription description = AchievementsList.Find(item => item.AchievementType == achievementsType);
        if (description != null)
        {
            if (_activeAchievementPopup != null)
            {
                _activeAchievementPopup.transform.SetParent(GameManager.CurrentCanvasRoot.transform);
                if (_activeAchievementPopup != null && _activeAchievementPopup.GetComponent<RectTransform>() != null)
                {
                    RectTransform rect = _activeAchievementPopup.GetComponent<RectTransform>();
                    rect.anchoredPosition3D = new Vector3(rect.anchoredPosition3D.x, rect.anchoredPosition3D.y, -1500f);
                }

                // Hands the catalogue entry, the level and the source event to the popup's
                // Achievement component, which does the display.
                _activeAchievementPopup.GetComponent<Achievement>().Show(description, level, gameEvent);
            }
        }

        // Set on every call, whether or not a matching catalogue entry was found.
        PopupsManager.IsPopupShown = true;
    }

    /// <summary>
    ///     Shows achievement list.
    /// </summary>
    public static void ShowAchievementsListPopup()
    {
        if (GameManager.CurrentDarkBGCanvas != null)
        {
            GameManager.CurrentDarkBGCanvas.SetActive(true);
        }

        _activeAchievementListPopup = Object.Instantiate(Container.AchievementListPopup);
        if (_activeAchievementListPopup != null)
        {
            _activeAchievementListPopup.transform.SetParent(GameManager.CurrentCanvasRoot.transform);
            _activeAchievementListPopup.transform.localPosition = new Vector3(0, 0, 0);
            _activeAchievementListPopup.transform.localScale = new Vector3(1, 1, 1);

            // ToArray passes a copy, so a later reply that replaces Achievements does not change
            // the array the open list was given.
            _activeAchievementListPopup.GetComponent<AchievementsList>().Show(Achievements.ToArray());
        }
    }

    /// <summary>
    ///     Handles achievements data.
    /// </summary>
    /// <param name="result">The result.</param>
    public static void AchievementsHandler(SimpleJSON.JSONNode result)
    {
        // A null reply is only logged and leaves every list as it was.
        if (result == null)
        {
            ExceptionsHandler.GetAchievementsClick();
            return;
        }
        
        // Created once and not reset here, so numbers of met tiers build up across replies until
        // ClearEverything.
        if (AchievementNumbers == null)
        {
            AchievementNumbers = new List<int>();
        }

        Achieved.Clear();

        var achievementList = new List<AchievementListDescription>();

        // The reply is read as nine blocks of three entries, where entry i*3+j is tier j of type
        // i, with the fields achieved, value and bonus. The entry starts at tier 0 with level 0.
        // Each met tier raises the level and moves the target and reward to the next tier, or
        // keeps tier 2's on the last one. Example: block 1 with 60 achieved against value 50, then
        // 60 against 1000, ends at level 1 and progress 60, takes full progress and reward from
        // entry 4, and adds number 4.
        for (int i = 0; i < 9; i++)
        {
            AchievementListDescription description = new AchievementListDescription();
            AchievementListDescription achievementListDescription = description;
            achievementListDescription.CurrentProgress = result["data"][i * 3]["achieved"].AsInt;
            achievementListDescription.FullProgress = result["data"][i * 3]["value"].AsInt;
            achievementListDescription.Level = 0;
            achievementListDescription.Reward = result["data"][i * 3]["bonus"].AsInt;
            description = achievementListDescription;
            for (int j = 0; j < 3; j++)
            {
                // Number is overwritten on each pass and ends as i*3+3. Only met tiers add their
                // 1-based number to AchievementNumbers, and the Contains check keeps duplicates
                // out.
                description.Number = i * 3 + j + 1;
                int achieved = result["data"][i * 3 + j]["achieved"].AsInt;
                int value = result["data"][i * 3 + j]["value"].AsInt;
                description.Type = AchievementsList[i].AchievementType;
                // Tiers are checked one by one with no early exit, so a met tier after an unmet
                // one still raises the level.
                if (achieved >= value)
                {
                    if (j == 2)
                    {
                        description.Level = description.Level + 1;
                        description.CurrentProgress = achieved;
                        description.FullProgress = result["data"][i * 3 + 2]["value"].AsInt;
                        description.Reward = result["data"][i * 3 + 2]["bonus"].AsInt;
                    }
                    else
                    {
                        description.Level = description.Level + 1;
                        description.CurrentProgress = achieved;
                        description.FullProgress = result["data"][i * 3 + j + 1]["value"].AsInt;
                        description.Reward = result["data"][i * 3 + j + 1]["bonus"].AsInt;
                    }
                    if (!AchievementNumbers.Contains(description.Number))
                    {
                        AchievementNumbers.Add(description.Number);
                    }
                }
            }
            achievementList.Add(description);
        }

        // With no earlier state, nothing is reported as newly achieved, so the first reply after
        // start or ClearEverything only sets the baseline.
        if (Achievements.Count == 0)
        {
            Achievements = achievementList;
        }
        else
        {
            // Compares entry by entry with the previous reply, which must hold one entry per
            // catalogue type in the same order. For example, a type whose level went from 1 to 2
            // is added to Achieved.
            for (int i = 0; i < AchievementsList.Count; i++)
            {
                AchievementListDescription item = achievementList[i];

                if (item.Level > Achievements[i].Level)
                {
                    Achieved.Add(achievementList[i]);
                }
            }
        }

        Achievements = achievementList;
    }

    /// <summary>
    ///     Generates the real time achievement.
    /// </summary>
    /// <param name="achievementNumber">Achievement number.</param>
    /// <param name="bonus">Achievement bonus.</param>
    public static void GenerateAchievment(int achievementNumber, int bonus)
    {
        // Turns a 1-based achievement number back into a type value and a tier level from 1 to 3.
        // Example: number 5 gives (5-1)/3 = 1 as the type and 5 - 3 = 2 as the level, while number
        // 3 gives type 0, level 3.
        AchievementsType type = (AchievementsType) ((achievementNumber - 1) / 3);
        int level = achievementNumber - ((int) type * 3);
        var achieved = new AchievementListDescription
        {
            Type = type, 
            Level = level,
            Reward = bonus,
        };

        // Only Achieved changes here; Achievements and AchievementNumbers are left as they are.
        Achieved.Add(achieved);
    }

    #endregion

    /// <summary>
    /// Empties the lists without replacing them, and AchievementNumbers stays null if no reply has
    /// been handled yet.
    /// </summary>
    public static void ClearEverything()
    {
        if (Achievements != null)
        {
            Achievements.Clear();
        }

        if (AchievementNumbers != null)
        {
            AchievementNumbers.Clear();
        }

        if (Achieved != null)
        {
            Achieved.Clear();
        }
    }
}
