using UnityEngine;
using TMPro;

public class LobbyLocalizer : LocalizerBase
{
    public static LobbyLocalizer Instance;

    public TextMeshProUGUI FreeCoins;
    public TextMeshProUGUI CollectNow;
    public TextMeshProUGUI SocialPanel;
    public TextMeshProUGUI DailyBonus;
    public TextMeshProUGUI ConnectToFacebook;
    public TextMeshProUGUI[] ComingSoon;
    public TextMeshProUGUI InviteFriends;
    public TextMeshProUGUI Gifts;
    public TextMeshProUGUI[] SendGift;
    public TextMeshProUGUI Buy;
    public TextMeshProUGUI Loading;
    public TextMeshProUGUI[] Sale;

    public override void Start()
    {
        base.Start();
        // Set after base.Start has parsed TextsNode. The explicit call below fills the labels
        // without waiting for a language-change event.
        Instance = this;

        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (FreeCoins != null)
        {
            FreeCoins.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            FreeCoins.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["FreeCoins"];
        }

        if (CollectNow != null)
        {
            CollectNow.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            CollectNow.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["CollectNow"];
        }

        if (SocialPanel != null)
        {
            SocialPanel.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            SocialPanel.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["SocialPanel"];
        }

        if (DailyBonus != null)
        {
            DailyBonus.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            DailyBonus.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["DailyBonus"];
        }

        if (ConnectToFacebook != null)
        {
            ConnectToFacebook.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            // The label is two text fragments around a number written in code: fragments A and B
            // give "A 250 B". Changing the number needs a code edit, not a text edit.
            ConnectToFacebook.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["ConnectToFacebook1"] + " 250 " + (string)TextsNode[LocalizationSettings.GetStringLanguage()]["ConnectToFacebook2"];
        }

        if (ComingSoon.Length > 0)
        {
            // Null slots are logged as warnings and skipped, so one missing label does not stop
            // the others from updating.
            foreach (TextMeshProUGUI text in ComingSoon)
            {
                if (text != null)
                {
                    text.font = FontsController.Instance.Fonts[FontsController.FontNumber];
                    text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["ComingSoon"];
                }
                else
                {
                    Debug.LogWarning("ComingSoon text object is null");
                }
            }
        }

        if (InviteFriends != null)
        {
            InviteFriends.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            InviteFriends.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["InviteFriends"];
        }

        if (Gifts != null)
        {
            Gifts.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            Gifts.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Gifts"];
        }

        if (SendGift.Length > 0)
        {
            // Unlike ComingSoon and Sale, these entries are used without a null check, so every
            // slot must be assigned.
            foreach (TextMeshProUGUI target in SendGift)
            {
                target.font = FontsController.Instance.Fonts[FontsController.FontNumber];
                target.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["SendGift"];
            }
        }

        if (Buy != null)
        {
            Buy.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            Buy.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Buy"];
        }

        if (Loading != null)
        {
            Loading.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            Loading.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Loading"];
        }

        if (Sale != null && Sale.Length > 0)
        {
            foreach (var text in Sale)
            {
                if (text != null)
                {
                    text.font = FontsController.Instance.Fonts[FontsController.FontNumber];
                    text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Sale"];
                }
            }
        }

        // LoadPlayerInfo runs again after each switch, and is skipped when the XP bar has no
        // instance.
        if (XPBarController.Instance != null) {
            XPBarController.Instance.LoadPlayerInfo();
        }

        // Assigning each property to itself runs its setter with the value the getter returns, so
        // whatever the setter does is repeated after each language switch.
        UserData.Gems = UserData.Gems;
        UserData.Balance = UserData.Balance;
    }
}
