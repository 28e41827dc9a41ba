/*
 * Creates popup windows from prefabs and puts them on screen. Each public Show method instantiates
 * a prefab, usually taken from the scene's PopupsContainer, stores it in _activePopup, and fills
 * in its components. It then calls one of three private helpers that read _activePopup, parent it
 * under a UI root, play its scale tween and set IsPopupShown. So _activePopup must be assigned
 * before a helper runs. The shop is the exception: ShowShopPopup only queues a network request,
 * and the popup is built later in ShowcaseHandler from the page saved in ShopPageToOpen.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public static class PopupsManager
{
	/// <summary>
	/// Set to true by each helper and by ShowAchievementListPopup; nothing in this class sets it
	/// back to false.
	/// </summary>
	public static bool IsPopupShown;

	/// <summary>
	/// Holds the most recently instantiated popup. Each Show method overwrites it, so the helpers
	/// only ever act on the latest popup and earlier popups are no longer referenced here.
	/// </summary>
	private static GameObject _activePopup;

	/// <summary>
	/// Source of almost every popup prefab and of the location logo sprites; assigned once, by the
	/// static constructor.
	/// </summary>
	public static PopupsContainer Container;

	/// <summary>
	/// Carries the requested shop page from ShowShopPopup across the asynchronous showcase request
	/// to ShowcaseHandler. A second call before the request finishes replaces the page.
	/// </summary>
	public static ShopPage ShopPageToOpen;

	/// <summary>
	/// Runs once, before the class is first used, and looks up the container in whatever scene is
	/// loaded at that moment. If none is found, Container stays null, and the Show methods that
	/// read a prefab from it will throw a NullReferenceException.
	/// </summary>
	static PopupsManager()
	{
		Container = UnityEngine.Object.FindObjectOfType<PopupsContainer>();
		if (Container == null)
		{
			DebugConsole.LogError("Popups container missed!");
		}
	}

	/// <summary>
	/// Any call to this method forces the static constructor to run, so callers can choose when the
	/// container lookup happens.
	/// </summary>
	public static void Initialize()
	{
		DebugConsole.LogError("Popups Initialized");
	}

	/// <summary>
	/// Older display path, used by the friend-invited and about popups. Assigning transform.parent
	/// keeps the popup's world position. The popup must exist and carry a TweenScale, and a "UI
	/// Root" object must be in the scene; otherwise a NullReferenceException is thrown before
	/// IsPopupShown is set.
	/// </summary>
	private static void Show()
	{
		if (GameManager.CurrentDarkBG != null)
		{
			GameManager.CurrentDarkBG.SetActive(true);
		}
		_activePopup.transform.parent = GameObject.Find("UI Root").transform;
		_activePopup.GetComponent<TweenScale>().PlayForward();
		IsPopupShown = true;
	}

	/// <summary>
	/// Canvas display path used by most popups. It finds or reuses a canvas root, attaches the
	/// popup, rescales it, plays its tween if it has one, and sets its depth.
	/// </summary>
	private static void ShowNew(float defaultScale = 1f, float z = -1f)
	{
		if (GameManager.CurrentDarkBGCanvas != null)
		{
			GameManager.CurrentDarkBGCanvas.SetActive(true);
		}
		// The root is cached in GameManager.CurrentCanvasRoot, so the scene scan runs only while
		// nothing is cached. A canvas named "Canvas" is preferred, then "CanvasUI". The loops do
		// not break, so if several canvases share the name, the last one in the returned array
		// wins.
		if (GameManager.CurrentCanvasRoot == null)
		{
			Canvas[] canvases = UnityEngine.Object.FindObjectsOfType<Canvas>();
			foreach (Canvas canvas in canvases)
			{
				if (canvas.name == "Canvas")
				{
					GameManager.CurrentCanvasRoot = canvas.gameObject;
				}
			}
		}
		if (GameManager.CurrentCanvasRoot == null)
		{
			Canvas[] canvases = UnityEngine.Object.FindObjectsOfType<Canvas>();
			foreach (Canvas canvas2 in canvases)
			{
				if (canvas2.name == "CanvasUI")
				{
					GameManager.CurrentCanvasRoot = canvas2.gameObject;
				}
			}
		}
		// SetParent keeps world position and scale, so the canvas's scaling would change the
		// popup's local scale. Resetting localScale afterwards fixes it: with defaultScale 1 the
		// popup ends at local scale (1, 1, 1).
		if (_activePopup != null && GameManager.CurrentCanvasRoot != null)
		{
			_activePopup.transform.SetParent(GameManager.CurrentCanvasRoot.transform);
			_activePopup.transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);
		}
		else
		{
			Debug.LogError("Active popup is missing!");
		}
		if (_activePopup != null && _activePopup.GetComponent<TweenScale>() != null)
		{
			_activePopup.GetComponent<TweenScale>().PlayForward();
		}
		// Only z changes; x and y are kept. The popup sits at z = -170 while a
		// DailyBonusController instance exists, otherwise at z = 0.
		if (_activePopup != null && _activePopup.GetComponent<RectTransform>() != null)
		{
			RectTransform component = _activePopup.GetComponent<RectTransform>();
			if (DailyBonusController.Instance != null)
			{
				component.anchoredPosition3D = new Vector3(component.anchoredPosition3D.x, component.anchoredPosition3D.y, -170f);
			}
			else
			{
				component.anchoredPosition3D = new Vector3(component.anchoredPosition3D.x, component.anchoredPosition3D.y, 0f);
			}
		}
		IsPopupShown = true;
	}

	/// <summary>
	/// Same canvas lookup as ShowNew, but SetParent is called with worldPositionStays false, so the
	/// shop keeps the local position, rotation and scale from its prefab and no scale reset is
	/// needed. Its depth is always set to -1500.
	/// </summary>
	private static void ShowNewForShop()
	{
		if (GameManager.CurrentDarkBGCanvas != null)
		{
			GameManager.CurrentDarkBGCanvas.SetActive(true);
		}
		if (GameManager.CurrentCanvasRoot == null)
		{
			Canvas[] canvases = UnityEngine.Object.FindObjectsOfType<Canvas>();
			foreach (Canvas canvas in canvases)
			{
				if (canvas.name == "Canvas")
				{
					GameManager.CurrentCanvasRoot = canvas.gameObject;
				}
			}
		}
		if (GameManager.CurrentCanvasRoot == null)
		{
			Canvas[] canvases = UnityEngine.Object.FindObjectsOfType<Canvas>();
			foreach (Canvas canvas2 in canvases)
			{
				if (canvas2.name == "CanvasUI")
				{
					GameManager.CurrentCanvasRoot = canvas2.gameObject;
				}
			}
		}
		if (_activePopup != null)
		{
			_activePopup.transform.SetParent(GameManager.CurrentCanvasRoot.transform, false);
		}
		else
		{
			Debug.LogError("Active popup is missing!");
		}
		if (_activePopup != null && _activePopup.GetComponent<TweenScale>() != null)
		{
			_activePopup.GetComponent<TweenScale>().PlayForward();
		}
		if (_activePopup != null && _activePopup.GetComponent<RectTransform>() != null)
		{
			RectTransform component = _activePopup.GetComponent<RectTransform>();
			component.anchoredPosition3D = new Vector3(component.anchoredPosition3D.x, component.anchoredPosition3D.y, -1500f);
		}
		IsPopupShown = true;
	}

	/// <summary>
	/// Like the other Show methods, it configures the popup's components before ShowNew, so the
	/// values are in place when the popup appears. The level is handed to the localizer as a
	/// string, for example 7 becomes "7".
	/// </summary>
	public static void ShowUnlockLevelPopup(int levelToUnlock, int slotid)
	{
		DebugConsole.LogError("level to unlock" + levelToUnlock);
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.BuySlotPopup);
		if (_activePopup != null)
		{
			_activePopup.GetComponent<BuyLevelLocalizer>().LevelToUnlock = levelToUnlock.ToString();
			_activePopup.GetComponent<UnlockSlotPopup>().SlotIdToBuy = slotid;
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowFBConnectPopup(int coins)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.FBConnectPopup);
		if (_activePopup != null)
		{
			// With coins = 500 the label reads "500", a line break, then "COINS".
			_activePopup.GetComponent<FBConnectPopup>().Coins.text = coins + Environment.NewLine + "COINS";
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Facebook connect popup missed!");
		}
	}

	/// <summary>
	/// Copies each value into the matching label or image of the confirmation popup. None of the
	/// values are checked or formatted beyond ToString.
	/// </summary>
	public static void ShowFBLoginConfirmationPopup(int level, int coins, int boosters, int avatarLevel, string playerName, int playerCoins, Sprite avatar)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.FBLoginConfirmationPopup);
		if (_activePopup != null)
		{
			FBLoginConfirmationPopup component = _activePopup.GetComponent<FBLoginConfirmationPopup>();
			component.Level.text = level.ToString();
			component.Coins.text = coins.ToString();
			component.Boosters.text = boosters.ToString();
			component.AvatarLevel.text = avatarLevel.ToString();
			component.PlayerName.text = playerName;
			component.PlayerCoins.text = playerCoins.ToString();
			component.UserAvatar.sprite = avatar;
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Facebook login confirmation popup missed!");
		}
	}

	public static void ShowFreeSpinsEndPopup(int winCoins)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.FreeSpinsEndPopup);
		if (_activePopup != null)
		{
			// Uses UserData.LocalizationType as the numeric format string and the culture of the
			// current language, so separators follow the selected language.
			_activePopup.GetComponent<FreeSpinsEndPopup>().WinCoins.text = winCoins.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Facebook connect popup missed!");
		}
	}

	public static void ShowBalanceSyncedPopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.FBBalanceSyncPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Invite friends popup missed!");
		}
	}

	public static void ShowInviteFriendsPopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.InviteFriendsPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Invite friends popup missed!");
		}
	}

	public static void ShowMergeFBAndGuestAccountPopup(int currentLevel, int currentPoints, int currentCoins, int currentBoosters, int newLevel, int newPoints, int newCoins, int newBoosters)
	{
		// Only the level, coin and booster counts are copied to the popup's labels.
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.MergeFBAndGuestPopup);
		if (_activePopup != null)
		{
			MergeFBAndGuestAccountPopup component = _activePopup.GetComponent<MergeFBAndGuestAccountPopup>();
			component.CurrentLevel.text = currentLevel.ToString();
			component.CurrentCoins.text = currentCoins.ToString();
			component.CurrentBoosters.text = currentBoosters.ToString();
			component.NewLevel.text = newLevel.ToString();
			component.NewCoins.text = newCoins.ToString();
			component.NewBoosters.text = newBoosters.ToString();
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Merge facebook and guest account popup missed!");
		}
	}

	public static void ShowNewLocationPopup(int locationId, PopupNewLocationEvent gameEvent)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.NewLocationPopup);
		if (_activePopup != null)
		{
			// locationId indexes Container.LocationLogos directly, so it must be a valid index
			// into that array; otherwise an index exception is thrown before ShowNew runs.
			_activePopup.GetComponent<NewLocationPopup>().Logo.sprite = Container.LocationLogos[locationId];
			_activePopup.GetComponent<NewLocationPopup>().LocationId = locationId;
			_activePopup.GetComponent<NewLocationPopup>().GameEvent = gameEvent;
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("New location popup missed!");
		}
	}

	public static void ShowNewUpdatePopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.NewUpdatePopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("New update popup missed!");
		}
	}

	public static void ShowNoEnoughCoinsPopup()
	{
		// The popup is shown only when the reels are not spinning. During a spin the call does
		// nothing and logs nothing.
		if (!GraphicsDrawerBase.Instance.IsReelsRotating())
		{
			_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.NotEnoughCoinsPopup);
			if (_activePopup != null)
			{
				ShowNew(1f, -1f);
				CommonSoundController.PlayPopup(0);
			}
			else
			{
				DebugConsole.LogError("No enough Balance popup missed!");
			}
		}
	}

	public static void ShowNeedMoreGemsPopup(Action onStart = null, Action onFinish = null)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.NeedMoreGems);
		if (_activePopup != null)
		{
			NeedMoreGems component = _activePopup.GetComponent<NeedMoreGems>();
			// Subscribing a null Action adds no handler, so the optional callbacks can be left
			// out.
			component.ShowPopup += onStart;
			component.HidePopup += onFinish;
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("No gems popup missed!");
		}
	}

	public static void ShowNoInternetConnectionPopup(bool isReloadNeeded = false)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.NoConnectionPopup);
		if (_activePopup != null)
		{
			// The flag is passed to the popup unchanged, before it is displayed.
			_activePopup.GetComponent<NoInternetConnectionPopup>().isReloadNeeded = isReloadNeeded;
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("No internet connection popup missed!");
		}
	}

	public static void ShowRateUsPopup(int coins, PopupRateUsEvent gameEvent)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.RateUsPopup);
		if (_activePopup != null)
		{
			// Only the event is passed to the popup; the coins argument is not used here.
			_activePopup.GetComponent<RateUsPopup>().GameEvent = gameEvent;
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Rate us popup missed!");
		}
	}

	public static void ShowServerNotRespondPopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.ServerNotRespondPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Server not respond popup missed!");
		}
	}

	public static void ShowBonusGameEndPopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.BonusGameEndPopup);
		if (_activePopup != null)
		{
			// Reads UserData.CoinsWonInBonusGame when the popup is created, so that value must
			// already hold the final total.
			_activePopup.GetComponent<BonusGameOverPopup>().CoinsWonLabel.text = UserData.CoinsWonInBonusGame.ToString();
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("SShowAchievementPopup is missing!");
		}
	}

	public static void ShowLvlupPopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.LevelUpPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			// Uses the level-up sound instead of the generic popup sound.
			CommonSoundController.PlayLevelUpPopup();
		}
		else
		{
			DebugConsole.LogError("Popup is missing!");
		}
	}

	/// <summary>
	/// Instantiates nothing itself and leaves _activePopup unchanged; AchievementsManager builds
	/// the list. The node is only checked for null. A null node reports through ExceptionsHandler
	/// and returns before IsPopupShown is set or a sound is played.
	/// </summary>
	public static void ShowAchievementListPopup(JSONNode n)
	{
		if (n == null)
		{
			ExceptionsHandler.GiftException();
			return;
		}
		AchievementsManager.ShowAchievementsListPopup();
		IsPopupShown = true;
		CommonSoundController.PlayPopup(0);
	}

	/// <summary>
	/// Shows the shop in two stages. The dark background is turned on at once, and the popup
	/// appears only after the "shop/showcase" request, when its Finish event calls ShowcaseHandler.
	/// The response itself goes to ShowcaseManager.ShowcaseHandler. GameManager.CurrentDarkBGCanvas
	/// is used here without a null check.
	/// </summary>
	public static void ShowShopPopup(ShopPage shopPage = ShopPage.Coins)
	{
		GameManager.CurrentDarkBGCanvas.SetActive(true);
		ShopPageToOpen = shopPage;
		NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "shop/showcase");
		networkRequestEvent.ResponceReseived += ShowcaseManager.ShowcaseHandler;
		networkRequestEvent.Finish += ShowcaseHandler;
		NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
	}

	/// <summary>
	/// Snapshots ShopPageToOpen before instantiating, so this popup opens on the page that was
	/// requested last. The page is selected before ShowNewForShop attaches the shop to the canvas.
	/// </summary>
	public static void ShowcaseHandler()
	{
		ShopPage shopPageToOpen = ShopPageToOpen;
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.ShopPopup);
		if (_activePopup != null)
		{
			_activePopup.GetComponent<Shop>().ShowPage(shopPageToOpen);
			ShowNewForShop();
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Shop missing!");
		}
	}

	public static void ShowOptionsPopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.OptionsPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Options Popup missing!");
		}
	}

	public static void ShowFriendInvitedPopup(UILabel lobbybalance, int friendscount)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.FriendInvitedPopup);
		if (_activePopup != null)
		{
			// Both fields are set before Show. This popup uses the "UI Root" path, not the canvas
			// path.
			_activePopup.GetComponent<FriendInvitedPopup>().LobbyBalance = lobbybalance;
			_activePopup.GetComponent<FriendInvitedPopup>().friendscount = friendscount;
			Show();
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowAboutPopUp(GameObject options)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.AboutPopup);
		if (_activePopup != null)
		{
			// The options object is passed in so the about popup has a reference to it; this popup
			// also uses the "UI Root" display path.
			_activePopup.GetComponent<AboutPopup>().optionsobject = options;
			Show();
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowNewcomerSalePopUp()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.NewcomerSale);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowNFLSalePopUp()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.NFLSale);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	/// <summary>
	/// The prefab is whatever Container.ActiveSalePopup() returns at call time. The callbacks are
	/// subscribed only when they are provided.
	/// </summary>
	public static void ShowSpecialSalePromotion(Action onShow = null, Action onHide = null)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.ActiveSalePopup());
		if (onShow != null)
		{
			_activePopup.GetComponent<SalesPopup>().ShowPopup += onShow;
		}
		if (onHide != null)
		{
			_activePopup.GetComponent<SalesPopup>().HidePopup += onHide;
		}
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowGemSalePromotion()
	{
		// Uses the same prefab choice as ShowSpecialSalePromotion, but without show or hide
		// callbacks.
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.ActiveSalePopup());
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowValentineSalePopUp()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.ValentineSale);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowPiratesSalePopUp()
	{
		// The prefab comes from Container.PatrickSale, the same one ShowPatrickSalePopUp uses.
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.PatrickSale);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowPatrickSalePopUp()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.PatrickSale);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowGiftsPopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.GiftsPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowSomethingWrongPopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.SomethingWrongPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("No internet connection popup missed!");
		}
	}

	public static void ShowSelectLanguagePopup(Action onShow = null, Action onHide = null)
	{
		// The optional show and hide callbacks are added to the language popup's events before it
		// is displayed.
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.SelectLanguagePopup);
		_activePopup.GetComponent<SelectLanguagePopup>().ShowPopup += onShow;
		_activePopup.GetComponent<SelectLanguagePopup>().HidePopup += onHide;
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowFreeSlotsSale()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.FreeSlotsPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowFreeSlotsEnd()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.FreeSlotsEndPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowDownload(LobbyLevelLoader lll, int slotId)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.DownloadPopup);
		if (_activePopup != null)
		{
			// slotId serves both as the index into Container.LocationLogos and as the popup's
			// SlotId, so it must be a valid logo index.
			_activePopup.GetComponent<DownloadPopup>().Logo.sprite = Container.LocationLogos[slotId];
			_activePopup.GetComponent<DownloadPopup>().LobbyLevelLoader = lll;
			_activePopup.GetComponent<DownloadPopup>().SlotId = slotId;
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowFBLoginError()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.FBLoginErrorPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	/// <summary>
	/// Loads the sale popup from a loaded asset bundle instead of the container. An empty name
	/// falls back to OffersManager.ActiveSaleName. For saleName "Summer", the bundle key is
	/// UserData.StreamedResourcesURL + "popups/Summer", and the asset loaded from it is also named
	/// "Summer".
	/// </summary>
	public static void ShowSalePopup(string saleName = "")
	{
		if (saleName == string.Empty)
		{
			saleName = OffersManager.ActiveSaleName;
		}
		string bundleName;
		LoadedAssetBundle loadedAssetBundle = AssetBundleManager.GetLoadedAssetBundle(UserData.StreamedResourcesURL + "popups/" + saleName, out bundleName);
		// If the bundle is not loaded, the method logs the key and returns; _activePopup keeps its
		// previous popup and nothing is shown.
		if (loadedAssetBundle == null)
		{
			Debug.LogError("Bundle not found!" + UserData.StreamedResourcesURL + "popups/" + saleName);
			return;
		}
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(loadedAssetBundle.m_AssetBundle.LoadAsset(saleName, typeof(GameObject)));
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowPurchaseCancelledPopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.PurchaseCancelPopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowMobilePopup()
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.MobilePopup);
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}

	public static void ShowMaintenancePopup(int timestamp)
	{
		_activePopup = (GameObject)UnityEngine.Object.Instantiate(Container.MaintenancePopup);
		// The timestamp is passed to the maintenance popup before it is displayed.
		_activePopup.GetComponent<MaintenancePopup>().Timestamp = timestamp;
		if (_activePopup != null)
		{
			ShowNew(1f, -1f);
			CommonSoundController.PlayPopup(0);
		}
		else
		{
			DebugConsole.LogError("Popup missing!");
		}
	}
}
