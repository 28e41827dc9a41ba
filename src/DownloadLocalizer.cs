/*
 * Localizes the download prompt. Start subscribes SwitchLanguage to language switches and points
 * TextsNode at the shared popups table. It then registers the static Instance, applies the current
 * font to each assigned label, and fills the texts.
 */
using UnityEngine;

public class DownloadLocalizer : LocalizerBase
{
    public static DownloadLocalizer Instance;
    public TMPro.TextMeshProUGUI DownloadQuestion, Download, Later;
    string _popupName = "Download";

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        TextsNode = FontsController.PopupsNode;
        Instance = this;
        if (DownloadQuestion != null) DownloadQuestion.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Download != null) Download.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        if (Later != null) Later.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        // Runs only after TextsNode is set, since SwitchLanguage reads from it.
        SwitchLanguage();
    }
    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        // Reuses the "Download" string with "?" appended, so the question and the button share one
        // translation.
        if (DownloadQuestion != null) DownloadQuestion.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Download"] + "?";
        if (Download != null) Download.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Download"];
        if (Later != null) Later.text = TextsNode[LocalizationSettings.GetStringLanguage()]["RateUs"]["Later"];
    }
}
