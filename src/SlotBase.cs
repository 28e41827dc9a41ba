/*
 * Runs a slot-machine scene: it keeps the bet and line choice, sends spin requests to the server
 * through the global network queue, and turns each response into a chain of visual events on
 * VisualEventsQueue. A spin flows StartSpinClick → StartNewSpin (bet deducted) → StartSpin
 * (request plus SpinAsyncEvent) → CreateResultQueue (parse, SpinLogic, achievements) →
 * FinishResultQueue (winlines, free spins, bonus, SpinOver). A null response goes to
 * ExecuteIfRequestIsNull and SpinErrorDataHandler, which refund, poll user status, then respin,
 * accept the server balance or give up. Most state is shared through UserData and the static
 * Instance, and UserData.SpinOverFlag gates new spins. FixedUpdate starts free spins and deferred
 * spins, and subclasses fill the empty virtual hooks such as StopSpin, SpinLogic and SpinOverEnd.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SlotBase : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, not Awake, so other objects can only rely on it after this component's
	/// Start has run.
	/// </summary>
	public static SlotBase Instance;

	/// <summary>
	/// Awake clears any events it already holds, and Start then replaces it with a fresh queue
	/// whose ProcessQueue coroutine runs on this component.
	/// </summary>
	public GameEventsQueue VisualEventsQueue;

	public SlotSoundManager SlotSounds;

	public UserData UserData;

	public string BonusGameName;

	public GameObject DarkBG;

	public GameObject DarkBGCanvas;

	public GameObject CanvasRoot;

	public CustomSlotGui CustomGUI;

	public static float SpinEffectDeactivateTime = 1f;

	/// <summary>
	/// Set by StartSpinClick when it cut a winline animation short. FixedUpdate starts that spin
	/// once UserData.SpinOverFlag is true again, then clears the flag.
	/// </summary>
	public bool StartNextSpinOnInterrupt;

	/// <summary>
	/// Set by StopSpinClick so a second stop request during the same spin is ignored. StartNewSpin
	/// resets it.
	/// </summary>
	public bool StoppingReels;

	[HideInInspector]
	public bool IsIntriguePresent;

	[HideInInspector]
	public bool IsAdditionalIntriguePresent;

	[HideInInspector]
	public int ReelWithBonusOrScatter;

	private float _tmpWin;

	/// <summary>
	/// True only while the bet deducted in StartNewSpin has not been refunded, so
	/// ExecuteIfRequestIsNull returns it at most once per spin.
	/// </summary>
	protected bool _spinBetTaken;

	/// <summary>
	/// Ascending bet steps that IncreaseBet and DecreaseBet walk through; UserData.BetIndex is an
	/// index into this list.
	/// </summary>
	private List<int> _betList = new List<int>{
		5,
		6,
		7,
		8,
		9,
		10,
		12,
		15,
		20,
		25,
		30,
		35,
		40,
		45,
		50,
		55,
		57,
		60,
		65,
		70,
		75,
		77,
		80,
		85,
		90,
		95,
		100,
		105,
		110,
		115,
		120,
		130,
		140,
		145,
		150,
		160,
		170,
		180,
		190,
		200,
		210,
		220,
		225,
		250,
		275,
		300,
		325,
		350,
		375,
		400,
		450,
		500,
		550,
		600,
		650,
		700,
		750,
		800,
		850,
		900,
		950,
		1000,
		1100,
		1200,
		1300,
		1500,
		1600,
		1700,
		1800,
		2000,
		2250,
		2500,
		2750,
		3000,
		3250,
		3500,
		3750,
		4000,
		4250,
		4500,
		4750,
		5000,
		5500,
		6000,
		6500,
		7000,
		7500,
		8000,
		8500
	};

	/// <summary>
	/// Failure count for the current spin. Each failed round adds 2 (one in ExecuteIfRequestIsNull,
	/// one in SpinErrorDataHandler), and FinishResultQueue resets it to 0.
	/// </summary>
	public int _errorCount;

	public SpinAsyncEvent CurrentSpinAsyncEvent;

	protected SimpleJSON.JSONNode RequestResult;

	/// <summary>
	/// A single instance reused for every spin. ParseSpinResult fills it and publishes it as
	/// GameManager.CurrentSpinResult.
	/// </summary>
	public SpinResult SpinResult = new SpinResult();

	/// <summary>
	/// One-shot callback: Start invokes it and then nulls it, so a subscriber runs only for the
	/// next slot scene that starts.
	/// </summary>
	public static Action OnStart;

	/// <summary>
	/// While true, StartSpinClick refuses to spin.
	/// </summary>
	public bool IsChangingStage;

	public static List<int> BetList = new List<int>
	{
		5,
		6,
		7,
		8,
		9,
		10,
		12,
		15,
		20,
		25,
		30,
		35,
		40,
		45,
		50,
		55,
		57,
		60,
		65,
		70,
		75,
		77,
		80,
		85,
		90,
		95,
		100,
		105,
		110,
		115,
		120,
		130,
		140,
		145,
		150,
		160,
		170,
		180,
		190,
		200,
		210,
		220,
		225,
		250,
		275,
		300,
		325,
		350,
		375,
		400,
		450,
		500,
		550,
		600,
		650,
		700,
		750,
		800,
		850,
		900,
		950,
		1000,
		1100,
		1200,
		1300,
		1500,
		1600,
		1700,
		1800,
		2000,
		2250,
		2500,
		2750,
		3000,
		3250,
		3500,
		3750,
		4000,
		4250,
		4500,
		4750,
		5000,
		5500,
		6000,
		6500,
		7000,
		7500,
		8000,
		8500
	};

	public void Awake()
	{
		if (VisualEventsQueue != null && VisualEventsQueue.Events.Count > 0)
		{
			VisualEventsQueue.Events.Clear();
		}
	}

	public virtual void Start()
	{
		// Either branch assigns _betList a new list with the same entries as its initializer,
		// depending on UserData.Split and the matching min-bet flag.
		if (UserData.Split == 2 && UserData.MinBetOn)
		{
			_betList = new List<int>
			{
				5,
				6,
				7,
				8,
				9,
				10,
				12,
				15,
				20,
				25,
				30,
				35,
				40,
				45,
				50,
				55,
				57,
				60,
				65,
				70,
				75,
				77,
				80,
				85,
				90,
				95,
				100,
				105,
				110,
				115,
				120,
				130,
				140,
				145,
				150,
				160,
				170,
				180,
				190,
				200,
				210,
				220,
				225,
				250,
				275,
				300,
				325,
				350,
				375,
				400,
				450,
				500,
				550,
				600,
				650,
				700,
				750,
				800,
				850,
				900,
				950,
				1000,
				1100,
				1200,
				1300,
				1500,
				1600,
				1700,
				1800,
				2000,
				2250,
				2500,
				2750,
				3000,
				3250,
				3500,
				3750,
				4000,
				4250,
				4500,
				4750,
				5000,
				5500,
				6000,
				6500,
				7000,
				7500,
				8000,
				8500
			};
		}
		if (UserData.Split == 1 && UserData.MinBetOnSplit1)
		{
			_betList = new List<int>
			{
				5,
				6,
				7,
				8,
				9,
				10,
				12,
				15,
				20,
				25,
				30,
				35,
				40,
				45,
				50,
				55,
				57,
				60,
				65,
				70,
				75,
				77,
				80,
				85,
				90,
				95,
				100,
				105,
				110,
				115,
				120,
				130,
				140,
				145,
				150,
				160,
				170,
				180,
				190,
				200,
				210,
				220,
				225,
				250,
				275,
				300,
				325,
				350,
				375,
				400,
				450,
				500,
				550,
				600,
				650,
				700,
				750,
				800,
				850,
				900,
				950,
				1000,
				1100,
				1200,
				1300,
				1500,
				1600,
				1700,
				1800,
				2000,
				2250,
				2500,
				2750,
				3000,
				3250,
				3500,
				3750,
				4000,
				4250,
				4500,
				4750,
				5000,
				5500,
				6000,
				6500,
				7000,
				7500,
				8000,
				8500
			};
		}
		Instance = this;
		PopupsManager.IsPopupShown = false;
		AssetBundleManager.UnloadLegacy(PreloaderLevelName.PreloaderLoadedURL, PreloaderLevelName.PreloaderLoadedVersion, true);
		Resources.UnloadUnusedAssets();
		GameManager.CurrentDarkBG = DarkBG;
		GameManager.CurrentDarkBGCanvas = DarkBGCanvas;
		GameManager.PreviousGameState = GameManager.CurrentGameState;
		GameManager.CurrentGameState = GameState.Slot;
		GameManager.CurrentCanvasRoot = CanvasRoot;
		// Resets the animation speed, which StartSpinClick also does outside free spins.
		GraphicsDrawerBase.TimeAnimated = GraphicsDrawerBase.NormalValue;
		if (OnStart != null)
		{
			OnStart();
			OnStart = null;
		}
		// The queue and its coroutine must exist before the popup and free-spin overlay below are
		// added to it.
		VisualEventsQueue = new GameEventsQueue();
		StartCoroutine(VisualEventsQueue.ProcessQueue());
		UserData.LevelName = GraphicsDrawerBase.Instance.SlotName;
		InvokeRepeating("GCMemoryTrack", 2f, 2f);
		DebugConsole.LogError("Coins won somehere in bonus games:" + UserData.CoinsWonInBonusGame);
		// Marks no spin as in progress so StartSpinClick and FixedUpdate may start one.
		UserData.SpinOverFlag = true;
		UserData.IsAutoSpin = false;
		InitFields(null);
		// Coins won in a bonus game are announced by a popup queued as the first visual event
		// after the scene starts.
		if (UserData.CoinsWonInBonusGame != 0)
		{
			SimplePopupEvent simplePopupEvent = new SimplePopupEvent();
			simplePopupEvent.Start += PopupsManager.ShowBonusGameEndPopup;
			VisualEventsQueue.AddEvent(simplePopupEvent);
		}
		// FreeSpinsInit keeps the overlay from being queued again for the same batch of free
		// spins; FixedUpdate clears it once FreeSpins reaches 0.
		if (UserData.FreeSpins > 0 && !UserData.FreeSpinsInit)
		{
			FreeSpinsOverlay.OverlayActive = true;
			SlotGui.Instance.SetFreeSpinSprite();
			SlotGui.Instance.GUI_FreeSpinsCountLabel.text = UserData.FreeSpins.ToString();
			VisualEventsQueue.AddEvent(new FreeSpinsOverlay(UserData.FreeSpins, true));
			UserData.FreeSpinsInit = true;
		}
	}

	private void GCMemoryTrack()
	{
	}

	public void ChangeStage()
	{
	}

	protected void StartupChangeStage()
	{
		NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "user/slot", "slot_id=" + UserData.Stage);
		networkRequestEvent.ResponceReseived += UserData.ChangeStageResultProcesser;
		NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		// Time.frameCount is checked from FixedUpdate, which can run zero or several times per
		// rendered frame, so a matching frame may trigger no collection or more than one.
		if (Time.frameCount % 240 == 0)
		{
			GC.Collect();
		}
		// Plays pending free spins automatically. StartNewSpin sets SpinOverFlag to false, which
		// stops this from firing again until the spin ends; a pending bonus-coin popup or an
		// active free-spin overlay holds it back.
		if (UserData.FreeSpins > 0 && UserData.SpinOverFlag && UserData.CoinsWonInBonusGame == 0 && !FreeSpinsOverlay.OverlayActive)
		{
			DebugConsole.LogWarning("Spin when fixedUpdate in SlotBase");
			StartSpinClick();
			SlotGui.Instance.SetFreeSpinSprite();
		}
		if (StartNextSpinOnInterrupt && UserData.SpinOverFlag)
		{
			StartNextSpinOnInterrupt = false;
			StartSpinClick();
		}
		if (UserData.FreeSpins == 0 && UserData.FreeSpinsInit)
		{
			UserData.FreeSpinsInit = false;
		}
	}

	private void InitFields(SimpleJSON.JSONNode n)
	{
		// PreviousGameState None marks the first entry into a slot. Pending free spins then resume
		// at the last bet and lines; otherwise the maximums are used. Later entries take lastBet
		// and lastLines from the previous spin result.
		if (GameManager.PreviousGameState == GameState.None)
		{
			if (UserData.FreeSpins > 0)
			{
				UserData.Bet = UserData.LastBet;
				UserData.Lines = UserData.LastLines;
			}
			else
			{
				UserData.Bet = UserData.Maxbet;
				UserData.Lines = UserData.Maxlines;
			}
		}
		else if (GameManager.CurrentSpinResult != null)
		{
			UserData.Bet = GameManager.CurrentSpinResult.UserStatus.lastBet;
			UserData.Lines = GameManager.CurrentSpinResult.UserStatus.lastLines;
		}
		// Gives -1 when Bet is not an entry of _betList. IncreaseBet then checks index 0 and moves
		// to the first entry.
		UserData.BetIndex = _betList.IndexOf(UserData.Bet);
		UserData.Win = SpinResult.LastWin;
		SpinResult.UserStatus.balance = UserData.Balance;
		SpinResult.UserStatus.pointsToLvlUp = UserData.PointsTolvlup;
		SpinResult.UserStatus.level = UserData.Level;
		UpdateLabels();
	}

	public void UpdateLabels(bool justlabels = true)
	{
		// Worked example: a bet of 20 on 25 lines gives a TotalBet of 500, which StartSpinClick
		// checks against the balance and StartNewSpin deducts.
		UserData.TotalBet = UserData.Bet * UserData.Lines;
		UserData.PointsTolvlup = SpinResult.UserStatus.pointsToLvlUp;
		UserData.Level = SpinResult.UserStatus.level;
		// The XP bar only advances for full updates after a spin, and not during free spins.
		if (!justlabels && !UserData.FreeSpinsActive)
		{
			XPBarController.Instance.Progress = SpinResult.pointsGot;
		}
	}

	public void IncreaseBet()
	{
		CommonSoundController.PlayLineBetUp();
		// Wraps around to the smallest bet when the next step is past the end of the list or above
		// Maxbet. With Maxbet 100 and Bet 100, the next entry is 105, so Bet becomes 5.
		if (UserData.BetIndex + 1 < _betList.Count && _betList[UserData.BetIndex + 1] <= UserData.Maxbet)
		{
			UserData.BetIndex++;
			UserData.Bet = _betList[UserData.BetIndex];
		}
		else
		{
			UserData.BetIndex = 0;
			UserData.Bet = _betList[UserData.BetIndex];
		}
		UpdateLabels();
	}

	public void DecreaseBet()
	{
		CommonSoundController.PlayLineBetDown();
		if (UserData.BetIndex - 1 >= 0)
		{
			UserData.BetIndex--;
			if (_betList != null)
			{
				UserData.Bet = _betList[UserData.BetIndex];
			}
		}
		else
		{
			// Wraps from the smallest bet to Maxbet. Maxbet has to be an entry of _betList, since
			// IndexOf returns -1 otherwise.
			UserData.BetIndex = _betList.IndexOf(UserData.Maxbet);
			if (_betList != null)
			{
				UserData.Bet = _betList[UserData.BetIndex];
			}
		}
		UpdateLabels();
	}

	public void IncreaseLines()
	{
		CommonSoundController.PlayLineBetUp();
		// Lines cycle through 1..Maxlines in both directions.
		if (UserData.Lines < UserData.Maxlines)
		{
			UserData.Lines++;
		}
		else
		{
			UserData.Lines = 1;
		}
		UpdateLabels();
	}

	public void DecreaseLines()
	{
		CommonSoundController.PlayLineBetDown();
		if (UserData.Lines > 1)
		{
			UserData.Lines--;
		}
		else
		{
			UserData.Lines = UserData.Maxlines;
		}
		UpdateLabels();
	}

	public virtual void StartSpinClick()
	{
		if (IsChangingStage)
		{
			Debug.LogWarning("IsChangingStage == " + IsChangingStage);
			return;
		}
		if (UserData.FreeSpins == 0)
		{
			GraphicsDrawerBase.TimeAnimated = GraphicsDrawerBase.NormalValue;
		}
		iTween.Stop(base.gameObject);
		UpdateLabels();
		// When this returns true it has queued the end-of-spin events, so the queue is not empty
		// and the test below fails. The new spin then starts later from FixedUpdate through
		// StartNextSpinOnInterrupt.
		if (IsInterruptWinlinesAnimation())
		{
			Debug.LogError("IsInterruptWinlinesAnimation == TRUE");
			StartNextSpinOnInterrupt = true;
		}
		// A new spin needs idle reels and icons, an empty visual queue, a finished previous spin
		// and no pending bonus game. In any other case the click is treated as a stop request.
		if (!GraphicsDrawerBase.Instance.IsReelsRotating() && VisualEventsQueue.Events.Count == 0 && !GraphicsDrawerBase.Instance.IsIconsAnimating() && UserData.SpinOverFlag && !UserData.BonusGameAvailable)
		{
			// Balance plus the pending win must cover the total bet unless a booster or free spins
			// pay for it. With Balance 100, Win 20 and TotalBet 150, the not-enough-coins popup is
			// shown.
			if (UserData.TotalBet > UserData.Balance + UserData.Win && UserData.BoosterActivate == string.Empty && UserData.FreeSpins == 0)
			{
				PopupsManager.ShowNoEnoughCoinsPopup();
				UserData.IsAutoSpin = false;
				UserData.SpinOverFlag = true;
				SlotGui.Instance.UnlockButtons();
				SlotGui.Instance.ResetSpinSprite();
				SlotGui.Instance.BGblack = false;
			}
			else
			{
				StartNewSpin();
			}
		}
		else
		{
			StopSpinClick();
		}
	}

	public void StartNewSpin()
	{
		UserData.Win = 0;
		_spinBetTaken = false;
		// Free spins and booster spins are not charged. _spinBetTaken records whether a charge
		// happened so a failed request can refund it.
		if (!UserData.FreeSpinsActive && UserData.BoosterActivate == string.Empty)
		{
			iTween.Stop(base.gameObject);
			UserData.Balance -= UserData.TotalBet;
			_spinBetTaken = true;
		}
		DebugConsole.LogWarning("StartSpinClick Balance = " + UserData.Balance);
		UserData.TotalWin = 0;
		StoppingReels = false;
		UserData.SpinOverFlag = false;
		if (SlotGui.Instance.SpinDownEffect != null)
		{
			SlotGui.Instance.SpinDownEffect.SetActive(true);
			// Hides the spin-down effect again after one second.
			Timer timer = Timer.CreateTimer("Timer");
			timer.AddAction(DeactivateSpinDownEffect, 1f);
			timer.StartTimer();
		}
		StartSpin();
		UserData.Win = 0;
		SlotGui.Instance.GUI_DoubleButton.gameObject.SetActive(false);
		SlotGui.Instance.LockButtons(false);
	}

	public void StopSpinClick()
	{
		// Stopping is only possible while reels turn in an unfinished spin, and only once per
		// spin. The current visual event is marked interrupted before the override's StopSpin
		// runs.
		if (!StoppingReels && GraphicsDrawerBase.Instance.IsReelsRotating() && !UserData.SpinOverFlag && !GraphicsDrawerBase.Instance.IsIconsAnimating())
		{
			VisualEventsQueue.CurrentEvent.IsInterrupted = true;
			StoppingReels = true;
			StopSpin();
		}
	}

	public void MaxBetClick()
	{
		// The offer's remaining time is compared with the exact text "Ended!"; an expired
		// all-slots offer ends it and shows a popup instead of spinning.
		if (OffersManager.AllSlotsOpen && OffersManager.AllSlotsTimeLeft() == "Ended!")
		{
			OffersManager.AllSlotsOpenEnd = true;
			OffersManager.AllSlotsOpen = false;
			PopupsManager.ShowFreeSlotsEnd();
			return;
		}
		if (SlotGui.Instance.GUI_Spin_Glow != null)
		{
			SlotGui.Instance.GUI_Spin_Glow.SetActive(false);
		}
		if (UserData.Balance > 0)
		{
			SlotGui.Instance.ChangeSpinSpriteToStop();
		}
		UserData.Bet = UserData.Maxbet;
		UserData.Lines = UserData.Maxlines;
		// When the balance cannot cover max bet on max lines, the bet is lowered one unit at a
		// time with a strict comparison. Balance 1500, Maxbet 100, 20 lines: 75×20 = 1500 is not
		// greater, so Bet becomes 74, which need not be an entry of _betList.
		if (UserData.Balance < UserData.Maxbet * UserData.Maxlines)
		{
			DebugConsole.Log("Bum");
			for (int bet = UserData.Maxbet; bet > 0; bet--)
			{
				if (UserData.Balance > bet * UserData.Maxlines)
				{
					UserData.Bet = bet;
					UserData.TotalBet = UserData.Bet * UserData.Lines;
					SlotGui.Instance.GUI_BetLabel.text = UserData.TotalBet.ToString();
					SlotGui.Instance.GUI_LinesLabel.text = UserData.Maxlines.ToString();
					SlotGui.Instance.GUI_BetLabel.text = UserData.Bet.ToString();
					DebugConsole.LogWarning("Spin when maxbet");
					StartSpinClick();
					return;
				}
			}
			// Reached only when even a bet of 1 on all lines does not fit strictly. The smallest
			// list bet is then used and the lines are lowered with >=. Balance 15 gives 3 lines at
			// a bet of 5. With less than the smallest bet, the maximums stay and StartSpinClick
			// decides.
			UserData.Bet = _betList[0];
			for (int lines = UserData.Maxlines; lines > 0; lines--)
			{
				if (UserData.Balance >= UserData.Bet * lines)
				{
					UserData.Lines = lines;
					UserData.TotalBet = UserData.Bet * UserData.Lines;
					DebugConsole.LogWarning("Spin when maxbet");
					StartSpinClick();
					return;
				}
			}
		}
		UpdateLabels();
		DebugConsole.LogWarning("Spin when maxbet");
		StartSpinClick();
	}

	public void HideBoosterElements()
	{
		SlotGui.Instance.GUI_SpinBoosterCount.gameObject.SetActive(false);
		SlotGui.Instance.GUI_WinBoosterType.gameObject.SetActive(false);
		UserData.BoosterActivate = string.Empty;
	}

	public virtual void StopSpin()
	{
	}

	/// <summary>
	/// rails is indexed [reel, row] and needs at least 4 reels and 3 rows. The first three reels
	/// are scanned row by row, so ReelWithBonusOrScatter gets the reel of the first hit in that
	/// order, not the lowest reel. A grid with exactly two id-11 symbols, or two or more id-12
	/// symbols, returns true and then checks reel index 3.
	/// </summary>
	public bool CheckIntrigueCondition(int[,] rails)
	{
		int num = 0;
		int num2 = 0;
		ReelWithBonusOrScatter = -1;
		string text = string.Empty;
		for (int j = 0; j < 3; j++)
		{
			for (int i = 0; i < 3; i++)
			{
				text = text + rails[i, j] + "  ";
				if (rails[i, j] == 11)
				{
					num++;
					if (ReelWithBonusOrScatter == -1)
					{
						ReelWithBonusOrScatter = i;
					}
				}
				if (rails[i, j] == 12)
				{
					num2++;
					if (ReelWithBonusOrScatter == -1)
					{
						ReelWithBonusOrScatter = i;
					}
				}
			}
		}
		if (num > 1 && num < 3 || num2 > 1)
		{
			int num3 = 0;
			int num4 = 0;
			for (int k = 0; k < 3; k++)
			{
				if (rails[3, k] == 11)
				{
					num3++;
				}
				if (rails[3, k] == 12)
				{
					num4++;
				}
			}
			// Reached only with exactly two id-11 symbols, so the extra flag is true when reel
			// index 3 has none of them.
			if (num > 1 && num2 < 2)
			{
				if (num + num3 < 3)
				{
					IsAdditionalIntriguePresent = true;
				}
				else
				{
					IsAdditionalIntriguePresent = false;
				}
				return true;
			}
			// Extra intrigue stays on while id-12 symbols on the first four reels total fewer than
			// 5.
			if (num2 > 1 && num < 2)
			{
				if (num2 + num4 < 5)
				{
					IsAdditionalIntriguePresent = true;
				}
				else
				{
					IsAdditionalIntriguePresent = false;
				}
				return true;
			}
			if (num > 1 && num2 > 1)
			{
				IsAdditionalIntriguePresent = true;
				return true;
			}
		}
		IsAdditionalIntriguePresent = false;
		return false;
	}

	public void AddLevelupPopup()
	{
		if (UserData.IsLvlUp)
		{
			VisualEventsQueue.AddEvent(new PopupLvlupEvent());
			DebugConsole.LogError("Adding levelup popup");
			UserData.IsLvlUp = false;
		}
	}

	public void AddPopups()
	{
		DebugConsole.LogError("Checking popups");
		// Asks for a rating only once, on a win of at least ten times the total bet, for example
		// 2000 on a 200 bet.
		if (UserData.TotalWin >= UserData.TotalBet * 10 && !UserData.AppRated)
		{
			UserData.AppRated = true;
			VisualEventsQueue.AddEvent(new PopupRateUsEvent());
		}
		if (UserData.UnlockSlots != null && UserData.UnlockSlots.Count > 0)
		{
			foreach (int unlockSlot in UserData.UnlockSlots)
			{
				// Queues one popup per unlocked entry, passing the value minus one.
				VisualEventsQueue.AddEvent(new PopupNewLocationEvent(unlockSlot - 1));
			}
		}
	}

	public virtual void FSresp(SimpleJSON.JSONNode n)
	{
		// Adds 5 spins to the counter, but the overlay shows UserData.NewFreeSpins, and
		// StartSpinClick is called at once.
		UserData.FreeSpins += 5;
		VisualEventsQueue.AddEvent(new FreeSpinsOverlay(UserData.NewFreeSpins, false));
		UserData.FreeSpinsInit = true;
		StartSpinClick();
	}

	public virtual void StartChangeBalance()
	{
		UpdateLabels();
	}

	private void UpdateBalanceDisplay(int newScore)
	{
		SlotGui.Instance.GUI_BalanceLabel.text = newScore.ToString();
	}

	private void SetBalance()
	{
		UserData.Balance += UserData.TotalWin;
	}

	public void DeactivateSpinDownEffect()
	{
		SlotGui.Instance.HideSpinDownEffect();
	}

	/// <summary>
	/// When onError is true, pending global network requests are dropped so the retried spin is not
	/// queued behind stale ones. The reel animation event is queued at once, next to the request,
	/// and CurrentSpinAsyncEvent keeps it so the error path can hand it rails.
	/// </summary>
	public virtual void StartSpin(bool onError = false)
	{
		if (onError)
		{
			NetworkRequests.GlobalNetQueue.Events.Clear();
		}
		NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "spin", "bet=" + UserData.Bet, "lines=" + UserData.Lines);
		networkRequestEvent.ResponceReseived += CreateResultQueue;
		NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
		SpinAsyncEvent spinAsyncEvent = new SpinAsyncEvent(GraphicsDrawerBase.SpinTime);
		spinAsyncEvent.Start += SlotGui.Instance.LockSpinButton;
		CurrentSpinAsyncEvent = spinAsyncEvent;
		VisualEventsQueue.AddEvent(spinAsyncEvent);
	}

	public virtual void CreateResultQueue(SimpleJSON.JSONNode requestResult)
	{
		if (requestResult == null)
		{
			ExecuteIfRequestIsNull();
			return;
		}
		// Parsing must come before SpinLogic, since overrides read SpinResult. FinishResultQueue
		// is chained to the achievements event's Finish, so winlines, bonus and spin-over events
		// are queued only after that event ends.
		RequestResult = requestResult;
		ParseSpinResult(RequestResult);
		SlotGui.Instance.GUI_BoosterPanel.SetActive(false);
		SlotGui.Instance.LockButtons(false);
		SpinLogic();
		AddLevelupPopup();
		AddAchievementsEvent addAchievementsEvent = new AddAchievementsEvent(VisualEventsQueue);
		addAchievementsEvent.Finish += FinishResultQueue;
		VisualEventsQueue.AddEvent(addAchievementsEvent);
		CheckNotifications();
		UpdateLabels(false);
	}

	public void FinishResultQueue()
	{
		if (SpinResult.totalWinlines > 0)
		{
			HighlightWinlines();
		}
		if (!UserData.FreeSpinsActive && UserData.FreeSpins > 0)
		{
			VisualEventsQueue.AddEvent(new FreeSpinsBeginEvent());
		}
		VisualEventsQueue.AddEvent(new FreeSpinsEndEvent());
		CheckBonusGame();
		SpinOver();
		// A completed result round clears the failure count, so later errors start again from
		// zero.
		_errorCount = 0;
	}

	/// <summary>
	/// Refunds a deducted bet, then after five seconds clears the network queue and asks for the
	/// user status. SpinErrorDataHandler uses that status to decide what happens next.
	/// </summary>
	public virtual void ExecuteIfRequestIsNull()
	{
		_errorCount++;
		if (_spinBetTaken)
		{
			UserData.Balance += UserData.TotalBet;
			_spinBetTaken = false;
		}
		UpdateLabels(false);
		Timer timer = Timer.CreateTimer("Timer");
		timer.AddAction(delegate
		{
			NetworkRequests.GlobalNetQueue.Events.Clear();
			Debug.LogError("Spin result is null, trying to get new userdata");
			NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "user/status", string.Empty);
			networkRequestEvent.ResponceReseived += SpinErrorDataHandler;
			NetworkRequests.GlobalNetQueue.Events.Clear();
			NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
		}, 5f);
		timer.StartTimer();
	}

	private void SpinErrorDataHandler(SimpleJSON.JSONNode requestResult)
	{
		_errorCount++;
		Debug.LogError("SpinErrorDataHandler triggered, err count: " + _errorCount);
		bool balanceUnchanged = true;
		if (requestResult == null)
		{
			Debug.LogError("Errors: " + _errorCount);
			// With the double count, a first failure reaches 1, a null status 2 (retry), the retry
			// 3, and a second null status 4, which shows the no-connection popup. That gives two
			// status attempts in total.
			if (_errorCount < 3)
			{
				Debug.LogError("Null request received in CreateResultQueue");
				ExecuteIfRequestIsNull();
			}
			else
			{
				VisualEventsQueue.Events.Clear();
				PopupsManager.IsPopupShown = false;
				PopupsManager.ShowNoInternetConnectionPopup(true);
			}
			return;
		}
		// An unchanged balance after the refund means the server did not apply the spin, so it is
		// sent again. A different balance means it did: the server's balance, points and level are
		// taken, and the reels get the previous SpinResult rails so they can stop.
		if (UserData.Balance != requestResult["data"]["status"]["balance"].AsInt)
		{
			balanceUnchanged = false;
		}
		if (balanceUnchanged)
		{
			Debug.LogError("Spin error, respin needed");
			VisualEventsQueue.Events.Clear();
			StartSpin(true);
		}
		else
		{
			Debug.LogError("Spin over, no respin, fields upated");
			UserData.Balance = requestResult["data"]["status"]["balance"].AsInt;
			UserData.Points = requestResult["data"]["status"]["points"].AsInt;
			UserData.PointsTolvlup = requestResult["data"]["status"]["next_level"]["points"].AsInt;
			UserData.Level = requestResult["data"]["status"]["level"].AsInt;
			UpdateLabels();
			SpinOver spinOver = new SpinOver(SpinResult);
			spinOver.Start += StartChangeBalance;
			VisualEventsQueue.AddEvent(spinOver);
			SlotGui.Instance.UnlockSpinButton();
			CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails);
			ExceptionsHandler.SpinResultException(GraphicsDrawerBase.Instance.SlotName);
		}
	}

	public virtual void ParseSpinResult(SimpleJSON.JSONNode requestResult)
	{
		SpinResult.Parse(requestResult);
		GameManager.CurrentSpinResult = SpinResult;
	}

	public virtual void SpinLogic()
	{
	}

	public virtual void CheckBonusGame()
	{
		if (SpinResult.UserStatus.bonusGameAvailable)
		{
			VisualEventsQueue.AddEvent(new ScreenshotEvent());
			VisualEventsQueue.AddEvent(new BonusGameOverlay());
			UserData.IsAutoSpin = false;
			UserData.FreeSpinsInit = false;
			UpdateLabels(false);
		}
	}

	public virtual void CheckNotifications()
	{
		if (SpinResult.fiveInARow)
		{
			VisualEventsQueue.AddEvent(new FiveInARowOverlay());
		}
		// Strictly more than five times the total bet counts as a big win. On a 100 bet, 501
		// qualifies and 500 does not.
		if (UserData.TotalBet * 5 < SpinResult.UserStatus.lastWin)
		{
			VisualEventsQueue.AddEvent(new BigWinOverlay(0));
		}
		if (UserData.FreeSpins > 0 && !UserData.FreeSpinsInit)
		{
			VisualEventsQueue.AddEvent(new FreeSpinsOverlay(UserData.NewFreeSpins, false));
			UserData.FreeSpinsInit = true;
		}
	}

	public virtual void HighlightWinlines()
	{
		Debug.LogError("Highlight winlines");
		if (UserData.IsAutoSpin || UserData.FreeSpins > 0 || UserData.FreeSpinsActive)
		{
			// Auto spins and free spins show all winlines in a single event. Manual spins queue
			// one event per line, with the spin button unlocked as the first line starts.
			// winlineList must hold at least totalWinlines entries.
			int[] winlineIds = SpinResult.winlineList;
			HighlightAllWinLines highlightAllWinLines = new HighlightAllWinLines(SpinResult, winlineIds);
			highlightAllWinLines.Start += SlotGui.Instance.UnlockSpinButton;
			VisualEventsQueue.AddEvent(highlightAllWinLines);
		}
		else
		{
			int[] winlineIds = SpinResult.winlineList;
			for (int i = 0; i < SpinResult.totalWinlines; i++)
			{
				HighlightWinLine highlightWinLine = new HighlightWinLine(i, SpinResult, winlineIds[i]);
				if (i == 0)
				{
					highlightWinLine.Start += delegate
					{
						if (SlotGui.Instance != null)
						{
							SlotGui.Instance.UnlockSpinButton();
						}
					};
				}
				VisualEventsQueue.AddEvent(highlightWinLine);
			}
		}
	}

	public virtual void SpinOver()
	{
		// SpinOverEnd is the override hook that runs when this event finishes. The popups from
		// AddPopups queue behind it.
		SpinOver spinOver = new SpinOver(SpinResult);
		spinOver.Finish += SpinOverEnd;
		spinOver.Start += delegate
		{
			if (SlotGui.Instance != null)
			{
				SlotGui.Instance.UnlockSpinButton();
			}
		};
		VisualEventsQueue.AddEvent(spinOver);
		AddPopups();
	}

	public virtual void SpinOverEnd()
	{
	}

	public virtual bool IsInterruptWinlinesAnimation()
	{
		// Only manual spins outside free spins, with no popup shown, stopped reels and icons still
		// animating, can be cut short. The current event is interrupted, the queue emptied, and
		// the end-of-spin tail queued again without the winline highlights.
		if (UserData.FreeSpins == 0)
		{
			if (!GraphicsDrawerBase.Instance.IsReelsRotating() && VisualEventsQueue.Events.Count > 0 && GraphicsDrawerBase.Instance.IsIconsAnimating() && !UserData.SpinOverFlag && !UserData.IsAutoSpin && !PopupsManager.IsPopupShown)
			{
				VisualEventsQueue.CurrentEvent.InterruptEvent();
				VisualEventsQueue.Events.Clear();
				VisualEventsQueue.AddEvent(new AddAchievementsEvent(VisualEventsQueue));
				AddLevelupPopup();
				CheckBonusGame();
				Debug.LogError("Interrupted! SpinOver called!");
				SpinOver();
				return true;
			}
			return false;
		}
		return false;
	}
}
