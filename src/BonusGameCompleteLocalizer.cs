using UnityEngine;
using TMPro;

public class BonusGameCompleteLocalizer : LocalizerBase
{
    public static BonusGameCompleteLocalizer Instance;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message;
    public TextMeshProUGUI Win;
    public TextMeshProUGUI Coins;
    public TextMeshProUGUI Ok;
    public TextMeshProUGUI Share;

    private string _popupName = "BonusGameComplete";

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

        if (Win != null)
        {
            Win.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Coins != null)
        {
            Coins.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Ok != null)
        {
            Ok.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        if (Share != null)
        {
            Share.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }

        // Fonts are only set here. SwitchLanguage changes text alone, so labels keep the font that
        // was chosen when Start ran.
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
            Message.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];
        }

        if (Win != null)
        {
            Win.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Win"];
        }

        if (Coins != null)
        {
            Coins.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Coins"];
        }

        if (Ok != null)
        {
            // Common holds captions shared between popups. The achievement popup reads the same Ok
            // and Share entries, so editing them changes both.
            Ok.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Ok"];
        }

        if (Share != null)
        {
            Share.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Share"];
        }
    }
}
