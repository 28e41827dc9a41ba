/// <summary>
/// Localizes the slot screen's button and info labels and then refreshes values tied to the player.
/// Each SwitchLanguage gives every assigned label the current font and the text for the current
/// language, so a font change takes effect on every switch and not only at start; unassigned labels
/// are skipped. Afterwards it reloads the XP bar's player info when that controller exists, and
/// reassigns the UserData values to themselves. Start runs the base setup, publishes the instance
/// and fills everything once.
/// </summary>
public class SlotsUiLocalizer : LocalizerBase
{
	public static SlotsUiLocalizer Instance;
	public TMPro.TextMeshProUGUI Spin1;
	public TMPro.TextMeshProUGUI Spin2;
	public TMPro.TextMeshProUGUI Stop1;
	public TMPro.TextMeshProUGUI Stop2;
	public TMPro.TextMeshProUGUI AutoSpin1;
	public TMPro.TextMeshProUGUI AutoSpin2;
	public TMPro.TextMeshProUGUI FreeSpins1;
	public TMPro.TextMeshProUGUI FreeSpins2;
	public TMPro.TextMeshProUGUI RiscGame;
	public TMPro.TextMeshProUGUI MaxBet;
	public TMPro.TextMeshProUGUI Win;
	public TMPro.TextMeshProUGUI TotalBet;
	public TMPro.TextMeshProUGUI Bet;
	public TMPro.TextMeshProUGUI Lines;
	public TMPro.TextMeshProUGUI Boost;
	public TMPro.TextMeshProUGUI BuyCoins;
	/// <summary>
	/// Each non-null element gets the same "Sale" text, but the array itself must not be null,
	/// because only its length is checked.
	/// </summary>
	public TMPro.TextMeshProUGUI[] Sale;
	public TMPro.TextMeshProUGUI BuyBoosters;

	public override void Start()
	{
		base.Start();
		Instance = this;
		SwitchLanguage();
	}

	public override void SwitchLanguage()
	{
		base.SwitchLanguage();
		if (Spin1 != null)
		{
			Spin1.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Spin1.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Spin1"];
		}
		if (Spin2 != null)
		{
			Spin2.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Spin2.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Spin2"];
		}
		if (Stop1 != null)
		{
			Stop1.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Stop1.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Stop1"];
		}
		if (Stop2 != null)
		{
			Stop2.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Stop2.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Stop2"];
		}
		if (AutoSpin1 != null)
		{
			AutoSpin1.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			AutoSpin1.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["AutoSpin1"];
		}
		if (AutoSpin2 != null)
		{
			AutoSpin2.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			AutoSpin2.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["AutoSpin2"];
		}
		if (FreeSpins1 != null)
		{
			FreeSpins1.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			FreeSpins1.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["FreeSpins1"];
		}
		if (FreeSpins2 != null)
		{
			FreeSpins2.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			FreeSpins2.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["FreeSpins2"];
		}
		if (RiscGame != null)
		{
			RiscGame.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			RiscGame.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["RiscGame"];
		}
		if (MaxBet != null)
		{
			MaxBet.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			// MaxBet is filled from the "MaxLines" key, and BuyCoins and BuyBoosters both use
			// "Buy"; every key is looked up directly under the language node.
			MaxBet.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["MaxLines"];
		}
		if (Win != null)
		{
			Win.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Win.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Win"];
		}
		if (TotalBet != null)
		{
			TotalBet.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			TotalBet.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["TotalBet"];
		}
		if (Bet != null)
		{
			Bet.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Bet.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Bet"];
		}
		if (Lines != null)
		{
			Lines.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Lines.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["LINES"];
		}
		if (Boost != null)
		{
			Boost.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			Boost.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["BOOST"];
		}
		if (BuyCoins != null)
		{
			BuyCoins.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			BuyCoins.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Buy"];
		}
		if (Sale.Length > 0)
		{
			foreach (TMPro.TextMeshProUGUI text in Sale)
			{
				if (text != null)
				{
					text.font = FontsController.Instance.Fonts[FontsController.FontNumber];
					text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Sale"];
				}
			}
		}
		if (BuyBoosters != null)
		{
			BuyBoosters.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			BuyBoosters.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Buy"];
		}
		// The XP bar is refreshed only when its controller has an instance, so this localizer also
		// runs in scenes without one.
		if (XPBarController.Instance != null)
		{
			XPBarController.Instance.LoadPlayerInfo();
		}
		// These assignments leave the values unchanged. Any work they cause comes from the
		// UserData setters, which run here after the new language and culture are in place.
		UserData.Gems = UserData.Gems;
		UserData.Balance = UserData.Balance;
		UserData.TotalBet = UserData.TotalBet;
		UserData.Win = UserData.Win;
		UserData.TotalWin = UserData.TotalWin;
	}
}
