/// <summary>
/// Localizes a popup with a title, a message and three buttons from the "UnlockLevel" sub-node of
/// the popup texts. Start subscribes SwitchLanguage to LocalizationSettings.OnSwitchLanguage,
/// points TextsNode at FontsController.PopupsNode, sets the current font once on each assigned
/// label and fills the texts. Later switches change only the text, and unassigned labels are
/// skipped throughout.
/// </summary>
public class UnlockSlotLocalizer : LocalizerBase
{
    public static UnlockSlotLocalizer Instance;
    private string _popupName = "UnlockLevel";
    public TMPro.TextMeshProUGUI Title;
    public TMPro.TextMeshProUGUI Message;
    public TMPro.TextMeshProUGUI Play;
    public TMPro.TextMeshProUGUI Back;
    public TMPro.TextMeshProUGUI ToGame;

    public override void Start()
    {
        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
        // Set before the first SwitchLanguage call so that its lookups start from the popup tree.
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
        if (Play != null)
        {
            Play.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }
        if (Back != null)
        {
            Back.font = FontsController.Instance.Fonts[FontsController.FontNumber];
        }
        if (ToGame != null)
        {
            ToGame.font = FontsController.Instance.Fonts[FontsController.FontNumber];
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
        if (Play != null)
        {
            Play.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Play"];
        }
        // Back reads the key "Back1" and ToGame reads "Back2", both from the same popup node.
        if (Back != null)
        {
            Back.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Back1"];
        }
        if (ToGame != null)
        {
            ToGame.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Back2"];
        }
    }
}
