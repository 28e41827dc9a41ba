/*
 * Sets the font and language-specific text for the three labels of the "Excellent" popup, on Start
 * and again on every OnSwitchLanguage event.
 */
using UnityEngine;

public class ExcellentLocalizer : LocalizerBase
{
    public static ExcellentLocalizer Instance;
    public TMPro.TextMeshProUGUI Title, Message, Ok;

    string _popupName = "Excellent";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        TextsNode = FontsController.PopupsNode;
        Instance = this;
        // Each label is optional; an unassigned one is skipped here and in SwitchLanguage.
        if (Title != null) Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Message != null) Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Ok != null) Ok.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        if (Title != null) Title.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];
        if (Message != null) Message.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];
        // The button caption comes from the shared "Common" section rather than from this popup's
        // section.
        if (Ok != null) Ok.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Ok"];
    }
}
