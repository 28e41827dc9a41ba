/*
 * Sets the font and localized title and message on the invite-friends popup when it starts, and
 * again on each language switch.
 */
using UnityEngine;

public class InviteFriendsLocalizer : LocalizerBase
{
    public static InviteFriendsLocalizer Instance;
    public TMPro.TextMeshProUGUI Title, Message;

    string _popupName = "InviteFriends";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        // TextsNode must point at the popups table before SwitchLanguage reads it.
        TextsNode = FontsController.PopupsNode;
        Instance = this;
        if (Title != null) Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Message != null) Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        // Both keys come from the "InviteFriends" section; a null label is skipped.
        if (Title != null) Title.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];
        if (Message != null) Message.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];
    }
}
