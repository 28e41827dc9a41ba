/*
 * Localizes the gifts popup, which has single labels plus arrays of repeated labels: Collect
 * buttons and Player, SentYou and Coins texts. Start subscribes SwitchLanguage to
 * OnSwitchLanguage, points TextsNode at the popups table and sets Instance. It then gives every
 * label the current font and fills the texts. Each array element receives the same string, so all
 * rows show identical captions.
 */
using UnityEngine;

public class GiftsLocalizer : LocalizerBase
{
    public static GiftsLocalizer Instance;
    public TMPro.TextMeshProUGUI CollectGifts, SendGifts, SendGift, CollectAll;
    /// <summary>
    /// One entry per collect button; all of them get the "Common"/"Collect" text.
    /// </summary>
    public TMPro.TextMeshProUGUI[] Collect;
    /// <summary>
    /// All elements of each array receive one string: Player and SentYou from this popup's section,
    /// Coins from the "Common" section.
    /// </summary>
    public TMPro.TextMeshProUGUI[] Player, SentYou, Coins;
    public TMPro.TextMeshProUGUI Message, FreeCoins, Send;

    string _popupName = "CollectGifts";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        TextsNode = FontsController.PopupsNode;
        Instance = this;
        if (CollectGifts != null) CollectGifts.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (SendGifts != null) SendGifts.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (SendGift != null) SendGift.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (CollectAll != null) CollectAll.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        // Single labels are null-checked, but array elements are used directly. An array may be
        // empty, in which case its loop is skipped, yet each element it holds must be assigned.
        if (Collect.Length > 0)
        {
            foreach (var collect in Collect)
            {
                collect.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }
        }
        if (Player.Length > 0)
        {
            foreach (var player in Player)
            {
                player.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }
        }
        if (SentYou.Length > 0)
        {
            foreach (var sentyou in SentYou)
            {
                sentyou.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }
        }
        if (Coins.Length > 0)
        {
            foreach (var coins in Coins)
            {
                coins.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            }
        }
        if (Message != null) Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (FreeCoins != null) FreeCoins.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Send != null) Send.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        // The section name is "CollectGifts", not "Gifts"; every key except Collect and Coins is
        // read from it.
        if (CollectGifts != null) CollectGifts.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["CollectGifts"];
        if (SendGifts != null) SendGifts.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["SendGifts"];
        if (SendGift != null) SendGift.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["SendGift"];
        if (CollectAll != null) CollectAll.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["CollectAll"];
        if (Collect.Length > 0)
        {
            foreach (var collect in Collect)
            {
                // Read from the shared "Common" section rather than from this popup's section.
                collect.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Collect"];
            }
        }
        if (Player.Length > 0)
        {
            foreach (var player in Player)
            {
                player.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Player"];
            }
        }
        if (SentYou.Length > 0)
        {
            foreach (var sentyou in SentYou)
            {
                sentyou.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["SentYou"];
            }
        }
        if (Coins.Length > 0)
        {
            foreach (var coins in Coins)
            {
                coins.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Coins"];
            }
        }
        // Message, FreeCoins and Send are set after the row arrays; each assignment is
        // independent, so their order has no effect.
        if (Message != null) Message.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];
        if (FreeCoins != null) FreeCoins.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["FreeCoins"];
        if (Send != null) Send.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Send"];
    }
}
