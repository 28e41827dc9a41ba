/*
 * Localizes the level-up popup's eight optional labels. Start subscribes SwitchLanguage to
 * OnSwitchLanguage and sets TextsNode to the shared popups table and the static Instance. It then
 * applies the current font to each label and fills the texts once; later language changes rerun
 * only SwitchLanguage.
 */
using UnityEngine;

public class LevelUpLocalizer : LocalizerBase
{
    public static LevelUpLocalizer Instance;
    /// <summary>
    /// Each label may be left unassigned; Start and SwitchLanguage skip null ones.
    /// </summary>
    public TMPro.TextMeshProUGUI Title, Message, MaxBetValue, CoinsReward, BoostersReward, Bet, Ok, Share;

    string _popupName = "LevelUp";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        TextsNode = FontsController.PopupsNode;
        Instance = this;
        if (Title != null) Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Message != null) Message.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (MaxBetValue != null) MaxBetValue.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (CoinsReward != null) CoinsReward.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (BoostersReward != null) BoostersReward.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Ok != null) Ok.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Share != null) Share.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        // Bet receives its font last, but it is independent of the other labels, so the order has
        // no effect.
        if (Bet != null) Bet.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        if (Title != null) Title.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];
        // The message is taken from the "Achivement" section's "Reward" key, not from "LevelUp".
        if (Message != null) Message.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Achivement"]["Reward"];
        // The MaxBetValue label shows the "MaxBetAmount" entry.
        if (MaxBetValue != null) MaxBetValue.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["MaxBetAmount"];
        if (CoinsReward != null) CoinsReward.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["CoinsReward"];
        if (BoostersReward != null) BoostersReward.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["BoostersReward"];
        // The Ok, Share and Bet captions come from the "Common" section.
        if (Ok != null) Ok.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Ok"];
        if (Share != null) Share.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Share"];
        if (Bet != null) Bet.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Bet"];
    }
}
