/// <summary>
/// Localizes a popup's title, message and OK button from the popup texts. Start does not call
/// base.Start: it subscribes SwitchLanguage to LocalizationSettings.OnSwitchLanguage, points
/// TextsNode at FontsController.PopupsNode, sets the current font once on each assigned label and
/// fills the texts. The title and message come from the "SomethingWrong" sub-node and the button
/// text from "Common".
/// </summary>
public class SomethingWrongLocalizer : LocalizerBase
{
    public static SomethingWrongLocalizer Instance;
    private string _popupName = "SomethingWrong";
    public TMPro.TextMeshProUGUI Title;
    public TMPro.TextMeshProUGUI Message;
    public TMPro.TextMeshProUGUI Ok;           

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        // TextsNode must be set before the first SwitchLanguage call below, because every lookup
        // starts from it.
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
        if (Ok != null)
        {
            Ok.font = FontsController.Instance.Fonts[FontsController.FontNumber];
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
            Message.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Message"];
        }
        if (Ok != null)
        {
            Ok.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Ok"];
        }
    }
}
