/*
 * Fills the shop's price and quantity labels, which are held on Shop.Instance, from the
 * ShowcaseManager arrays, and fills its own headings from the localized text tree. Prices are
 * formatted as currency with two decimals in the current language's culture, and counts use the
 * UserData.LocalizationType format in that culture, so each SwitchLanguage reformats numbers as
 * well as words. Start only runs the base setup and one SwitchLanguage, so Shop.Instance must
 * exist by then. In every loop, index i ties a label to the same index in ShowcaseManager's arrays
 * and in the coefficient tables.
 */
using MiniJSON;
using System;
using TMPro;
using UnityEngine;

public class ShopLocalizer : LocalizerBase
{
	public static ShopLocalizer Instance;
	/// <summary>
	/// Sub-node of the texts tree that holds shop strings; labels shared with other screens are
	/// read from the "Common" node instead.
	/// </summary>
	private string _popupName = "Shop";
	public TextMeshProUGUI Coins;
    public TextMeshProUGUI Gems;
    public TextMeshProUGUI[] Boosters;
    public TextMeshProUGUI[] Free;
    public TextMeshProUGUI[] BestValue;
    public TextMeshProUGUI[] MostPopular;
    public TextMeshProUGUI[] Secure;
    public TextMeshProUGUI[] Hot;
    public TextMeshProUGUI[] ChooseBooster;
    public TextMeshProUGUI[] ChooseQuantity;
    public TextMeshProUGUI FacebookConnect;
    public TextMeshProUGUI Connect;
    public TextMeshProUGUI RateUs;
    public TextMeshProUGUI Rate;
    public TextMeshProUGUI RequestGift;
    public TextMeshProUGUI Request;
    public TextMeshProUGUI OfferEnds;

    /// <summary>
    /// Bonus fraction per coin package. A new float array is zero-filled, so with every entry at
    /// zero the base count equals the total and the percent label reads 0%.
    /// </summary>
    float[] _coefitients = new float[7];
    /// <summary>
    /// Bonus fraction per gem package. The base amount shown is total / (1 + fraction), so a
    /// fraction of .25 with a total of 1250 shows a base of 1000.
    /// </summary>
    float[] _gemsCoefitients = new float[6] { 0f, .25f, .5f, 1f, 2f, 4f };

    public override void Start()
    {
        base.Start();
        SwitchLanguage();
    }

    public override void SwitchLanguage()
    {
        base.SwitchLanguage();
        // Only the price label is null-checked; when it is set, the count, total and percent
        // labels at the same index must be assigned too.
        for (int i = 0; i < Shop.Instance.CoinsPricesSplit1.Length; i++)
        {
            if (Shop.Instance.CoinsPricesSplit1[i] != null)
            {
                Shop.Instance.CoinsPricesSplit1[i].text = ShowcaseManager.CoinsPrices[i].ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
                // The base amount before the bonus is the total divided by one plus the
                // coefficient, formatted in the same culture as the total shown beside it.
                Shop.Instance.CoinsCountSplit1[i].text = (ShowcaseManager.CoinsCount[i] / (1 + _coefitients[i])).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
                Shop.Instance.CoinsCountTotalSplit1[i].text = ShowcaseManager.CoinsCount[i].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
				// The percent is the fraction times 100 joined to "%" with the float's default
				// formatting, not the language culture used above; .5 gives "50%".
				Shop.Instance.PercentsSplit1[i].text = _coefitients[i] * 100f + "%";
            }
		}
		// A second layout for the same coin packages, reading the same ShowcaseManager entries by
		// index.
		for (int i = 0; i < Shop.Instance.CoinsPricesSplit2.Length; i++)
		{
			if (Shop.Instance.CoinsPricesSplit2[i] != null)
			{
				Shop.Instance.CoinsPricesSplit2[i].text = ShowcaseManager.CoinsPrices[i].ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
				Shop.Instance.CoinsCountSplit2[i].text = (ShowcaseManager.CoinsCount[i] / (1 + _coefitients[i])).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
				Shop.Instance.CoinsCountTotalSplit2[i].text = ShowcaseManager.CoinsCount[i].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
				Shop.Instance.PercentsSplit2[i].text = _coefitients[i] * 100f + "%";
			}
		}

		// Gem packages divide by _gemsCoefitients, which has six entries, so GemsPrices may hold
		// at most six labels.
		for (int i = 0; i < Shop.Instance.GemsPrices.Length; i++)
        {
            if (Shop.Instance.GemsPrices[i] != null)
            {
                Shop.Instance.GemsPrices[i].text = ShowcaseManager.GemsPrices[i].ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
                // For example, index 3 has coefficient 1, so a total of 200 shows a base of 100
                // beside the total of 200.
                Shop.Instance.GemsCount[i].text = (ShowcaseManager.GemsCount[i] / (1 + _gemsCoefitients[i])).ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
                Shop.Instance.GemsTotalCount[i].text = ShowcaseManager.GemsCount[i].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }           
        }

        // Booster packs have no bonus split, so each multiplier tier, x2 to x5, shows only a price
        // and a count.
        for (int i = 0; i < Shop.Instance.BoostersX2Prices.Length; i++)
        {
            if (Shop.Instance.BoostersX2Prices[i] != null)
            {
                Shop.Instance.BoostersX2Prices[i].text = ShowcaseManager.BoostersX2Prices[i].ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
                Shop.Instance.BoostersX2Count[i].text = ShowcaseManager.BoostersX2Count[i].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }
        }

        for (int i = 0; i < Shop.Instance.BoostersX3Prices.Length; i++)
        {
            if (Shop.Instance.BoostersX3Prices[i] != null)
            {
                Shop.Instance.BoostersX3Prices[i].text = ShowcaseManager.BoostersX3Prices[i].ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
                Shop.Instance.BoostersX3Count[i].text = ShowcaseManager.BoostersX3Count[i].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }
        }

        for (int i = 0; i < Shop.Instance.BoostersX4Prices.Length; i++)
        {
            if (Shop.Instance.BoostersX4Prices[i] != null)
            {
                Shop.Instance.BoostersX4Prices[i].text = ShowcaseManager.BoostersX4Prices[i].ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
                Shop.Instance.BoostersX4Count[i].text = ShowcaseManager.BoostersX4Count[i].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }
        }

        for (int i = 0; i < Shop.Instance.BoostersX5Prices.Length; i++)
        {
            if (Shop.Instance.BoostersX5Prices[i] != null)
            {
                Shop.Instance.BoostersX5Prices[i].text = ShowcaseManager.BoostersX5Prices[i].ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
                Shop.Instance.BoostersX5Count[i].text = ShowcaseManager.BoostersX5Count[i].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            }
        }

        // Not null-checked: AllBoostersPrice must be assigned, and so must every element of
        // AllBoostersCount.
        Shop.Instance.AllBoostersPrice.text = ShowcaseManager.BoostersAllTypesPrice.ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);

        for (int i = 0; i < Shop.Instance.AllBoostersCount.Length; i++)
        {
            Shop.Instance.AllBoostersCount[i].text = ShowcaseManager.BoostersAllCount[i].ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        }

        // Single labels are null-checked. Array fields are only checked for length, so each array
        // must exist and every element in it must be assigned.
        if (Coins != null)
        {
            // Coins and Boosters are read from "Common", while Gems and Free are read from the
            // shop node. These four go through the node's ToString, are upper-cased and have any
            // double-quote characters removed; the remaining labels use the string cast as is.
            Coins.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Coins"].ToString().ToUpper().Replace("\"", string.Empty);
        }
        if (Gems != null)
        {
            Gems.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Gems"].ToString().ToUpper().Replace("\"", string.Empty);
        }
        if (Boosters.Length > 0)
        {
            foreach (TextMeshProUGUI text in Boosters)
            {
                text.text = TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["Boosters"].ToString().ToUpper().Replace("\"", string.Empty);
            }
        }
        if (Free.Length > 0)
        {
            foreach (TextMeshProUGUI text in Free)
            {
                text.text = TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Free"].ToString().ToUpper().Replace("\"", string.Empty);
            }
        }
        if (BestValue.Length > 0)
        {
            foreach (TextMeshProUGUI text in BestValue)
            {
                text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["BestValue"];
            }
        }
        if (MostPopular.Length > 0)
        {
            foreach (TextMeshProUGUI text in MostPopular)
            {
                text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["MostPopular"];
            }
        }
        if (Secure.Length > 0)
        {
            foreach (TextMeshProUGUI text in Secure)
            {
                text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Secure"];
            }
        }
        if (Hot.Length > 0)
        {
            foreach (TextMeshProUGUI text in Hot)
            {
                text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Hot"];
            }
        }
        if (ChooseBooster.Length > 0)
        {
            foreach (TextMeshProUGUI text in ChooseBooster)
            {
                text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["ChooseBooster"];
            }
        }
        if (ChooseQuantity.Length > 0)
        {
            foreach (TextMeshProUGUI text in ChooseQuantity)
            {
                text.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["ChooseQuantity"];
            }
        }
        if (FacebookConnect != null)
        {
            FacebookConnect.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["FacebookConnect"];
        }
        if (Connect != null)
        {
            Connect.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Connect"];
        }
        if (RateUs != null)
        {
            RateUs.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["RateUs"];
        }
        if (Rate != null)
        {
            Rate.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Rate"];
        }
        if (RequestGift != null)
        {
            RequestGift.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["RequestGift"];
        }
        if (Request != null)
        {
            Request.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()][_popupName]["Request"];
        }
        if (OfferEnds != null)
        {
            // OfferEnds is read from "Common", not from the shop node.
            OfferEnds.text = (string)TextsNode[LocalizationSettings.GetStringLanguage()]["Common"]["OfferEnds"];
        }
    }
}
