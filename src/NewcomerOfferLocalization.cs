/*
 * Localizes the newcomer offer popup. Start registers SwitchLanguage for language changes, points
 * TextsNode at the popup text table, stores itself as the static Instance, gives every assigned
 * label the current font and then fills the labels through SwitchLanguage. SwitchLanguage reads
 * each string as TextsNode[language][section][key], mostly from the "WelcomeOffer" section, with a
 * few shared keys taken from "Common", "Shop" and "FacebookConnect". Fonts are set only once, in
 * Start, while texts are refreshed each time the language switch event fires.
 */
using UnityEngine;
using TMPro;

public class NewcomerOfferLocalization : LocalizerBase
{
    /// <summary>
    /// Holds the most recently started instance; a later Start of another copy replaces it.
    /// </summary>
    public static NewcomerOfferLocalization Instance;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message1;
    public TextMeshProUGUI Message2;
    public TextMeshProUGUI Get;
    public TextMeshProUGUI GetIt;
    public TextMeshProUGUI OfferEnds;
    public TextMeshProUGUI Ended;
    public TextMeshProUGUI Coins;
    public TextMeshProUGUI Gems;
    public TextMeshProUGUI Boosters;
    public TextMeshProUGUI For;
    public TextMeshProUGUI CamelotesSale;
    public TextMeshProUGUI NewGame;
    public TextMeshProUGUI Price;
    public double PriceValue = 0;

    /// <summary>
    /// Section of the popup text table that holds most of this popup's keys; its name differs from
    /// the class name.
    /// </summary>
    string _popupName = "WelcomeOffer";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;

        // TextsNode has to be assigned before the SwitchLanguage call at the end of Start, since
        // every lookup indexes into it.
        TextsNode = FontsController.PopupsNode;

        Instance = this;

        // Each label is optional: a null field is skipped, so a prefab may leave any of them out.
        // The font index FontsController.FontNumber is read only at this moment.
        if (Title != null)
            Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Message1 != null)
        {
            Message1.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            // Hidden once at Start while the double sale is active; SwitchLanguage still writes
            // its text, and nothing in this class shows it again if the sale ends.
            if (OffersManager.DoubleSaleActive)
            {
                Message1.gameObject.SetActive(false);
            }
        }

        if (Message2 != null)
            Message2.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Get != null)
            Get.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (GetIt != null)
            GetIt.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (OfferEnds != null)
            OfferEnds.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Ended != null)
            Ended.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Coins != null)
            Coins.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Gems != null)
            Gems.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (Boosters != null)
            Boosters.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (For != null)
            For.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (CamelotesSale != null)
            CamelotesSale.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        if (NewGame != null)
            NewGame.font = FontsController.Instance.Fonts[FontsController.FontNumber];

        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();

        if (Title != null)
            Title.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];

        if (Message1 != null)
            Message1.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message1"];

        if (Message2 != null)
            Message2.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message2"];

        if (Get != null)
            Get.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Get"];

        if (GetIt != null)
            GetIt.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["GetIt"];

        // The countdown label's text comes from the shared "Common" section, not from the popup's
        // own section.
        if (OfferEnds != null)
            OfferEnds.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["OfferEnds"];

        if (Ended != null)
            Ended.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Ended"];

        if (Coins != null)
            Coins.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Coins"];

        if (Gems != null)
            Gems.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Shop"]["GemsPlural"];


        if (Gems != null)
            Gems.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Shop"]["GemsPlural"];

        if (Boosters != null)
            Boosters.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["FacebookConnect"]["Boosters"];

        if (For != null)
            For.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["For"];

        // The table key is spelled "CamelotsSale", unlike the field name, so renaming either side
        // means checking the table key.
        if (CamelotesSale != null)
            CamelotesSale.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["CamelotsSale"];

        if (NewGame != null)
            NewGame.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["NewGame"];

    }
}
