/*
 * Gives the wild labels the font FontsController selects at start, and on each language switch
 * fills them with localized text after the base class runs its own switch.
 */
using UnityEngine;
using TMPro;

public class ValentineLocalizer : SlotLocalizer
{
    public TextMeshProUGUI[] Wilds;
	public TextMeshProUGUI WildDescr2X;
	public TextMeshProUGUI WildDescr3X;

	// Use this for initialization
	public override void Start () 
	{
		base.Start();

		if(Wilds.Length > 0)
		{
			foreach(TextMeshProUGUI Wild in Wilds)
			{
				Wild.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
			}
		}

		if(WildDescr2X != null)
		{
			WildDescr2X.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		if(WildDescr3X != null)
		{
			WildDescr3X.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}
	}

	public override void SwitchLanguage()
	{
		base.SwitchLanguage();

		if(Wilds.Length > 0)
		{
			// The counter starts at 1, so three Wilds read "1X Wild", "2X Wild" and "3X Wild" in
			// the current language; the word comes from the paytable localizer's texts, so
			// PaytableLocalizer.Instance must be set.
			int wildCount = 1;

			foreach(TextMeshProUGUI Wild in Wilds)
			{
				Wild.text = wildCount + "X " + (string)PaytableLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Wild"];

				wildCount++;
			}
		}

		if(WildDescr2X != null)
		{
			WildDescr2X.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Wild2X"];;
		}

		if(WildDescr3X != null)
		{
			WildDescr3X.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Wild3X"];;
		}
	}

}
