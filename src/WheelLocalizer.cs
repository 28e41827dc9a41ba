/*
 * Localizes the wheel screen's labels. Start registers the component as the static Instance, gives
 * each assigned label the font FontsController currently selects, then calls SwitchLanguage.
 * SwitchLanguage reads each label's text from TextsNode under the current language code.
 * Unassigned single labels are skipped, and array fields are walked entry by entry. Calling
 * SwitchLanguage again later rewrites all texts without touching fonts.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using TMPro;

public class WheelLocalizer : LocalizerBase
{
	/// <summary>
	/// Set in Start after base.Start, so it is null until a WheelLocalizer has started; the most
	/// recently started one wins.
	/// </summary>
	public static WheelLocalizer Instance;
	public TextMeshProUGUI FreeSpin;
	public TextMeshProUGUI[] Day;
	public TextMeshProUGUI[] Spin;
	public TextMeshProUGUI[] SpinIt;
	public TextMeshProUGUI MegaBonus;
	public TextMeshProUGUI FriendsBonus;
	public TextMeshProUGUI ReturnBonus;
	public TextMeshProUGUI Collect;
	public TextMeshProUGUI[] For;
	public TextMeshProUGUI Triple;
	public TextMeshProUGUI Simple;
	public TextMeshProUGUI AllWedges;
	public TextMeshProUGUI ForEachFriend;


	public override void Start () 
	{
		base.Start();
		Instance = this;

	
		if(FreeSpin != null)
		{
			FreeSpin.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		// The Length check lets an empty array skip the loop, but the arrays themselves must be
		// assigned because Length is read without a null test.
		if(Day.Length > 0)
		{
			foreach(TextMeshProUGUI textOfDay in Day)
			{
				textOfDay.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
			}
		}

		if(Spin.Length > 0)
		{
			foreach(TextMeshProUGUI textOfSpin in Spin)
			{
				textOfSpin.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
			}
		}

		if(SpinIt.Length > 0)
		{
			foreach(TextMeshProUGUI textOfSpinIt in SpinIt)
			{
				textOfSpinIt.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
			}
		}

		if(MegaBonus != null)
		{
			MegaBonus.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		if(FriendsBonus != null)
		{
			FriendsBonus.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		if(ReturnBonus != null)
		{
			ReturnBonus.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		if(Collect != null)
		{
			Collect.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		if(For.Length > 0)
		{
			foreach(TextMeshProUGUI textOfFor in For)
			{
				textOfFor.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
			}
		}

		if(Triple != null)
		{
			Triple.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		if(Simple != null)
		{
			Simple.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}


		if(AllWedges != null)
		{
			AllWedges.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		if(ForEachFriend != null)
		{
			ForEachFriend.font = FontsController.Instance.Fonts[FontsController.FontNumber];;
		}

		// Runs after every font is set, so the labels show their first localized texts at start;
		// later language changes call SwitchLanguage directly.
		SwitchLanguage();
	}

	/// <summary>
	/// Calls the base version first, then looks up each label as TextsNode[current language
	/// code][key], where the key is fixed per field, for example "Collect" for Collect.
	/// </summary>
	public override void SwitchLanguage()
	{
		base.SwitchLanguage();
	
		if(FreeSpin != null)
		{
			FreeSpin.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["FreeSpin"];
		}

		if(Day.Length > 0)
		{
			// Day labels are numbered by array position starting at 1: with four entries they read
			// "<Day> 1" through "<Day> 4", the localized word followed by a space and the number.
			int dayCounter = 1;

			foreach(TextMeshProUGUI textOfDay in Day)
			{
				textOfDay.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Day"] + " " + dayCounter;
				dayCounter++;
			}
		}

		// Every Spin entry gets the same text; only Day is numbered.
		if(Spin.Length > 0)
		{
			foreach(TextMeshProUGUI textOfSpin in Spin)
			{
				textOfSpin.text =  (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Spin"];
			}
		}

		if(SpinIt.Length > 0)
		{
			foreach(TextMeshProUGUI textOfSpinIt in SpinIt)
			{
				textOfSpinIt.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["SpinIt"];
			}
		}

		if(MegaBonus != null)
		{
			MegaBonus.text =  (string)TextsNode[LocalizationSettings.GetStringLanguage()]["MegaBonus"];
		}

		if(FriendsBonus != null)
		{
			FriendsBonus.text =  (string)TextsNode[LocalizationSettings.GetStringLanguage()]["FriendsBonus"];
		}

		if(ReturnBonus != null)
		{
			ReturnBonus.text =  (string)TextsNode[LocalizationSettings.GetStringLanguage()]["ReturnBonus"];
		}

		if(Collect != null)
		{
			Collect.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Collect"];
		}

		if(For.Length > 0)
		{
			foreach(TextMeshProUGUI textOfFor in For)
			{
				textOfFor.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["For"];
			}
		}

		if(Triple != null)
		{
			Triple.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Triple"];
		}

		if(Simple != null)
		{
			Simple.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Simple"];
		}


		if(AllWedges != null)
		{
			AllWedges.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["AllWedges"];
		}

		if(ForEachFriend != null)
		{
			ForEachFriend.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["ForEachFriend"];
		}
	}

}
