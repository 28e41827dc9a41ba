/*
 * Sale-offer popup. Awake shows the dark backdrop, and Start picks the double or newcomer title,
 * fills in the price, coins and booster counts from ShowcaseManager, and starts the countdown.
 * TimeCounter schedules itself again every second through a new Timer until OffersManager.TimeLeft
 * returns "Ended!". The buttons buy a shop item by id, load a slot level, or open the shop.
 * Closing always goes through Hide and then OnHideEnd, which stops the latest timer, clears the
 * backdrop and popup flag, runs callbacks and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using TMPro;

public class SalesPopup : PopupBase {
	
	public TextMeshProUGUI NewcommerTitle,
					DoubleTitle;

	public TextMeshProUGUI CanvasTimer;

	public TextMeshProUGUI  Price,
					 Coins;
	public TextMeshProUGUI[] Boosters;

	private System.Action _endShow;

	/// <summary>
	/// Holds only the newest timer; each tick replaces it, so stopping it on hide cancels the
	/// pending tick.
	/// </summary>
	private Timer _currentTimer;

	public double SalePrice;
	public string idToBuy;
	public string levelNameToLoadOffer;
	public int SpecialSaleCoins;
	public int SpecialSaleGems;
	public int[] SpecialSaleBoosters;

	public override void Awake() {
		if (GameManager.CurrentDarkBGCanvas != null) {
			GameManager.CurrentDarkBGCanvas.SetActive(true);
		}
	}
	
	public override void Start() {
		base.Start();
		if (OffersManager.DoubleSaleActive)
		{
			if (DoubleTitle != null)
			{
				DoubleTitle.gameObject.SetActive(true);
			}
			if (NewcommerTitle != null)
			{
				NewcommerTitle.gameObject.SetActive(false);
			}
		}
		else
		{
			if (DoubleTitle != null)
			{
				DoubleTitle.gameObject.SetActive(false);
			}
			if (NewcommerTitle != null)
			{
				NewcommerTitle.gameObject.SetActive(true);
			}
		}
		if (Price != null)
		{
			if (ShowcaseManager.SalePrices.ContainsKey(OffersManager.ActiveSaleName))
			{
				// The server price for the active sale wins over the Inspector SalePrice. "C2"
				// formats it as currency with two decimals in the current culture, for example
				// 4.99 in en-US becomes "$4.99".
				Price.text = ShowcaseManager.SalePrices[OffersManager.ActiveSaleName].ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
			}
			else
			{
				Price.text = this.SalePrice.ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
			}
		}
		if (Coins != null)
		{
			// UserData.LocalizationType is used as the numeric format string.
			Coins.text = ShowcaseManager.SaleCoins.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
		}
		
		for (int i = 0; i < Boosters.Length; i++)
		{
			if (Boosters[i] != null && Boosters[i].text != null)
			{
				// Label i takes SaleBoosters[i], so SaleBoosters needs at least as many entries as
				// Boosters.
				Boosters[i].text = ShowcaseManager.SaleBoosters[i].ToString();
			}
		}
		if (CanvasTimer != null)
		{
			TimeCounter();
		}
	}
	
	public void TimeCounter()
	{
		string timeleft = OffersManager.TimeLeft();

		// "Ended!" is an exact sentinel string returned by TimeLeft.
		if (timeleft != "Ended!")
		{
			if (CanvasTimer != null)
			{
				CanvasTimer.text = timeleft;
			}
			
			Timer timer = Timer.CreateTimer("Timer");
			this._currentTimer = timer;
			// Each tick schedules the next one a second later, which makes a chain of one-shot
			// timers rather than a repeating one.
			timer.AddAction(new System.Action(this.TimeCounter), 1f);
			timer.StartTimer();
		}
		else 
		{
			CanvasTimer.text = "00:00:00";
			// The chain ends here: no new timer is made and the popup closes through Hide.
			Hide();
		}
	}

	public void LoadShopButton()
	{
		HidePopup += () => { };
		Hide();
		// The shop opens while this popup's closing tween is still running.
		PopupsManager.ShowShopPopup(ShopPage.Coins);
	}

	public void NFLSpecialOffer()
	{
		if (OffersManager.ActiveSaleName != "sale_patrick")
		{
			Debug.Log("Over:" + OffersManager.ActiveSaleName);
			Hide();
		}
		else
		{
			Debug.Log("Buying 102");
			SlotShopStatic.BuyItem("102", null, 0, 0, null);
		}
	}
	
	public void FreeSlotOffer()
	{		
		// The slot is recorded as loaded and saved before the level load starts.
		UserData.LoadedSlots.Add(SlotManager.GetSlotIdByName("nfl"));
		
		UserData.SaveUserData(UserData.Uid, string.Empty);
		PreloaderLevelName.LevelName = "nfl";
		PreloaderLevelName.LoadFromServerOrCache("nfl", 0, true, false, false);
	}
	
	public void ValentineSpecialOffer()
	{
		Debug.Log("Buying 101");
		SlotShopStatic.BuyItem("101", null, 0, 0, null);
	}
	
	public void PiratesSpecialOffer()
	{
		Debug.Log("Buying 101");
		SlotShopStatic.BuyItem("101", null, 0, 0, null);
	}

	public void GemsSpecialOffer()
	{
		Debug.Log("Buying 103");
		SlotShopStatic.BuyItem("103", null, 0, 0, null);
	}
	
	public void GenericBuyIdOffer()
	{
		// Passes the Inspector-set coins, gems and boosters along with the configured item id.
		SlotShopStatic.BuyItem(this.idToBuy, null, this.SpecialSaleCoins, this.SpecialSaleGems, this.SpecialSaleBoosters);
	}
	
	public void GenericLoadLevelOffer()
	{
		PreloaderLevelName.LevelName = levelNameToLoadOffer;
		PreloaderLevelName.LoadFromServerOrCache(levelNameToLoadOffer, 0, true, false, false);
	}
	
	public void Hide() 
	{

		EventDelegate continueEvent = new EventDelegate(new EventDelegate.Callback(this.OnHideEnd));
		// Without a TweenScale the popup closes at once.
		if (gameObject.GetComponent<TweenScale>() != null)
		{
			gameObject.GetComponent<TweenScale>().onFinished.Add(continueEvent);
			gameObject.GetComponent<TweenScale>().PlayReverse();
		}
		else
		{
			OnHideEnd();
		}
	}
	private void OnHideEnd()
	{
		PopupsManager.IsPopupShown = false;
		if (GameManager.CurrentDarkBGCanvas != null)
		{
			GameManager.CurrentDarkBGCanvas.SetActive(false);
		}
		if (this._endShow != null)
		{
			this._endShow();
		}
		if (this._currentTimer != null)
		{
			this._currentTimer.StopTimer();
		}
		// PopupBase's hide callback runs before the object is destroyed.
		OnHidePopup();
		Destroy(gameObject);
	}
}
