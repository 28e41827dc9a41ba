/*
 * Localizes a bonus stage's total-winnings, hint and game-over labels, registers itself as the
 * shared BonusStageLocalizer.Instance at start, and picks hint texts by the current Stage.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using TMPro;

public class ZombieStageLocalizer : BonusStageLocalizer 
{
	public TextMeshProUGUI GameOver;

	#region implemented abstract members of BonusStageLocalizer

	public override void Start ()
	{
		base.Start ();

		BonusStageLocalizer.Instance = this;

		// OnStart is invoked only when something has subscribed, and only after Instance is set,
		// so subscribers can already reach this localizer.
		if(OnStart != null)
		{
			OnStart();
		}

		if(TotalWinnings != null)
		{
			TotalWinnings.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		if(Hint != null)
		{
			Hint.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		if(GameOver != null)
		{
			GameOver.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		SwitchLanguage();
	}

	public override void SwitchLanguage ()
	{
		base.SwitchLanguage ();
		if (TotalWinnings != null)
			TotalWinnings.text = (string)TextsNode [LocalizationSettings.GetStringLanguage ()] ["TotalWinnigs"];
		
		// The hint key is built from Stage: with Stage 2 the weapon hint uses key "Hint2a" and the
		// mission hint "Hint2"; SwitchLanguage always shows the weapon form.
		if (Hint != null)
			Hint.text = (string)TextsNode [LocalizationSettings.GetStringLanguage ()]["Hint" + Stage + "a"];
		

		if (GameOver != null)
			GameOver.text = (string)TextsNode [LocalizationSettings.GetStringLanguage ()] ["GameOver"];
	}

	#endregion

	public void ShowWeaponHint()
	{
		if(Hint != null)
			Hint.text = (string)TextsNode [LocalizationSettings.GetStringLanguage ()]["Hint" + Stage + "a"];
	}

	public void ShowMissionHint()
	{
		if(Hint != null)
			Hint.text = (string)TextsNode [LocalizationSettings.GetStringLanguage ()]["Hint" + Stage];
	}
}
