/*
 * Localizes the achievement popup. Start subscribes SwitchLanguage to language changes, points
 * TextsNode at the shared popups tree in FontsController, sets the current font on each assigned
 * label and fills the labels once. Texts are read as TextsNode[language][section][key]: popup
 * strings come from the _popupName section, and the Ok and Share captions come from the shared
 * Common section. Unassigned labels are skipped.
 */
using UnityEngine;
using TMPro;

public class AchievementLocalizer : LocalizerBase
{
    public static AchievementLocalizer Instance;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Reward;
    public TextMeshProUGUI Ok;
    public TextMeshProUGUI Share;

    /// <summary>
    /// Section key inside the popups tree; it must match the text asset exactly as spelled.
    /// </summary>
    private string _popupName = "Achivement";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;

        // base.Start is not called, so any Resources asset is ignored and this shared tree is the
        // only text source.
        TextsNode = FontsController.PopupsNode;

        Instance = this;

        if (Title != null)
        {
            Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Reward != null)
        {
            Reward.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Ok != null)
        {
            Ok.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Share != null)
        {
            Share.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (Title != null)
        {
            Title.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title1"];
        }

        if (Reward != null)
        {
            Reward.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Reward"];
        }

        if (Ok != null)
        {
            Ok.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Ok"];
        }

        if (Share != null)
        {
            Share.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Share"];
        }
    }
}
