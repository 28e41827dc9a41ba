/*
 * Localizes the need-more-coins popup's six optional labels: fonts in Start, and texts in Start
 * and on every language switch through the OnSwitchLanguage subscription.
 */
using UnityEngine;

public class NeedMoreCoinsLocalizer : LocalizerBase
{
    public static NeedMoreCoinsLocalizer Instance;
    public TMPro.TextMeshProUGUI Title, Message, LowerBet, AskHelp, FromFriends, Buy;

    string _popupName = "NeedMoreCoins";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        // TextsNode is indexed as language, then section, then key; it must be set before
        // SwitchLanguage runs.
        TextsNode = FontsController.PopupsNode;
        // Instance is overwritten by whichever copy starts last.
        Instance = this;
        if (Title != null) Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Message != null) Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (LowerBet != null) LowerBet.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (AskHelp != null) AskHelp.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (FromFriends != null) FromFriends.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Buy != null) Buy.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        if (Title != null) Title.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];
        if (Message != null) Message.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];
        if (LowerBet != null) LowerBet.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["LowerBet"];
        // The ask-for-help text is split into two entries, "Ask1" and "Ask2", shown on separate
        // labels.
        if (AskHelp != null) AskHelp.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Ask1"];
        if (FromFriends != null) FromFriends.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Ask2"];
        // The buy caption comes from the "Common" section, and the other five from
        // "NeedMoreCoins".
        if (Buy != null) Buy.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Buy"];
    }
}
