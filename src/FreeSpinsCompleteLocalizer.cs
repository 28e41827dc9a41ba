/*
 * Localizes the free-spins-complete popup. Start registers for language switches, stores the
 * static Instance, sets the font on the four optional labels and fills their texts; later switches
 * rerun only SwitchLanguage.
 */
using UnityEngine;

public class FreeSpinsCompleteLocalizer : LocalizerBase
{
    public static FreeSpinsCompleteLocalizer Instance;
    public TMPro.TextMeshProUGUI Title, Message, Win, Coins;

    string _popupName = "FreeSpinsComplete";
    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        TextsNode = FontsController.PopupsNode;
        Instance = this;

        // Fonts are set here only; the SwitchLanguage override below assigns text.
        if (Title != null) Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Message != null) Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Win != null) Win.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Coins != null) Coins.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        // All four keys come from the "FreeSpinsComplete" section.
        if (Title != null) Title.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];
        if (Message != null) Message.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];
        if (Win != null) Win.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Win"];
        if (Coins != null) Coins.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Coins"];
    }
}
