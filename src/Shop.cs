/*
 * Shop screen controller that shows one main tab at a time (coins, boosters, free coins, gems)
 * plus a booster sub-tab. It also starts purchases and handles login switching from the free-coins
 * page. Start adjusts buttons, newcomer offer elements and particle sizes for the device and game
 * state. Button handlers and ShowPage both route through ShowTab and ShowBoostersTab. Closing
 * plays the scale tween backwards and destroys the object, clearing PopupsManager.IsPopupShown,
 * the flag ShopPopupEvent polls to finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using TMPro;
using DG.Tweening;

//it is not popup, just pridetec style to copy code fast.
public class Shop : PopupBase {

    /// <summary>
    /// Particle start sizes per game state and device type; the iPad values are used for every
    /// device type other than "iPhone".
    /// </summary>
    const float WheeliPadParticleSize = 1.93f;
    const float WheeliPhoneParticleSize = 2.9f;
    const float LobbyiPadParticleSize = 2.8f;
    const float LobbyiPhoneParticleSize = 4.5f;
    const float MostPopularsBestValuesShineWheelPhoneSize = 2.7f;
    const float MostPopularsBestValuesShineWheeliPadSize = 1.8f;
    const float BuyButtonShinesWheeliPhoneSize = 1.93f;
    const float BuyButtonShinesWheeliPadSize = 1.5f;

	public static Shop Instance;
	public GameObject[] Tabs;
	public Button[] TabsButtons;
	public GameObject[] BoosterTabs;
	public Button[] BoosterTabsButtons;
	public GameObject[] BoosterTabsGreenButtons;
	public int CurrentBoosterTab;

	public GameObject[] OfferElements;
	public GameObject[] Particles;

	public Button FacebookLogin;
	public Button RateUsBtn;
	public GameObject FacebookConnectStripe;

	//turn off on web
	public GameObject[] TurnOffOnWeb;
    
	public GameObject[] ArrowsShineIphone;
	public GameObject[] ArrowsShineIpad;

	[Header("purchases. Not all of them used here because of pridetec and hard code")]
	public TextMeshProUGUI[] CoinsPricesSplit1;
	public TextMeshProUGUI[] CoinsCountSplit1;
	public TextMeshProUGUI[] PercentsSplit1;
	public TextMeshProUGUI[] CoinsCountTotalSplit1;

	public TextMeshProUGUI[] CoinsPricesSplit2;
	public TextMeshProUGUI[] CoinsCountSplit2;
	public TextMeshProUGUI[] PercentsSplit2;
	public TextMeshProUGUI[] CoinsCountTotalSplit2;

	public TextMeshProUGUI[] GemsPrices;
	public TextMeshProUGUI[] GemsCount;
	public TextMeshProUGUI[] GemsTotalCount;

	public TextMeshProUGUI[] BoostersX2Prices;
	public TextMeshProUGUI[] BoostersX2Count;

	public TextMeshProUGUI[] BoostersX3Prices;
	public TextMeshProUGUI[] BoostersX3Count;

	public TextMeshProUGUI[] BoostersX4Prices;
	public TextMeshProUGUI[] BoostersX4Count;

	public TextMeshProUGUI[] BoostersX5Prices;
	public TextMeshProUGUI[] BoostersX5Count;

	public TextMeshProUGUI AllBoostersPrice;
	public TextMeshProUGUI[] AllBoostersCount;

    [Header("particles")]
    public ParticleSystem[] MostPopularsBestValuesShine; 
    public ParticleSystem[] BuyButtonShines;

    /// <summary>
    /// Index of the active entry in Tabs and TabsButtons; while it is negative, ShowTab changes
    /// nothing.
    /// </summary>
    public int CurrentTab = -1;
	public int Split = 1;

	public override void Start()
	{
		AWSMobileController.ShopOpen();
		base.Start();
		Instance = this;
		
		// The account is already linked to Facebook, so the connect button is disabled.
		if (UserData.RegisteredLoginTypes != null && UserData.RegisteredLoginTypes.Contains(UserData.LoginTypes.Facebook) && FacebookLogin != null)
		{
			FacebookLogin.interactable = false;
		}
		
		if (UserData.AppRated && RateUsBtn != null)
		{
			RateUsBtn.interactable = false;
		}
		
		// Offer elements are visible only while the active sale is the newcomer sale.
		NewcomerSwitch();


		if (UserData.DeviceType == "iPhone") 
		{
			// Arrow shine sizes: Wheel uses the wheel size, Slot and Lobby the lobby size, and any
			// other state leaves the size already on the particle system.
			foreach (GameObject arrow in ArrowsShineIphone) 
			{
				arrow.SetActive (true);
                if (GameManager.CurrentGameState == GameState.Wheel)
                {
                    arrow.GetComponent<ParticleSystem>().startSize = WheeliPhoneParticleSize;
                }
                if (GameManager.CurrentGameState == GameState.Slot || GameManager.CurrentGameState == GameState.Lobby)
                {
                    arrow.GetComponent<ParticleSystem>().startSize = LobbyiPhoneParticleSize;
                }
            }
			foreach (GameObject arrow in ArrowsShineIpad) 
			{
				arrow.SetActive (false);
			} 
            // wheel 
            if (GameManager.CurrentGameState == GameState.Wheel)
            {
                foreach (ParticleSystem most in MostPopularsBestValuesShine)
                {
                    if (most != null)
                    {
                        most.startSize = MostPopularsBestValuesShineWheelPhoneSize;
                    }
                }
            } if (GameManager.CurrentGameState == GameState.Wheel)
            {
                foreach (ParticleSystem shine in BuyButtonShines)
                {
                    if (shine != null)
                    {
                        shine.startSize = BuyButtonShinesWheeliPhoneSize;
                    }
                }
            }
		} 
		else 
		{
			foreach (GameObject arrow in ArrowsShineIphone) 
			{
				arrow.SetActive (false);
			}
			foreach (GameObject arrow in ArrowsShineIpad) 
			{
				arrow.SetActive (true);
                if (GameManager.CurrentGameState == GameState.Wheel)
                {
                    arrow.GetComponent<ParticleSystem>().startSize = WheeliPadParticleSize;
                }
                if (GameManager.CurrentGameState == GameState.Slot || GameManager.CurrentGameState == GameState.Lobby)
                {
                    arrow.GetComponent<ParticleSystem>().startSize = LobbyiPadParticleSize;

                }
			}
            // wheel 
            if (GameManager.CurrentGameState == GameState.Wheel)
            {
                foreach (ParticleSystem most in MostPopularsBestValuesShine)
                {
                    if (most != null)
                    {
                        most.startSize = MostPopularsBestValuesShineWheeliPadSize;
                    }
                }
            }
            if (GameManager.CurrentGameState == GameState.Wheel)
            {
                foreach (ParticleSystem shine in BuyButtonShines)
                {
                    if (shine != null)
                    {
                        shine.startSize = BuyButtonShinesWheeliPadSize;
                    }
                }
            }
        }
	}

	public void NewcomerSwitch()
	{
		if (OffersManager.ActiveSaleName == "sale_newcomer")
		{
			ShowOffers();
		} else
		{
			HideOffers();
		}
	}

	public void TabCoinsClick()
	{
		// Coins live in tab 0 when UserData.Split is 1 and in tab 1 for any other split value.
		int targetTab = UserData.Split == 1 ? 0 : 1;
		ShowTab(targetTab);
	}

	public void TabBoostersClick()
	{
		ShowTab(2);
        ShowBoostersTab(0);
    }

    public void TabGemsClick()
    {
        ShowTab(4);
    }

    public void TabFreeClick()
    {
        ShowTab(3);
    }

	public void BoostersPackClick()
	{
		ShowBoostersTab(0);
	}

	/// <summary>
	/// Booster sub-tab indices are 0 for X5 (shared with the pack), 1 for X4, 2 for X3 and 3 for
	/// X2.
	/// </summary>
	public void BoostersX5Click()
	{
		ShowBoostersTab(0); // yep, 0.
	}

	public void BoostersX4Click()
	{
		ShowBoostersTab(1);
	}

	public void BoostersX3Click()
	{
		ShowBoostersTab(2);
	}

	public void BoostersX2Click()
	{
		ShowBoostersTab(3);
	}

	/// <summary>
	/// Maps a page to the same indices the click handlers use: tab 2 is boosters, 3 free coins, 4
	/// gems. A page with no case leaves the view unchanged.
	/// </summary>
	public void ShowPage(ShopPage pageType)
	{
		switch (pageType) 
		{
		case ShopPage.Coins:
			int targetTab = UserData.Split == 1 ? 0 : 1;
			ShowTab(targetTab);
			break;
		case ShopPage.BoostersPack:
			ShowTab(2);
			ShowBoostersTab(0);
			break;
		case ShopPage.BoostersX5:
			ShowTab(2);
			ShowBoostersTab(0);
			break;
		case ShopPage.BoostersX4:
			ShowTab(2);
			ShowBoostersTab(1);
			break;
		case ShopPage.BoostersX3:
			ShowTab(2);
			ShowBoostersTab(2);
			break;
		case ShopPage.BoostersX2:
			ShowTab(2);
			ShowBoostersTab(3);
			break;
		case ShopPage.Gems:
			ShowTab(4);
			break;
		case ShopPage.FreeCoins:
			ShowTab(3);
			break;
		}
	}

	/// <summary>
	/// Switches only when the target differs from the current tab. The old tab's button becomes
	/// clickable again and the new one is disabled, so the open tab cannot be pressed. The number
	/// must be a valid index into both Tabs and TabsButtons.
	/// </summary>
	private void ShowTab(int number)
	{
		if (CurrentTab != number && CurrentTab >= 0)
		{
			//switching off current tab
			Tabs[CurrentTab].SetActive(false);
			TabsButtons[CurrentTab].interactable = true;
			
			//switch on new tab
			CurrentTab = number;
            Debug.LogError("CurrentTab = " + CurrentTab);
			Tabs[CurrentTab].SetActive(true);
			TabsButtons[CurrentTab].interactable = false;
		}
	}

	/// <summary>
	/// Every booster button is re-enabled before the chosen one is disabled, so only the selected
	/// sub-tab's button is inactive. CurrentBoosterTab must already be non-negative and different
	/// from number for any switch to happen.
	/// </summary>
	private void ShowBoostersTab(int number)
	{
		if (CurrentBoosterTab != number && CurrentBoosterTab >= 0)
		{
			//switching off current tab
			BoosterTabs[CurrentBoosterTab].SetActive(false);
			CurrentBoosterTab = number;
			
			foreach (var button in BoosterTabsButtons)
			{
				button.interactable = true;
			}
			
			//switch on new tab
			BoosterTabsButtons[CurrentBoosterTab].interactable = false;
			BoosterTabs[CurrentBoosterTab].SetActive(true);
		}
	}

	public void BuyItem(GameObject button)
	{
		// The clicked button must carry a ShopItem. Its ProductId names the product, and this
		// shop's GameObject is passed along with the call.
		SlotShopStatic.BuyItem(button.GetComponent<ShopItem>().ProductId, gameObject, 0, 0, null);
	}

	/// <summary>
	/// If the user is not on Facebook login, the type is switched to Facebook, with a guest account
	/// flagged to be cloned. The change is saved and the game reloads through the Preloader toward
	/// the login page. If already on Facebook, any session is logged out and the user falls back to
	/// a guest login.
	/// </summary>
	public void FreeFacebookConnectClick()
	{
		UserData.LoginNotNeeded = false;
		if (UserData.LoginType != (int) LoginTypes.Facebook)
		{
			if (UserData.LoginType == (int) LoginTypes.Guest)
			{
				FacebookSlot.CloneGuest = true;
			}
			UserData.LoginType = (int) LoginTypes.Facebook;
			UserData.LastUserStatus = null;
			UserData.SaveUserData (UserData.Uid, string.Empty);
			PreloaderLevelName.LevelName = UserData.LoginPageName;
			Application.LoadLevel ("Preloader");
		}
		else
		{
			if (FB.IsLoggedIn)
			{
				FB.LogOut ();
				StartCoroutine(FacebookSlot.FBlogoutrequest ());
			}
			GuestLoginClick();
		}
	}

	/// <summary>
	/// Switches to guest login, clears the last status, saves, and reloads through the Preloader
	/// scene toward the login page.
	/// </summary>
	public void GuestLoginClick()
	{
		UserData.LoginNotNeeded = false;
		UserData.LoginType = (int) LoginTypes.Guest;
		UserData.LastUserStatus = null;
		UserData.SaveUserData (UserData.Uid, string.Empty);
		PreloaderLevelName.LevelName = UserData.LoginPageName;
		Application.LoadLevel ("Preloader");
	}

	public void FreeRateUsClick()
	{
		IOSSlot.RateUsPopup ();
		// Disabled after one use, matching the AppRated check in Start.
		RateUsBtn.interactable = false;
	}

	public void FreeSendGiftClick()
	{
		
	}

	public void CloseButtonClick()
	{
	 	// Particles are switched off before the closing tween starts.
	 	HideParticles ();
		// The destroy callback is attached before the tween plays backwards, so the object is
		// destroyed only once the closing animation finishes.
		EventDelegate destroy = new EventDelegate(() =>
		{
			PopupsManager.IsPopupShown = false;
			if (GameManager.CurrentDarkBGCanvas != null)
			{
				GameManager.CurrentDarkBGCanvas.SetActive (false);
			}
			PopupsManager.IsPopupShown = false;
			Destroy(gameObject);
		});
		gameObject.GetComponent<TweenScale> ().onFinished.Add (destroy);
		gameObject.GetComponent<TweenScale> ().Play (false);
	}

	private void ShowOffers()
	{
		foreach (GameObject elem in OfferElements)
		{
			elem.SetActive (true);
		}
	}

	private void HideOffers()
	{
		foreach (GameObject elem in OfferElements)
		{
			elem.SetActive (false);
		}
	}

	/// <summary>
	/// Enables the particles that HideParticles turns off when closing.
	/// </summary>
	public void TweenScaleEnd()
	{
		foreach (GameObject elem in Particles) 
		{
			elem.SetActive (true);
		}
	}

	public void HideParticles()
	{
		foreach (GameObject elem in Particles) 
		{
			elem.SetActive (false);
		}
	}

   
}

//Events for offers
public class ShopPopupEvent : GameEvent
{
	/// <summary>
	/// Setting the flag at creation keeps NextFrame from finishing before the shop has been shown.
	/// </summary>
	public ShopPopupEvent()
	{
		PopupsManager.IsPopupShown = true;
	}

	public override void StartEvent()
	{
		OnStart();
		Debug.LogError ("Shop start event");
		PopupsManager.ShowShopPopup(ShopPage.Coins);
	}

	/// <summary>
	/// Yields once per frame until the shop closes and clears PopupsManager.IsPopupShown, then
	/// calls OnFinish.
	/// </summary>
	public override IEnumerable NextFrame()
	{
		while (IsActive)
		{
			if (!PopupsManager.IsPopupShown)
			{
				IsActive = false;
			}
			yield return null;
		}
		OnFinish();
	}
}
