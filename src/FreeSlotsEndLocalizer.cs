/*
 * Localizes the end-of-free-slots popup: fonts are applied once in Start, and texts on Start and
 * on each language switch.
 */
using UnityEngine;

public class FreeSlotsEndLocalizer : LocalizerBase
{
    public static FreeSlotsEndLocalizer Instance;
    public TMPro.TextMeshProUGUI Message, Ok;

    const string PopupName = "FreeSlotsEnd";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        TextsNode = FontsController.PopupsNode;
        Instance = this;
        if (Message != null) Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Ok != null) Ok.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        // The message uses the "TimeOver" key, and both keys come from this popup's own section.
        if (Message != null) Message.text = TextsNode[LocalizationSettings.GetStringLanguage()][PopupName]["TimeOver"];
        if (Ok != null) Ok.text = TextsNode[LocalizationSettings.GetStringLanguage()][PopupName]["Ok"];
    }
}
