/*
 * Localizes the rate-us popup. Start registers SwitchLanguage for language changes, binds
 * TextsNode to the popup table, saves the static Instance, gives the four assigned labels the
 * current font and fills them once. SwitchLanguage reads all four strings from the "RateUs"
 * section, keyed by the field names.
 */
using UnityEngine;
using TMPro;


public class RateUsLocalizer : LocalizerBase
{
    public static RateUsLocalizer Instance;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message;
    public TextMeshProUGUI Later;
    public TextMeshProUGUI RateUs;

    /// <summary>
    /// The section name and the RateUs label's key are both "RateUs", so the last lookup reads
    /// TextsNode[language]["RateUs"]["RateUs"].
    /// </summary>
    string _popupName = "RateUs";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;

        TextsNode = FontsController.PopupsNode;

        Instance = this;

        if (Title != null)
            Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Message != null)
            Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Later != null)
            Later.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (RateUs != null)
            RateUs.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        // Runs after the fonts are set, so the first texts render with the chosen font.
        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (Title != null)
            Title.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];

        if (Message != null)
            Message.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];

        if (Later != null)
            Later.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Later"];

        if (RateUs != null)
            RateUs.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["RateUs"];
    }
}
