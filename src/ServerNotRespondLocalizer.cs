/*
 * Localizes the server-not-responding popup the same way as the other popup localizers. Start
 * subscribes to language changes, sets TextsNode and the static Instance, applies the font to the
 * assigned labels and fills their texts. The title and message come from the "ServerNotRespond"
 * section, and the reload button text from "Common".
 */
using UnityEngine;
using TMPro;


public class ServerNotRespondLocalizer : LocalizerBase
{
    public static ServerNotRespondLocalizer Instance;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message;
    public TextMeshProUGUI Reload;

    string _popupName = "ServerNotRespond";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;

        TextsNode = FontsController.PopupsNode;

        Instance = this;

        if (Title != null)
            Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Message != null)
            Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Reload != null)
            Reload.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        // Fills the labels once at startup; later language changes arrive through
        // OnSwitchLanguage.
        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (Title != null)
            Title.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];

        if (Message != null)
            Message.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];

        if (Reload != null)
            Reload.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Reload"];
    }
}
