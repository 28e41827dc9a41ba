/*
 * Fills a scrolling achievements popup from an array of descriptions, then closes it back to the
 * lobby. Show pairs each item with the description at the same index, sets stars, localized texts,
 * reward and progress, and marks a popup as shown. Hide clears that mark, restores the lobby,
 * hides the dark background and destroys the popup. The scroll buttons push the list by a fixed
 * velocity.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsList : PopupBase
{
    private const float ScrollAmount = 400;

    public ScrollRect AchievementsScrollRect;
    public AchievementsListItem[] AchievementsItems;
    public GameObject[] WebUpDownScroll;

    public VerticalLayoutGroup LayoutGroup;

    public void Show(AchievementListDescription[] achievementListDescriptions)
    {
        if (GameManager.CurrentDarkBGCanvas != null)
        {
            GameManager.CurrentDarkBGCanvas.SetActive(true);
        }

        // A length mismatch only logs a warning; the loop below fills only as many items as both
        // arrays have.
        if (AchievementsItems.Length != achievementListDescriptions.Length)
            DebugConsole.LogWarning("Achievement list and achievement description not equal!");

        for (int i = 0; i < AchievementsItems.Length; i++)
        {
            AchievementsItems[i].AchievementName.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            AchievementsItems[i].AchievementDescription.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        for (int j = 0; j < AchievementsItems.Length && j < achievementListDescriptions.Length; j++)
        {
            // Assumes every item has at least three stars. Star k is lit when k is below Level, so
            // Level 2 lights stars 0 and 1.
            for (int k = 0; k < 3; k++)
            {
                if (k < achievementListDescriptions[j].Level)
                    AchievementsItems[j].Stars[k].gameObject.SetActive(true);
                else
                    AchievementsItems[j].Stars[k].gameObject.SetActive(false);
            }

            // Names and descriptions come from the localized popup table by the same index j, so
            // the table order must match the item order.
            AchievementsItems[j].AchievementName.text = (string)FontsController.PopupsNode[LocalizationSettings.GetStringLanguage()]["Achivement"]["AchievementNames"][j];
            AchievementsItems[j].AchievementDescription.text =
                FontsController.PopupsNode[LocalizationSettings.GetStringLanguage()]["Achivement"][
                    "AchievementDescription"][j]
                    .ToString()
                    .Replace("*",
                        achievementListDescriptions[j].FullProgress.ToString(UserData.LocalizationType,
                            LocalizationSettings.CurrentLanguage.CultureInfo)).Replace("\"", string.Empty);

            AchievementsItems[j].RewardsLabel.text = achievementListDescriptions[j].Reward.ToString(UserData.LocalizationType,
                    LocalizationSettings.CurrentLanguage.CultureInfo);

            // Float ratio for the slider; 30 of 120 gives 0.25, and the label below shows
            // "30/120".
            AchievementsItems[j].ProgressBar.value = (float)achievementListDescriptions[j].CurrentProgress /
                                                     (float)achievementListDescriptions[j].FullProgress;
            AchievementsItems[j].ProgressBarValue.text =
                achievementListDescriptions[j].CurrentProgress.ToString(UserData.LocalizationType,
                        LocalizationSettings.CurrentLanguage.CultureInfo) + "/" +
                achievementListDescriptions[j].FullProgress.ToString(UserData.LocalizationType,
                    LocalizationSettings.CurrentLanguage.CultureInfo);
        }

        PopupsManager.IsPopupShown = true;
    }

    public void Hide()
    {
        PopupsManager.IsPopupShown = false;
        if (LobbyGui.Instance != null)
        {
            LobbyGui.Instance.DeactivateAll(true, "Achiv list" + UserData.GetCurrentMethod());
        }
        if (GameManager.CurrentDarkBGCanvas != null)
        {
            GameManager.CurrentDarkBGCanvas.SetActive(false);
        }
        Destroy(gameObject);
    }

    public void ScrollDown()
    {
        // A push is applied only while the list is at rest, so repeated presses do not stack
        // velocity.
        if (AchievementsScrollRect.velocity.y == 0)
        {
            AchievementsScrollRect.velocity = new Vector2(0, ScrollAmount);
        }
    }

    public void ScrollUp()
    {
        if (AchievementsScrollRect.velocity.y == 0)
        {
            AchievementsScrollRect.velocity = new Vector2(0, -ScrollAmount);
        }
    }
}
