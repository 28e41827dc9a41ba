/*
 * Localizes the options popup, which has the largest set of labels among these localizers. Start
 * hooks SwitchLanguage to LocalizationSettings.OnSwitchLanguage, sets TextsNode to the popup text
 * table, records the static Instance, assigns the font chosen by FontsController.FontNumber to
 * every non-null label and then calls SwitchLanguage to fill them. SwitchLanguage reads each
 * string as TextsNode[language]["Options"][key]; for most labels the key matches the field name.
 * Labels left unassigned in the inspector are skipped in both passes, so the same script can serve
 * layouts that show only some of the options.
 */
using UnityEngine;
using TMPro;

public class OptionsLocalizer : LocalizerBase
{
    /// <summary>
    /// Static access point. Each Start overwrites it with the newest instance, so if two options
    /// popups are alive it refers to whichever started last.
    /// </summary>
    public static OptionsLocalizer Instance;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Facebook;
    public TextMeshProUGUI Guest;
    public TextMeshProUGUI Social;
    public TextMeshProUGUI GameCenter;
    public TextMeshProUGUI Switch;
    public TextMeshProUGUI Sound;
    public TextMeshProUGUI On;
    public TextMeshProUGUI Off;
    public TextMeshProUGUI RateUs;
    public TextMeshProUGUI Rate;
    public TextMeshProUGUI ContactUs;
    public TextMeshProUGUI Support;
    public TextMeshProUGUI ComingSoon;
    public TextMeshProUGUI VisitUs;
    public TextMeshProUGUI MoreGames;
    public TextMeshProUGUI Message;
    public TextMeshProUGUI Terms;
    public TextMeshProUGUI Privacy;
    public TextMeshProUGUI Id;
    public TextMeshProUGUI Copy;
    public TextMeshProUGUI SelectLanguage;
    /// <summary>
    /// A second label for the same switch text. It reads the same key as Switch, so both stay in
    /// step on a language change.
    /// </summary>
    public TextMeshProUGUI Switch2;


    /// <summary>
    /// Section name in the popup text table, used for every label except SelectLanguage.
    /// </summary>
    string _popupName = "Options";

    public override void Start()
    {
        // Subscribing before the first SwitchLanguage call means later language changes rerun the
        // same lookups without Start being called again.
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;

        // PopupsNode holds the popup strings for every language. The lookups below index it first
        // by language string, then by section, then by key.
        TextsNode = FontsController.PopupsNode;

        Instance = this;

        // Fonts are set only here. SwitchLanguage does not touch fonts, so a different FontNumber
        // after a language switch is not applied to these labels unless Start runs again.
        if (Title != null)
            Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Facebook != null)
            Facebook.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Guest != null)
            Guest.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Social != null)
            Social.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (GameCenter != null)
            GameCenter.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Switch != null)
            Switch.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Sound != null)
            Sound.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (On != null)
            On.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Off != null)
            Off.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (RateUs != null)
            RateUs.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Rate != null)
            Rate.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (ContactUs != null)
            ContactUs.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Support != null)
            Support.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (ComingSoon != null)
            ComingSoon.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (VisitUs != null)
            VisitUs.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (MoreGames != null)
            MoreGames.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Message != null)
            Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Terms != null)
            Terms.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Privacy != null)
            Privacy.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Id != null)
            Id.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Copy != null)
            Copy.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (SelectLanguage != null)
            SelectLanguage.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Switch2 != null)
            Switch2.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        // Fills every label in the current language right after the fonts are set, replacing
        // whatever text the prefab carried.
        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        // The base class handling runs first; the label refresh below depends only on TextsNode
        // and the current language string.
        base.SwitchLanguage();

        // Each lookup casts the table node to string, and the current language is fetched anew for
        // every label.
        if (Title != null)
            Title.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];

        if (Facebook != null)
            Facebook.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Facebook"];

        if (Guest != null)
            Guest.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Guest"];

        if (Social != null)
            Social.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Social"];

        if (GameCenter != null)
            GameCenter.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["GameCenter"];

        if (Switch != null)
            Switch.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Switch"];

        if (Sound != null)
            Sound.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Sound"];

        if (On != null)
            On.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["On"];

        if (Off != null)
            Off.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Off"];

        if (RateUs != null)
            RateUs.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["RateUs"];

        if (Rate != null)
            Rate.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Rate"];

        if (ContactUs != null)
            ContactUs.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["ContactUs"];

        if (Support != null)
            Support.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Support"];

        if (ComingSoon != null)
            ComingSoon.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["ComingSoon"];

        if (VisitUs != null)
            VisitUs.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["VisitUs"];

        if (MoreGames != null)
            MoreGames.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["MoreGames"];

        if (Message != null)
            Message.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];

        if (Terms != null)
            Terms.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Terms"];

        if (Privacy != null)
            Privacy.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Privacy"];

        // The table key is "ID" in capitals, not the field name Id.
        if (Id != null)
            Id.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["ID"];

        if (Copy != null)
            Copy.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Copy"];

        // The language picker heading reuses the title from the "ReloadChangeLanguage" section
        // instead of an Options key, so editing that popup's title changes this label too.
        if (SelectLanguage != null)
            SelectLanguage.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["ReloadChangeLanguage"]["Title"];

        if (Switch2 != null)
            Switch2.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Switch"];
    }
}
