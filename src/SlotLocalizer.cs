/// <summary>
/// Sets the current font once in Start and fills the two labels from the flat keys "Special" and
/// "Descr" of TextsNode on each SwitchLanguage, skipping any label left unassigned. Instance is
/// published after the base setup and before the texts are first filled.
/// </summary>
public class SlotLocalizer : LocalizerBase
{
	public static SlotLocalizer Instance;
	public TMPro.TextMeshProUGUI SpecialName;
	public TMPro.TextMeshProUGUI SpecialDescription;

	public override void Start()
	{
		base.Start();
		Instance = this;
		if (SpecialName != null)
		{
			SpecialName.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (SpecialDescription != null)
		{
			SpecialDescription.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		SwitchLanguage();
	}

	public override void SwitchLanguage()
	{
		base.SwitchLanguage();
		if (SpecialName != null)
		{
			SpecialName.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Special"];
		}
		if (SpecialDescription != null)
		{
			SpecialDescription.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Descr"];
		}
	}
}
