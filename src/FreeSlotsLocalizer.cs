/*
 * Applies the current font and localized texts to the free-slots popup's five optional labels.
 * SwitchLanguage is subscribed to OnSwitchLanguage, so the texts refresh when the language
 * changes.
 */
using UnityEngine;

public class FreeSlotsLocalizer : LocalizerBase
{
    public static FreeSlotsLocalizer Instance;
    public TMPro.TextMeshProUGUI Title, AllSlotsOpen, Play, ThisWeek, HurryUp;

    string _popupName = "FreeSlots";
    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        // Must come before SwitchLanguage below, which indexes TextsNode by language, then
        // "FreeSlots", then key.
        TextsNode = FontsController.PopupsNode;
        Instance = this;
        if (Title != null) Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (AllSlotsOpen != null) AllSlotsOpen.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Play != null) Play.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (ThisWeek != null) ThisWeek.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (HurryUp != null) HurryUp.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        // Each key here matches its label name, all within the "FreeSlots" section; a label left
        // null keeps whatever text it had.
        if (Title != null) Title.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];
        if (AllSlotsOpen != null) AllSlotsOpen.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["AllSlotsOpen"];
        if (Play != null) Play.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Play"];
        if (ThisWeek != null) ThisWeek.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["ThisWeek"];
        if (HurryUp != null) HurryUp.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["HurryUp"];
    }
}
