/// <summary>
/// Localizes a popup's title and OK button. Instead of calling base.Start, Start subscribes
/// SwitchLanguage to LocalizationSettings.OnSwitchLanguage, sets TextsNode to
/// FontsController.PopupsNode and fills the labels once. Each switch reapplies the current font,
/// takes the title from the "ReloadChangeLanguage" node and the button text from "Common".
/// </summary>
public class SwitchLanguageLocalizer : LocalizerBase
{
	public static SwitchLanguageLocalizer Instance;
	private string _popupName = "ReloadChangeLanguage";
	public TMPro.TextMeshProUGUI Title;
	public TMPro.TextMeshProUGUI Ok;

	public override void Start()
	{
		LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
		TextsNode = FontsController.PopupsNode;
		Instance = this;
		if (Title != null)
		{
			Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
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
			Title.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Title.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Title"];
		}
		if (Ok != null)
		{
			Ok.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Ok.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Ok"];
		}
	}
}
