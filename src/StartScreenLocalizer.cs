/*
 * Localizes three option buttons, but only after Execute is called; Start only publishes the
 * instance. Execute points TextsNode at the popup texts, subscribes to language switches, fills
 * the labels and then invokes OnExecute. SwitchLanguage reapplies the current font and re-reads
 * FontsController.PopupsNode on every call, taking texts from the "Options" sub-node.
 */
using MiniJSON;
using System;
using TMPro;
using UnityEngine;

public class StartScreenLocalizer : LocalizerBase
{
	public static StartScreenLocalizer Instance;
	private string _popupName = "Options";
	public TextMeshProUGUI Facebook;
	public TextMeshProUGUI Guest;
	public TextMeshProUGUI GameCenter;
	public Action OnExecute;

	public override void Start()
	{
		Instance = this;
	}

	public void Execute()
	{
		TextsNode = FontsController.PopupsNode;
		// Each call adds another handler, so calling Execute twice makes SwitchLanguage run twice
		// on every switch.
		LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
		SwitchLanguage();
		if (OnExecute != null)
		{
			OnExecute();
		}
	}

	public override void SwitchLanguage()
	{
		if (Facebook != null)
		{
			Facebook.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (Guest != null)
		{
			Guest.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		if (GameCenter != null)
		{
			GameCenter.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		}
		TextsNode = FontsController.PopupsNode;
		if (Facebook != null)
		{
			// This label goes through ToString, upper-casing and double-quote removal; the other
			// two use the string cast as is.
			Facebook.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Connect"].ToString().ToUpper().Replace("\"", string.Empty);
		}
		if (Guest != null)
		{
			Guest.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Guest"];
		}
		if (GameCenter != null)
		{
			GameCenter.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["GameCenter"];
		}
	}
}
