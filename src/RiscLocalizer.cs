/*
 * Applies the current font and localized text to this component's labels, any of which may be left
 * unassigned and is then skipped. Start runs the base setup, publishes the instance, fires the
 * static OnStart callback, sets fonts once and fills the texts. SwitchLanguage refills them from
 * TextsNode, indexed by the current language string and then a flat key, with no popup sub-node in
 * between.
 */
using System;
using UnityEngine;

public class RiscLocalizer : LocalizerBase
{
	public static RiscLocalizer Instance;
	public TMPro.TextMeshProUGUI TotalWinnings;
	public TMPro.TextMeshProUGUI Back;
	public TMPro.TextMeshProUGUI GambleUp;
	public TMPro.TextMeshProUGUI Red;
	public TMPro.TextMeshProUGUI Black;
	public TMPro.TextMeshProUGUI TakeWin1;
	public TMPro.TextMeshProUGUI TakeWin2;
	public TMPro.TextMeshProUGUI Win2XText;
	public TMPro.TextMeshProUGUI Win4XText;
	/// <summary>
	/// Static, so a handler added here runs whenever any RiscLocalizer runs Start, and this class
	/// never clears it.
	/// </summary>
	public static Action OnStart;

	public override void Start()
	{
		base.Start();
		// Instance is assigned before OnStart fires, so handlers can already read
		// RiscLocalizer.Instance.
		Instance = this;
		if (OnStart != null)
		{
			OnStart();
		}
		// Fonts are set only here and not in SwitchLanguage, so a later language switch changes
		// the text but keeps this font. Each font comes from FontsController.Instance.Fonts at the
		// static FontNumber index.
		if (TotalWinnings != null)
		{
			TotalWinnings.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (Back != null)
		{
			Back.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (GambleUp != null)
		{
			GambleUp.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (Red != null)
		{
			Red.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (Black != null)
		{
			Black.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (TakeWin1 != null)
		{
			TakeWin1.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (TakeWin2 != null)
		{
			TakeWin2.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (Win2XText != null)
		{
			Win2XText.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (Win4XText != null)
		{
			Win4XText.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		// Called directly so the labels are filled at start without waiting for a language change.
		SwitchLanguage();
	}

	public override void SwitchLanguage()
	{
		base.SwitchLanguage();
		if (TotalWinnings != null)
		{
			TotalWinnings.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Total"];
		}
		if (Back != null)
		{
			Back.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Back"];
		}
		if (GambleUp != null)
		{
		}
		if (Red != null)
		{
			Red.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Red"];
		}
		if (Black != null)
		{
			Black.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Black"];
		}
		if (TakeWin1 != null)
		{
			TakeWin1.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["TakeWin1"];
		}
		if (TakeWin2 != null)
		{
			TakeWin2.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["TakeWin2"];
		}
		if (Win2XText != null)
		{
			Win2XText.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["TakeWin2"];
		}
		if (Win4XText != null)
		{
			Win4XText.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["TakeWin2"];
		}
	}
}
