using UnityEngine;
using TMPro;

public class BuyLevelLocalizer : LocalizerBase
{
    public static BuyLevelLocalizer Instance;

    /// <summary>
    /// Appended verbatim to the message and not looked up in the texts.
    /// </summary>
    public string LevelToUnlock;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message;
    public TextMeshProUGUI SimpleAccess;
    public TextMeshProUGUI LifetimeAccess;

    private string _popupName = "BuyLevel";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;

        TextsNode = FontsController.PopupsNode;

        Instance = this;

        if (Title != null)
        {
            Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Message != null)
        {
            Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (SimpleAccess != null)
        {
            SimpleAccess.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (LifetimeAccess != null)
        {
            LifetimeAccess.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (Title != null)
        {
            Title.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];
        }

        if (Message != null)
        {
            // Message1 "A", Message2 "B" and LevelToUnlock "7" give "AB7". No separator is
            // inserted, so any spacing must be part of the texts themselves.
            Message.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message1"] + (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message2"] + LevelToUnlock;
        }

        if (SimpleAccess != null)
        {
            SimpleAccess.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["SimpleAccess"];
        }

        if (LifetimeAccess != null)
        {
            LifetimeAccess.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["LifetimeAccess"];
        }
    }
}
