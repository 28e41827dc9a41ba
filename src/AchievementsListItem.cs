/*
 * Holds the UI references that AchievementsList fills for a single achievement row.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsListItem : MonoBehaviour
{

    public Image[] Stars;

    public TMPro.TextMeshProUGUI AchievementName;
    public TMPro.TextMeshProUGUI AchievementDescription;

    public Slider ProgressBar;
    public TMPro.TextMeshProUGUI ProgressBarValue;

    public TMPro.TextMeshProUGUI RewardsLabel;
}
