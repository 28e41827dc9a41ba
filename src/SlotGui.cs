/*
 * Runs the in-slot control bar: it wires the spin, bet, line, shop, lobby, paytable, achievements,
 * options and booster buttons to handlers, mostly on SlotBase and PopupsManager. The spin button
 * uses its own press and release handlers. A short tap starts one spin, holding it turns on
 * auto-spin, and a press during auto-spin stops it. FixedUpdate then starts each next auto-spin
 * while the flags in UserData allow it. Booster state lives in UserData.BoosterActivate as "x2" to
 * "x5" or empty; turning a booster on or off queues a "bonus/switchBooster" request. Timer objects
 * drive the balance glow and a once-a-second refresh of which sale banner is shown.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Per-scene singleton for the slot HUD; most of its state is static in UserData, so these methods
/// both read and write the flags that SlotBase and the popups also use.
/// </summary>
public class SlotGui : MonoBehaviour
{
	/// <summary>
	/// Seconds the auto-spin SpinEffect stays visible; Update counts _autoSpinTimer up to this
	/// value.
	/// </summary>
	private const float AutoSpinTime = 1f;

	/// <summary>
	/// Set in Awake, so the last SlotGui to wake is the one other code reaches.
	/// </summary>
	public static SlotGui Instance;

	public GameObject BG;

	public Button GUI_DoubleButton;

	public Button GUI_Spin;

	public GameObject GUI_Spin_Glow;

	public Button GUI_MaxBet;

	public Button GUI_DecBet;

	public Button GUI_IncBet;

	public Button GUI_DecLines;

	public Button GUI_IncLines;

	public Button GUI_Boost;

	public Image GUI_WinBoosterType;

	public Image GUI_SpinBoosterCount;

	public TextMeshProUGUI GUI_WinLabel;

	public TextMeshProUGUI GUI_TotalBetLabel;

	public TextMeshProUGUI GUI_BetLabel;

	public TextMeshProUGUI GUI_LinesLabel;

	public TextMeshProUGUI GUI_WinBoosterTypeLabel;

	public TextMeshProUGUI GUI_SpinBoosterCountLabel;

	public TextMeshProUGUI GUI_BoosterCountTotal;

	public TextMeshProUGUI GUI_FreeSpinsCountLabel;

	/// <summary>
	/// Each button skin comes as an Up/Down pair: Up is the normal image and Down becomes both the
	/// pressed and the disabled sprite.
	/// </summary>
	public Sprite Sprite_SpinButton_Up;

	public Sprite Sprite_SpinButton_Down;

	public Sprite Sprite_StopButton_Up;

	public Sprite Sprite_StopButton_Down;

	public Sprite Sprite_FreeSpinsButton_Up;

	public Sprite Sprite_FreeSpinsButton_Down;

	public Sprite Sprite_AutoSpinButton_Up;

	public Sprite Sprite_AutoSpinButton_Down;

	public GameObject SpinText;

	public GameObject StopText;

	public GameObject SpinTextWeb;

	public GameObject FreeSpinsText;

	public GameObject AutoSpinText;

	public GameObject AutoSpinCounterFB;

	public GameObject AutoSpinToggleFB;

	public GameObject AutoSpinPanelFB;

	public GameObject SpinEffect;

	public GameObject SpinDownEffect;

	public GameObject BalanceEffect;

	public Button GUI_BuyCoins;

	public Button GUI_Gems;

	public Button GUI_Lobby;

	public Button GUI_Paytable;

	public Button GUI_Achievements;

	public Button GUI_Options;

	public TextMeshProUGUI GUI_BalanceLabel;

	/// <summary>
	/// Sale banner objects; CheckSales keeps only the one matching the active sale visible, and the
	/// lock methods toggle their Button components.
	/// </summary>
	public List<GameObject> AllSales;

	public GameObject WinParticles;

	public GameObject MoneyIconGlow;

	public GameObject ExpIconGlow;

	public TextMeshProUGUI GemsLabel;

	public GameObject GUI_BoosterPanel;

	public Button GUI_BuyBoosters;

	public Button GUI_X2;

	public Button GUI_X3;

	public Button GUI_X4;

	public Button GUI_X5;

	public Button GUI_X2Active;

	public Button GUI_X3Active;

	public Button GUI_X4Active;

	public Button GUI_X5Active;

	public Button GUI_X2AddBoosters;

	public Button GUI_X3AddBoosters;

	public Button GUI_X4AddBoosters;

	public Button GUI_X5AddBoosters;

	public Button GUI_SocialMobile;

	public Image GUI_X2Count;

	public Image GUI_X3Count;

	public Image GUI_X4Count;

	public Image GUI_X5Count;

	public TextMeshProUGUI GUI_X2CountLabel;

	public TextMeshProUGUI GUI_X3CountLabel;

	public TextMeshProUGUI GUI_X4CountLabel;

	public TextMeshProUGUI GUI_X5CountLabel;

	/// <summary>
	/// Queue of visual events, drained by the coroutine that Start launches for the life of this
	/// object.
	/// </summary>
	public GameEventsQueue VisualEventsQueue = new GameEventsQueue();

	/// <summary>
	/// Set to true by DarkenFSBG.
	/// </summary>
	public bool BGblack;

	/// <summary>
	/// True while the auto-spin SpinEffect is on screen; Update clears it after AutoSpinTime
	/// seconds.
	/// </summary>
	public bool IsAutoSpinTimer;

	private float _autoSpinTimer;

	private int VersionToLoad;

	private AsyncOperation AsyncOp;

	/// <summary>
	/// Set when a press stops auto-spin, and read and cleared by the following release, which then
	/// restores the normal spin skin.
	/// </summary>
	private bool _autoSpinCancelled;

	private void Awake()
	{
		Instance = this;
		// Clears the bonus flag on scene start, so FixedUpdate's auto-spin check is not blocked by
		// a leftover value.
		UserData.BonusGameAvailable = false;
	}

	private void Start()
	{
		// The queue coroutine is started before any other setup so that events queued during setup
		// are processed.
		StartCoroutine(VisualEventsQueue.ProcessQueue());
		// Assigning the value to itself changes nothing unless Balance is a property whose setter
		// does work, so this line relies on that setter.
		UserData.Balance = UserData.Balance;
		GemsLabel.text = UserData.Gems.ToString();
		// If SlotBase already exists, the buttons are wired now; otherwise the same wiring is
		// deferred to SlotBase.OnStart, because the listeners bind to SlotBase.Instance methods.
		if (SlotBase.Instance != null)
		{
			// A booster name still stored from before this scene is sent once to the server and
			// then cleared, so it is not sent again.
			if (UserData.BoosterActivate != string.Empty)
			{
				NetworkRequestEvent a = new NetworkRequestEvent(true, "bonus/switchBooster", new string[1]
				{
					"booster=" + UserData.BoosterActivate
				});
				NetworkRequests.GlobalNetQueue.AddEvent(a);
				UserData.BoosterActivate = string.Empty;
			}
			// The spin button is driven by PointerDown/PointerUp through an EventTrigger component
			// that must already be on GUI_Spin; press and release are separate so the hold time
			// can decide between one spin and auto-spin.
			EventTrigger component = GUI_Spin.GetComponent<EventTrigger>();
			EventTrigger.Entry entry = new EventTrigger.Entry();
			EventTrigger.Entry entry2 = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerUp;
			entry2.eventID = EventTriggerType.PointerDown;
			entry2.callback.AddListener(delegate
			{
				OnSpinButtonPress();
			});
			entry.callback.AddListener(delegate
			{
				OnSpinButtonRelease();
			});
			component.triggers.Add(entry);
			component.triggers.Add(entry2);
			GUI_MaxBet.onClick.AddListener(SlotBase.Instance.MaxBetClick);
			GUI_DecBet.onClick.AddListener(SlotBase.Instance.DecreaseBet);
			GUI_IncBet.onClick.AddListener(SlotBase.Instance.IncreaseBet);
			GUI_DecLines.onClick.AddListener(SlotBase.Instance.DecreaseLines);
			GUI_IncLines.onClick.AddListener(SlotBase.Instance.IncreaseLines);
			GUI_Boost.onClick.AddListener(BoostButtonClick);
			GUI_DoubleButton.onClick.AddListener(RiskGameClick);
			GUI_BuyCoins.onClick.AddListener(ShopCoinsClick);
			GUI_Gems.onClick.AddListener(delegate
			{
				PopupsManager.ShowShopPopup(ShopPage.Gems);
			});
			GUI_Lobby.onClick.AddListener(BackToLobbyClick);
			// Requires CustomSlotGui.Instance to exist when this runs, since the method group
			// binds to that instance.
			GUI_Paytable.onClick.AddListener(CustomSlotGui.Instance.PlayTableShowClick);
			GUI_Achievements.onClick.AddListener(AchivementsClick);
			GUI_Options.onClick.AddListener(SettingsButton);
			GUI_BuyBoosters.onClick.AddListener(delegate
			{
				ShopBoostersClick();
				PopupsManager.ShowShopPopup(ShopPage.BoostersPack);
			});
			GUI_X2.onClick.AddListener(BoosterX2Click);
			GUI_X3.onClick.AddListener(BoosterX3Click);
			GUI_X4.onClick.AddListener(BoosterX4Click);
			GUI_X5.onClick.AddListener(BoosterX5Click);
			GUI_X2Active.onClick.AddListener(BoosterX2ActivatedClick);
			GUI_X3Active.onClick.AddListener(BoosterX3ActivatedClick);
			GUI_X4Active.onClick.AddListener(BoosterX4ActivatedClick);
			GUI_X5Active.onClick.AddListener(BoosterX5ActivatedClick);
			GUI_X2AddBoosters.onClick.AddListener(AddX2Booster);
			GUI_X3AddBoosters.onClick.AddListener(AddX3Booster);
			GUI_X4AddBoosters.onClick.AddListener(AddX4Booster);
			GUI_X5AddBoosters.onClick.AddListener(AddX5Booster);
		}
		else
		{
			// Deferred copy of the wiring above for when SlotBase starts later; only this path
			// also hides the three FB auto-spin widgets.
			SlotBase.OnStart += delegate
			{
				if (UserData.BoosterActivate != string.Empty)
				{
					NetworkRequestEvent a2 = new NetworkRequestEvent(true, "bonus/switchBooster", new string[1]
					{
						"booster=" + UserData.BoosterActivate
					});
					NetworkRequests.GlobalNetQueue.AddEvent(a2);
					UserData.BoosterActivate = string.Empty;
				}
				EventTrigger component2 = GUI_Spin.GetComponent<EventTrigger>();
				EventTrigger.Entry entry3 = new EventTrigger.Entry();
				EventTrigger.Entry entry4 = new EventTrigger.Entry();
				entry3.eventID = EventTriggerType.PointerUp;
				entry4.eventID = EventTriggerType.PointerDown;
				entry4.callback.AddListener(delegate
				{
					OnSpinButtonPress();
				});
				entry3.callback.AddListener(delegate
				{
					OnSpinButtonRelease();
				});
				component2.triggers.Add(entry3);
				component2.triggers.Add(entry4);
				GUI_MaxBet.onClick.AddListener(SlotBase.Instance.MaxBetClick);
				GUI_DecBet.onClick.AddListener(SlotBase.Instance.DecreaseBet);
				GUI_IncBet.onClick.AddListener(SlotBase.Instance.IncreaseBet);
				GUI_DecLines.onClick.AddListener(SlotBase.Instance.DecreaseLines);
				GUI_IncLines.onClick.AddListener(SlotBase.Instance.IncreaseLines);
				GUI_Boost.onClick.AddListener(BoostButtonClick);
				GUI_DoubleButton.onClick.AddListener(RiskGameClick);
				GUI_BuyCoins.onClick.AddListener(ShopCoinsClick);
				GUI_Gems.onClick.AddListener(delegate
				{
					PopupsManager.ShowShopPopup(ShopPage.Gems);
				});
				GUI_Lobby.onClick.AddListener(BackToLobbyClick);
				GUI_Paytable.onClick.AddListener(CustomSlotGui.Instance.PlayTableShowClick);
				GUI_Achievements.onClick.AddListener(AchivementsClick);
				GUI_Options.onClick.AddListener(SettingsButton);
				GUI_BuyBoosters.onClick.AddListener(delegate
				{
					ShopBoostersClick();
					PopupsManager.ShowShopPopup(ShopPage.BoostersPack);
				});
				GUI_X2.onClick.AddListener(BoosterX2Click);
				GUI_X3.onClick.AddListener(BoosterX3Click);
				GUI_X4.onClick.AddListener(BoosterX4Click);
				GUI_X5.onClick.AddListener(BoosterX5Click);
				GUI_X2Active.onClick.AddListener(BoosterX2ActivatedClick);
				GUI_X3Active.onClick.AddListener(BoosterX3ActivatedClick);
				GUI_X4Active.onClick.AddListener(BoosterX4ActivatedClick);
				GUI_X5Active.onClick.AddListener(BoosterX5ActivatedClick);
				GUI_X2AddBoosters.onClick.AddListener(AddX2Booster);
				GUI_X3AddBoosters.onClick.AddListener(AddX3Booster);
				GUI_X4AddBoosters.onClick.AddListener(AddX4Booster);
				GUI_X5AddBoosters.onClick.AddListener(AddX5Booster);
				AutoSpinPanelFB.SetActive(false);
				AutoSpinToggleFB.SetActive(false);
				AutoSpinCounterFB.SetActive(false);
			};
		}
		// Starts the self-repeating sale check; see CheckSales.
		CheckSales();
	}

	private void Update()
	{
		// Measures how long SpinEffect has shown, using real frame time. At 60 fps, about 60
		// frames reach AutoSpinTime of 1 second.
		if (IsAutoSpinTimer)
		{
			_autoSpinTimer += Time.deltaTime;
			if (_autoSpinTimer >= AutoSpinTime)
			{
				IsAutoSpinTimer = false;
				DeactivateSpinEffect();
			}
		}
	}

	/// <summary>
	/// Greys out and disables the bet, line, navigation, shop and booster buttons, plus every sale
	/// banner and the optional social button; the spin button is not touched here.
	/// </summary>
	public void LockButtons(bool lockSpin = false)
	{
		Color32 color = Color.gray;
		GUI_DecBet.GetComponent<Image>().color = color;
		GUI_DecBet.interactable = false;
		GUI_IncBet.GetComponent<Image>().color = color;
		GUI_IncBet.interactable = false;
		GUI_DecLines.GetComponent<Image>().color = color;
		GUI_DecLines.interactable = false;
		GUI_IncLines.GetComponent<Image>().color = color;
		GUI_IncLines.interactable = false;
		GUI_Lobby.GetComponent<Image>().color = color;
		GUI_Lobby.interactable = false;
		GUI_Paytable.GetComponent<Image>().color = color;
		GUI_Paytable.interactable = false;
		GUI_Achievements.GetComponent<Image>().color = color;
		GUI_Achievements.interactable = false;
		GUI_Options.GetComponent<Image>().color = color;
		GUI_Options.interactable = false;
		GUI_Boost.GetComponent<Image>().color = color;
		GUI_Boost.interactable = false;
		GUI_MaxBet.GetComponent<Image>().color = color;
		GUI_MaxBet.interactable = false;
		GUI_BuyCoins.GetComponent<Image>().color = color;
		GUI_BuyCoins.interactable = false;
		// Expects every entry in AllSales to be non-null and to have a Button.
		foreach (GameObject allSale in AllSales)
		{
			allSale.GetComponent<Button>().interactable = false;
		}
		GUI_Gems.GetComponent<Image>().color = color;
		GUI_Gems.interactable = false;
		// GUI_SocialMobile is optional and may be unassigned in some scenes.
		if (GUI_SocialMobile != null)
		{
			GUI_SocialMobile.interactable = false;
			GUI_SocialMobile.GetComponent<Image>().color = color;
		}
	}

	public void UnlockButtons()
	{
		// Buttons stay locked during auto-spin, or while FreeSpinsActive is true, so only a normal
		// idle state unlocks them.
		if (!UserData.IsAutoSpin && UserData.FreeSpinsActive != true)
		{
			Color32 color = Color.white;
			GUI_DecBet.GetComponent<Image>().color = color;
			GUI_DecBet.interactable = true;
			GUI_IncBet.GetComponent<Image>().color = color;
			GUI_IncBet.interactable = true;
			GUI_DecLines.GetComponent<Image>().color = color;
			GUI_DecLines.interactable = true;
			GUI_IncLines.GetComponent<Image>().color = color;
			GUI_IncLines.interactable = true;
			GUI_Lobby.GetComponent<Image>().color = color;
			GUI_Lobby.interactable = true;
			GUI_Paytable.GetComponent<Image>().color = color;
			GUI_Paytable.interactable = true;
			GUI_Achievements.GetComponent<Image>().color = color;
			GUI_Achievements.interactable = true;
			GUI_Options.GetComponent<Image>().color = color;
			GUI_Options.interactable = true;
			GUI_Boost.GetComponent<Image>().color = color;
			GUI_Boost.interactable = true;
			GUI_MaxBet.GetComponent<Image>().color = color;
			GUI_MaxBet.interactable = true;
			GUI_BuyCoins.GetComponent<Image>().color = color;
			GUI_BuyCoins.interactable = true;
			GUI_DoubleButton.GetComponent<Image>().color = color;
			GUI_DoubleButton.interactable = true;
			foreach (GameObject allSale in AllSales)
			{
				allSale.GetComponent<Button>().interactable = true;
			}
			GUI_Gems.GetComponent<Image>().color = color;
			GUI_Gems.interactable = true;
			if (GUI_SocialMobile != null)
			{
				GUI_SocialMobile.interactable = true;
				GUI_SocialMobile.GetComponent<Image>().color = color;
			}
		}
	}

	/// <summary>
	/// Press on the spin button. First, if the free-slots offer has run out, it closes that offer
	/// and shows its end popup. During free spins (FreeSpins above 0) a press does nothing. During
	/// auto-spin it switches to the stop skin and ends auto-spin. Otherwise it spins once and
	/// schedules AutoSpinActive after 0.8 s.
	/// </summary>
	public void OnSpinButtonPress()
	{
		// Relies on AllSlotsTimeLeft returning the exact text "Ended!" when the offer's time is
		// over.
		if (OffersManager.AllSlotsOpen && OffersManager.AllSlotsTimeLeft() == "Ended!")
		{
			OffersManager.AllSlotsOpenEnd = true;
			OffersManager.AllSlotsOpen = false;
			PopupsManager.ShowFreeSlotsEnd();
		}
		else if (UserData.FreeSpins <= 0)
		{
			if (UserData.IsAutoSpin)
			{
				GUI_Spin.GetComponent<Image>().sprite = Sprite_StopButton_Up;
				SpriteState spriteState = default(SpriteState);
				spriteState.pressedSprite = Sprite_StopButton_Down;
				spriteState.disabledSprite = Sprite_StopButton_Down;
				GUI_Spin.GetComponent<Button>().spriteState = spriteState;
				UserData.IsAutoSpin = false;
				// Marks the cancel so that OnSpinButtonRelease restores the spin skin.
				_autoSpinCancelled = true;
			}
			else
			{
				// Hold-to-auto-spin: if the button is released within 0.8 s, OnSpinButtonRelease
				// cancels this call. Held longer, auto-spin starts.
				Invoke("AutoSpinActive", 0.8f);
				// With a booster active, the press goes to MaxBetClick and returns, so
				// StartSpinClick is not called from here; the 0.8 s auto-spin timer is already set
				// either way.
				if (UserData.BoosterActivate != string.Empty)
				{
					SlotBase.Instance.MaxBetClick();
					return;
				}
				DebugConsole.LogWarning("Spin when OnSpinButtonPress");
				SlotBase.Instance.StartSpinClick();
			}
		}
	}

	public void UpdateAWSValues(JSONNode n)
	{
	}

	/// <summary>
	/// Picks the idle skin from UserData.IsAutoSpin: the plain spin sprite with the Spin caption,
	/// or the auto-spin sprite with the AutoSpin caption.
	/// </summary>
	public void ResetSpinSprite()
	{
		if (!UserData.IsAutoSpin)
		{
			GUI_Spin.GetComponent<Image>().sprite = Sprite_SpinButton_Up;
			// A default SpriteState leaves the highlighted and selected sprites null; only pressed
			// and disabled are given.
			SpriteState spriteState = default(SpriteState);
			spriteState.pressedSprite = Sprite_SpinButton_Down;
			spriteState.disabledSprite = Sprite_SpinButton_Down;
			GUI_Spin.GetComponent<Button>().spriteState = spriteState;
			StopText.gameObject.SetActive(false);
			SpinText.gameObject.SetActive(true);
			FreeSpinsText.gameObject.SetActive(false);
			AutoSpinText.gameObject.SetActive(false);
		}
		else
		{
			GUI_Spin.GetComponent<Image>().sprite = Sprite_AutoSpinButton_Up;
			SpriteState spriteState = default(SpriteState);
			spriteState.pressedSprite = Sprite_AutoSpinButton_Down;
			spriteState.disabledSprite = Sprite_AutoSpinButton_Down;
			GUI_Spin.GetComponent<Button>().spriteState = spriteState;
			SpinText.gameObject.SetActive(false);
			StopText.gameObject.SetActive(false);
			FreeSpinsText.gameObject.SetActive(false);
			AutoSpinText.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Switches the spin button to the free-spins skin and sets FreeSpinsActive, which also keeps
	/// UnlockButtons from unlocking anything.
	/// </summary>
	public void SetFreeSpinSprite()
	{
		Debug.Log("SetFreeSpinSprite");
		UserData.FreeSpinsActive = true;
		GUI_Spin.GetComponent<Image>().sprite = Sprite_FreeSpinsButton_Up;
		SpriteState spriteState = default(SpriteState);
		spriteState.pressedSprite = Sprite_FreeSpinsButton_Down;
		spriteState.disabledSprite = Sprite_FreeSpinsButton_Down;
		GUI_Spin.GetComponent<Button>().spriteState = spriteState;
		SpinText.gameObject.SetActive(false);
		StopText.gameObject.SetActive(false);
		FreeSpinsText.gameObject.SetActive(true);
		AutoSpinText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Does nothing if the current graphics drawer has no free-spin machine effect assigned.
	/// </summary>
	public void ToggleFSMachineEffect(bool flag)
	{
		if (GraphicsDrawerBase.Instance.FreeSpinMachineEffect != null)
		{
			GraphicsDrawerBase.Instance.FreeSpinMachineEffect.SetActive(flag);
		}
	}

	public void DarkenFSBG()
	{
		if (BG != null)
		{
			// Multiplies the background sprite to 30% brightness; RestoreFSBG sets it back to
			// white.
			BG.GetComponent<SpriteRenderer>().color = new Color(0.3f, 0.3f, 0.3f);
		}
		BGblack = true;
	}

	public void RestoreFSBG()
	{
		if (BG != null)
		{
			BG.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}

	/// <summary>
	/// Runs from the delayed Invoke in OnSpinButtonPress or from FBAutoSpinWithCounter. It shows
	/// the auto-spin skin, sets IsAutoSpin and starts the first spin at once. FixedUpdate then
	/// starts the later spins.
	/// </summary>
	public void AutoSpinActive()
	{
		Debug.Log("AutoSpinActive");
		GUI_Spin.GetComponent<Image>().sprite = Sprite_AutoSpinButton_Up;
		SpriteState spriteState = default(SpriteState);
		spriteState.pressedSprite = Sprite_AutoSpinButton_Down;
		spriteState.disabledSprite = Sprite_AutoSpinButton_Down;
		GUI_Spin.GetComponent<Button>().spriteState = spriteState;
		SpinText.gameObject.SetActive(false);
		StopText.gameObject.SetActive(false);
		FreeSpinsText.gameObject.SetActive(false);
		AutoSpinText.gameObject.SetActive(true);
		UserData.IsAutoSpin = true;
		DebugConsole.LogWarning("Spin when AutoSpinActive");
		SlotBase.Instance.StartSpinClick();
		// The spin effect is shown only when it is assigned; Update hides it AutoSpinTime seconds
		// later.
		if (SpinEffect != null)
		{
			SpinEffect.SetActive(true);
			_autoSpinTimer = 0f;
			IsAutoSpinTimer = true;
		}
	}

	/// <summary>
	/// Entry for counted auto-spin. If auto-spin is already running, it only stores the new count
	/// and shows it in the first child's Text of the counter. Otherwise it stores the count, hides
	/// and resets the toggle, and starts auto-spin.
	/// </summary>
	public void FBAutoSpinWithCounter(int spincount)
	{
		if (UserData.IsAutoSpin)
		{
			UserData.FBAutoSpinCount = spincount;
			AutoSpinCounterFB.transform.GetChild(0).GetComponent<Text>().text = UserData.FBAutoSpinCount.ToString();
			AutoSpinToggleFB.GetComponent<Toggle>().isOn = false;
		}
		else
		{
			UserData.FBAutoSpinCount = spincount;
			AutoSpinToggleFB.GetComponent<Toggle>().isOn = false;
			AutoSpinToggleFB.SetActive(false);
			AutoSpinActive();
		}
	}

	/// <summary>
	/// Release of the spin button, ignored during free spins. If the press cancelled auto-spin and
	/// no spin has finished, the normal skin returns. Any pending delayed calls on this component,
	/// including AutoSpinActive, are cancelled, so a short tap never turns into auto-spin.
	/// </summary>
	public void OnSpinButtonRelease()
	{
		if (UserData.FreeSpins <= 0)
		{
			if (!UserData.SpinOverFlag && _autoSpinCancelled)
			{
				_autoSpinCancelled = false;
				Instance.ResetSpinSprite();
			}
			CancelInvoke("AutoSpinActive");
			CancelInvoke();
		}
	}

	/// <summary>
	/// Shows the Stop caption while the reels run. In auto-spin the auto-spin sprite stays.
	/// Otherwise the stop sprite is used and the FB auto-spin count is reset to 0.
	/// </summary>
	public void ChangeSpinSpriteToStop()
	{
		if (UserData.IsAutoSpin)
		{
			GUI_Spin.GetComponent<Image>().sprite = Sprite_AutoSpinButton_Up;
			SpriteState spriteState = default(SpriteState);
			spriteState.pressedSprite = Sprite_AutoSpinButton_Down;
			spriteState.disabledSprite = Sprite_AutoSpinButton_Down;
			GUI_Spin.GetComponent<Button>().spriteState = spriteState;
			SpinText.gameObject.SetActive(false);
			StopText.gameObject.SetActive(true);
			FreeSpinsText.gameObject.SetActive(false);
			AutoSpinText.gameObject.SetActive(false);
		}
		else
		{
			UserData.FBAutoSpinCount = 0;
			GUI_Spin.GetComponent<Image>().sprite = Sprite_StopButton_Up;
			SpriteState spriteState = default(SpriteState);
			spriteState.pressedSprite = Sprite_StopButton_Down;
			spriteState.disabledSprite = Sprite_StopButton_Down;
			GUI_Spin.GetComponent<Button>().spriteState = spriteState;
			SpinText.gameObject.SetActive(false);
			StopText.gameObject.SetActive(true);
			FreeSpinsText.gameObject.SetActive(false);
			AutoSpinText.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs at the physics rate. It continues auto-spin, clears the spin glow, keeps the active
	/// booster's count and turns it off at zero, and hides win particles behind dark overlays.
	/// </summary>
	private void FixedUpdate()
	{
		// Auto-spin continues only when the last spin is over, no popup is open, no bonus game is
		// pending and there are no free spins; any one of these pauses it without turning
		// auto-spin off.
		if (UserData.IsAutoSpin && UserData.SpinOverFlag && !PopupsManager.IsPopupShown && !UserData.BonusGameAvailable && UserData.FreeSpins == 0)
		{
			DebugConsole.LogWarning("Spin when fixedUpdate in SlotGui");
			SlotBase.Instance.StartSpinClick();
		}
		// The glow from ShowSpinEffect stays only while SpinOverFlag is true.
		if (GUI_Spin_Glow != null && !UserData.SpinOverFlag && GUI_Spin_Glow.activeSelf)
		{
			GUI_Spin_Glow.SetActive(false);
		}
		// Only while the booster count label is on screen: the label shows the active booster's
		// stock, and when that reaches 0 the booster is turned off locally with no server request
		// (isZeroBoostersLeft). For example, with "x3" active and BoosterX3 at 0,
		// ManageDeactivateBooster(3, true) runs.
		if (GUI_SpinBoosterCountLabel.gameObject.activeSelf)
		{
			// BoostersTotal is reset to 0 on every fixed step in which the label is visible.
			UserData.BoostersTotal = 0;
			if (UserData.BoosterActivate == "x2")
			{
				GUI_SpinBoosterCountLabel.text = UserData.BoosterX2.ToString();
				if (UserData.BoosterX2 <= 0)
				{
					ManageDeactivateBooster(2, isZeroBoostersLeft: true);
				}
			}
			if (UserData.BoosterActivate == "x3")
			{
				GUI_SpinBoosterCountLabel.text = UserData.BoosterX3.ToString();
				if (UserData.BoosterX3 <= 0)
				{
					ManageDeactivateBooster(3, isZeroBoostersLeft: true);
				}
			}
			if (UserData.BoosterActivate == "x4")
			{
				GUI_SpinBoosterCountLabel.text = UserData.BoosterX4.ToString();
				if (UserData.BoosterX4 <= 0)
				{
					ManageDeactivateBooster(4, isZeroBoostersLeft: true);
				}
			}
			if (UserData.BoosterActivate == "x5")
			{
				GUI_SpinBoosterCountLabel.text = UserData.BoosterX5.ToString();
				if (UserData.BoosterX5 <= 0)
				{
					ManageDeactivateBooster(5, isZeroBoostersLeft: true);
				}
			}
		}
		// Win particles are hidden whenever either dark background (scene or canvas) is active, so
		// they don't show over popups.
		if (WinParticles.gameObject.activeSelf && (GameManager.CurrentDarkBG.activeSelf || GameManager.CurrentDarkBGCanvas.activeSelf))
		{
			WinParticles.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Shows the dark canvas, then requests the achievement list. The response goes first to
	/// AchievementsManager.AchievementsHandler and then to the popup, in the order they are
	/// subscribed.
	/// </summary>
	public void AchivementsClick()
	{
		if (GameManager.CurrentDarkBGCanvas != null)
		{
			GameManager.CurrentDarkBGCanvas.SetActive(value: true);
		}
		NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(encrypt: true, "user/achievments", new string[0]);
		networkRequestEvent.ResponceReseived += AchievementsManager.AchievementsHandler;
		networkRequestEvent.ResponceReseived += PopupsManager.ShowAchievementListPopup;
		NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
	}

	public void SettingsButton()
	{
		PopupsManager.ShowOptionsPopup();
	}

	public void NewcomerSaleClick()
	{
		GUI_BoosterPanel.SetActive(value: false);
	}

	public void ShopCoinsClick()
	{
		GUI_BoosterPanel.SetActive(value: false);
		PopupsManager.ShowShopPopup(ShopPage.Coins);
	}

	public void ShopBoostersClick()
	{
		GUI_BoosterPanel.SetActive(value: false);
	}

	/// <summary>
	/// Leaves the slot: clears shared references, reports the exit, sets CurrentSlot to -1, stops
	/// the coin sound and sets "Lobby" as the target for the preloader scene.
	/// </summary>
	public void BackToLobbyClick()
	{
		GameManager.ClearEveryReference();
		AWSMobileController.SlotExit();
		SlotManager.CurrentSlot = -1;
		CommonSoundController.StopCoins();
		PreloaderLevelName.LevelName = "Lobby";
		// The coroutine is started by its name string, so renaming LoadPreloader would break this
		// call without a compile error.
		StartCoroutine("LoadPreloader");
	}

	private IEnumerator LoadPreloader()
	{
		// Waits one frame before loading, so the current frame finishes after the cleanup above.
		yield return 0;
		// The preloader scene is chosen by whether the login page is in use.
		if (UserData.IsLoginPagePresent)
		{
			Application.LoadLevel("PreloaderPage");
		}
		else
		{
			Application.LoadLevel("Preloader");
		}
	}

	public void RiskGameClick()
	{
		// Stores the current slot's name in UserData.LevelName, then loads the risk game scene
		// through the preloader.
		UserData.LevelName = GraphicsDrawerBase.Instance.SlotName;
		PreloaderLevelName.LoadFromServerOrCache("risk_game_new", 0, false, false, false);
	}

	/// <summary>
	/// Opens or closes the booster panel and refreshes its counts and buttons each time.
	/// </summary>
	public void BoostButtonClick()
	{
		GUI_BoosterPanel.SetActive(!GUI_BoosterPanel.activeSelf);
		UpdateBoosterLabels();
	}

	/// <summary>
	/// Turns on booster xN for N in 2..5. All four buttons are first reset to their plain state,
	/// then N's button is swapped for its active version. The name is stored as "xN" and shown, the
	/// panel closes, and "booster=xN" is queued. For example, N=4 stores "x4" and sends
	/// "booster=x4". Any other N leaves BoosterActivate as it was and sends that value.
	/// </summary>
	private void ManageBoosterClick(int boosternum)
	{
		GUI_X2.gameObject.SetActive(value: true);
		GUI_X2Active.gameObject.SetActive(value: false);
		GUI_X3.gameObject.SetActive(value: true);
		GUI_X3Active.gameObject.SetActive(value: false);
		GUI_X4.gameObject.SetActive(value: true);
		GUI_X4Active.gameObject.SetActive(value: false);
		GUI_X5.gameObject.SetActive(value: true);
		GUI_X5Active.gameObject.SetActive(value: false);
		GUI_SpinBoosterCount.gameObject.SetActive(value: true);
		GUI_WinBoosterType.gameObject.SetActive(value: true);
		switch (boosternum)
		{
		case 2:
			UserData.BoosterActivate = "x2";
			GUI_X2CountLabel.text = UserData.BoosterX2.ToString();
			GUI_X2.gameObject.SetActive(value: false);
			GUI_X2Active.gameObject.SetActive(value: true);
			GUI_SpinBoosterCountLabel.text = UserData.BoosterX2.ToString();
			break;
		case 3:
			UserData.BoosterActivate = "x3";
			GUI_X3CountLabel.text = UserData.BoosterX3.ToString();
			GUI_X3.gameObject.SetActive(value: false);
			GUI_X3Active.gameObject.SetActive(value: true);
			GUI_SpinBoosterCountLabel.text = UserData.BoosterX3.ToString();
			break;
		case 4:
			UserData.BoosterActivate = "x4";
			GUI_X4CountLabel.text = UserData.BoosterX4.ToString();
			GUI_X4.gameObject.SetActive(value: false);
			GUI_X4Active.gameObject.SetActive(value: true);
			GUI_SpinBoosterCountLabel.text = UserData.BoosterX4.ToString();
			break;
		case 5:
			UserData.BoosterActivate = "x5";
			GUI_X5CountLabel.text = UserData.BoosterX5.ToString();
			GUI_X5.gameObject.SetActive(value: false);
			GUI_X5Active.gameObject.SetActive(value: true);
			GUI_SpinBoosterCountLabel.text = UserData.BoosterX5.ToString();
			break;
		}
		GUI_WinBoosterTypeLabel.text = UserData.BoosterActivate;
		GUI_BoosterPanel.SetActive(value: false);
		DebugConsole.Log("Switching booster ON" + UserData.BoosterActivate);
		NetworkRequestEvent a = new NetworkRequestEvent(encrypt: true, "bonus/switchBooster", new string[1]
		{
			"booster=" + UserData.BoosterActivate
		});
		NetworkRequests.GlobalNetQueue.AddEvent(a);
	}

	/// <summary>
	/// With stock above 0 the booster turns on; with none, the panel closes and the shop opens on
	/// that booster's page. BoosterX3Click to BoosterX5Click follow the same pattern.
	/// </summary>
	public void BoosterX2Click()
	{
		if (UserData.BoosterX2 > 0)
		{
			ManageBoosterClick(2);
		}
		else
		{
			ShopBoostersClick();
			PopupsManager.ShowShopPopup(ShopPage.BoostersX2);
		}
	}

	public void BoosterX3Click()
	{
		if (UserData.BoosterX3 > 0)
		{
			ManageBoosterClick(3);
		}
		else
		{
			ShopBoostersClick();
			PopupsManager.ShowShopPopup(ShopPage.BoostersX3);
		}
	}

	public void BoosterX4Click()
	{
		if (UserData.BoosterX4 > 0)
		{
			ManageBoosterClick(4);
		}
		else
		{
			ShopBoostersClick();
			PopupsManager.ShowShopPopup(ShopPage.BoostersX4);
		}
	}

	public void BoosterX5Click()
	{
		if (UserData.BoosterX5 > 0)
		{
			ManageBoosterClick(5);
		}
		else
		{
			ShopBoostersClick();
			PopupsManager.ShowShopPopup(ShopPage.BoostersX5);
		}
	}

	/// <summary>
	/// Turns booster N off in the HUD. Unless stock ran out, the current name is sent to
	/// "bonus/switchBooster", which is the same request shape used to turn it on. The name is
	/// cleared only after the request is built; clearing it first would send an empty booster.
	/// </summary>
	private void ManageDeactivateBooster(int num, bool isZeroBoostersLeft = false)
	{
		GUI_SpinBoosterCount.gameObject.SetActive(value: false);
		switch (num)
		{
		case 2:
			GUI_X2.gameObject.SetActive(value: true);
			GUI_X2Active.gameObject.SetActive(value: false);
			break;
		case 3:
			GUI_X3.gameObject.SetActive(value: true);
			GUI_X3Active.gameObject.SetActive(value: false);
			break;
		case 4:
			GUI_X4.gameObject.SetActive(value: true);
			GUI_X4Active.gameObject.SetActive(value: false);
			break;
		case 5:
			GUI_X5.gameObject.SetActive(value: true);
			GUI_X5Active.gameObject.SetActive(value: false);
			break;
		}
		GUI_WinBoosterType.gameObject.SetActive(value: false);
		if (!isZeroBoostersLeft)
		{
			Debug.Log("Switching booster OFF" + UserData.BoosterActivate);
			NetworkRequestEvent a = new NetworkRequestEvent(encrypt: true, "bonus/switchBooster", new string[1]
			{
				"booster=" + UserData.BoosterActivate
			});
			NetworkRequests.GlobalNetQueue.AddEvent(a);
		}
		UserData.BoosterActivate = string.Empty;
	}

	/// <summary>
	/// Clicking an active booster button turns it off and notifies the server.
	/// </summary>
	public void BoosterX2ActivatedClick()
	{
		ManageDeactivateBooster(2, isZeroBoostersLeft: false);
	}

	public void BoosterX3ActivatedClick()
	{
		ManageDeactivateBooster(3, isZeroBoostersLeft: false);
	}

	public void BoosterX4ActivatedClick()
	{
		ManageDeactivateBooster(4, isZeroBoostersLeft: false);
	}

	public void BoosterX5ActivatedClick()
	{
		ManageDeactivateBooster(5, isZeroBoostersLeft: false);
	}

	/// <summary>
	/// The add buttons close the booster panel and open the shop on that booster's page.
	/// </summary>
	public void AddX2Booster()
	{
		ShopBoostersClick();
		PopupsManager.ShowShopPopup(ShopPage.BoostersX2);
	}

	public void AddX3Booster()
	{
		ShopBoostersClick();
		PopupsManager.ShowShopPopup(ShopPage.BoostersX3);
	}

	public void AddX4Booster()
	{
		ShopBoostersClick();
		PopupsManager.ShowShopPopup(ShopPage.BoostersX4);
	}

	public void AddX5Booster()
	{
		ShopBoostersClick();
		PopupsManager.ShowShopPopup(ShopPage.BoostersX5);
	}

	/// <summary>
	/// For each multiplier: with stock above 0 it shows the count badge and hides the add button,
	/// and marks the active booster's button as active. With no stock it hides the badge and shows
	/// the add button instead.
	/// </summary>
	private void UpdateBoosterLabels()
	{
		if (UserData.BoosterX2 > 0)
		{
			if (UserData.BoosterActivate == "x2")
			{
				GUI_X2.gameObject.SetActive(value: false);
				GUI_X2Active.gameObject.SetActive(value: true);
			}
			GUI_X2Count.gameObject.SetActive(value: true);
			GUI_X2AddBoosters.gameObject.SetActive(value: false);
			GUI_X2CountLabel.text = UserData.BoosterX2.ToString();
		}
		else
		{
			GUI_X2Count.gameObject.SetActive(value: false);
			GUI_X2AddBoosters.gameObject.SetActive(value: true);
		}
		if (UserData.BoosterX3 > 0)
		{
			if (UserData.BoosterActivate == "x3")
			{
				GUI_X3.gameObject.SetActive(value: false);
				GUI_X3Active.gameObject.SetActive(value: true);
			}
			GUI_X3Count.gameObject.SetActive(value: true);
			GUI_X3AddBoosters.gameObject.SetActive(value: false);
			GUI_X3CountLabel.text = UserData.BoosterX3.ToString();
		}
		else
		{
			GUI_X3Count.gameObject.SetActive(value: false);
			GUI_X3AddBoosters.gameObject.SetActive(value: true);
		}
		if (UserData.BoosterX4 > 0)
		{
			if (UserData.BoosterActivate == "x4")
			{
				GUI_X4.gameObject.SetActive(value: false);
				GUI_X4Active.gameObject.SetActive(value: true);
			}
			GUI_X4Count.gameObject.SetActive(value: true);
			GUI_X4AddBoosters.gameObject.SetActive(value: false);
			GUI_X4CountLabel.text = UserData.BoosterX4.ToString();
		}
		else
		{
			GUI_X4Count.gameObject.SetActive(value: false);
			GUI_X4AddBoosters.gameObject.SetActive(value: true);
		}
		if (UserData.BoosterX5 > 0)
		{
			if (UserData.BoosterActivate == "x5")
			{
				GUI_X5.gameObject.SetActive(value: false);
				GUI_X5Active.gameObject.SetActive(value: true);
			}
			GUI_X5Count.gameObject.SetActive(value: true);
			GUI_X5AddBoosters.gameObject.SetActive(value: false);
			GUI_X5CountLabel.text = UserData.BoosterX5.ToString();
		}
		else
		{
			GUI_X5Count.gameObject.SetActive(value: false);
			GUI_X5AddBoosters.gameObject.SetActive(value: true);
		}
	}

	/// <summary>
	/// The glow stays until FixedUpdate sees SpinOverFlag false.
	/// </summary>
	public void ShowSpinEffect()
	{
		GUI_Spin_Glow.SetActive(value: true);
	}

	private void DeactivateSpinEffect()
	{
		DebugConsole.LogError("DEACTIVATE!");
		SpinEffect.SetActive(value: false);
	}

	public void HideSpinDownEffect()
	{
		SpinDownEffect.SetActive(value: false);
	}

	/// <summary>
	/// Schedules three steps on a new Timer: show the balance glow at 0.8, apply the new balance at
	/// 1.1 and hide the glow at 2.1. The balance change therefore falls while the glow is on.
	/// </summary>
	public void ActivateBalanceGlow()
	{
		Timer timer = Timer.CreateTimer("Timer");
		timer.AddAction(ShowBalanceGlow, 0.8f);
		timer.AddAction(ChangeBalance, 1.1f);
		timer.AddAction(HideBalanceGlow, 2.1f);
		timer.StartTimer();
	}

	private void ShowBalanceGlow()
	{
		if (BalanceEffect != null)
		{
			BalanceEffect.SetActive(value: true);
		}
		// ShowBalanceGlow also schedules its own hide, so the glow is turned off even when it was
		// shown without ActivateBalanceGlow.
		Timer timer = Timer.CreateTimer("Timer");
		timer.AddAction(HideBalanceGlow, 1.3f);
		timer.StartTimer();
	}

	private void ChangeBalance()
	{
		DebugConsole.LogWarning("Balance = " + UserData.Balance + "  LastSpinBalance  = " + UserData.LastSpinBalance);
		// Applies the balance saved from the last spin; UserData.Balance is overwritten, not added
		// to.
		UserData.Balance = UserData.LastSpinBalance;
	}

	private void HideBalanceGlow()
	{
		if (BalanceEffect != null)
		{
			BalanceEffect.SetActive(value: false);
		}
	}

	/// <summary>
	/// Only the spin button; LockButtons and UnlockButtons do not change it.
	/// </summary>
	public void LockSpinButton()
	{
		GUI_Spin.interactable = false;
	}

	public void UnlockSpinButton()
	{
		GUI_Spin.interactable = true;
	}

	public void WEBToggleAutoSpinPanel(bool state)
	{
		AutoSpinPanelFB.SetActive(state);
	}

	/// <summary>
	/// Shows only the sale banner whose SalesTimer.TimerFor equals OffersManager.ActiveSaleName and
	/// hides the rest; null entries are skipped. It then schedules itself again after 1 on a new
	/// Timer, so one call from Start keeps it repeating.
	/// </summary>
	public void CheckSales()
	{
		foreach (GameObject allSale in AllSales)
		{
			if (allSale != null)
			{
				if (allSale.GetComponent<SalesTimer>().TimerFor == OffersManager.ActiveSaleName)
				{
					allSale.SetActive(value: true);
				}
				else
				{
					allSale.SetActive(value: false);
				}
			}
		}
		Timer timer = Timer.CreateTimer("Timer");
		timer.AddAction(CheckSales, 1f);
		timer.StartTimer();
	}

	/// <summary>
	/// Each Cheat method queues a "cheat/index" request with a named outcome, then starts a spin
	/// right away; the request is queued before the spin.
	/// </summary>
	public void CheatBonusGame()
	{
		NetworkRequestEvent a = new NetworkRequestEvent(encrypt: true, "cheat/index", new string[1]
		{
			"name=bonus_game"
		});
		NetworkRequests.GlobalNetQueue.AddEvent(a);
		SlotBase.Instance.StartSpinClick();
	}

	public void CheatRiskGame()
	{
		NetworkRequestEvent a = new NetworkRequestEvent(encrypt: true, "cheat/index", new string[1]
		{
			"name=risk_game"
		});
		NetworkRequests.GlobalNetQueue.AddEvent(a);
		SlotBase.Instance.StartSpinClick();
	}

	public void CheatFreeSpins()
	{
		NetworkRequestEvent a = new NetworkRequestEvent(encrypt: true, "cheat/index", new string[1]
		{
			"name=free_spins"
		});
		NetworkRequests.GlobalNetQueue.AddEvent(a);
		SlotBase.Instance.StartSpinClick();
	}

	public void CheatSpecialMechanic()
	{
		NetworkRequestEvent a = new NetworkRequestEvent(encrypt: true, "cheat/index", new string[1]
		{
			"name=special_mechanic"
		});
		NetworkRequests.GlobalNetQueue.AddEvent(a);
		SlotBase.Instance.StartSpinClick();
	}

	public void CallAwsEvent(int chip, int gem)
	{
	}
}
