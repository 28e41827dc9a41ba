/*
 * Localizes the new-update popup. Start registers SwitchLanguage for language changes, applies the
 * current font to the title, message and upgrade labels, and fills their texts.
 */
using UnityEngine;

public class NewUpdateLocalizer : LocalizerBase
{
    public static NewUpdateLocalizer Instance;
    public TMPro.TextMeshProUGUI Title, Message, Upgrade;

    string _popupName = "NewUpdate";
    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        // Set before SwitchLanguage, which reads it.
        TextsNode = FontsController.PopupsNode;
        Instance = this;
        if (Title != null) Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Message != null) Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Upgrade != null) Upgrade.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        // All three keys are read from the "NewUpdate" section under the current language string.
        if (Title != null) Title.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];
        if (Message != null) Message.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];
        if (Upgrade != null) Upgrade.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Upgrade"];
    }
}
