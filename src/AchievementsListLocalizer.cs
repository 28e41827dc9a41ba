/*
 * Localizes the achievements list the same way as the achievement popup. Fonts are set once in
 * Start. SwitchLanguage reads the title from the Achivement section and gives every reward label
 * the shared Common Reward string.
 */
using UnityEngine;
using TMPro;

public class AchievementsListLocalizer : LocalizerBase
{
    public static AchievementsListLocalizer Instance;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI[] Reward;

    private string _popupName = "Achivement";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;

        TextsNode = FontsController.PopupsNode;

        Instance = this;

        if (Title != null)
        {
            Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        // Each element is used without a null check, so every slot in the array must hold a label.
        if (Reward.Length > 0)
        {
            foreach (var reward in Reward)
            {
                reward.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }
        }

        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (Title != null)
        {
            Title.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title2"];
        }

        if (Reward.Length > 0)
        {
            foreach (var text in Reward)
            {
                // Every label gets the same text, with a colon appended: a Reward value of R
                // becomes "R:".
                text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Reward"] + ":";
            }
        }
    }
}
