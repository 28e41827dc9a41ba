/*
 * Runs the car-pick round of the miami bonus game; the win is fixed by the server before any pick.
 * Start plays looping background music, shows the coins carried in and requests the result.
 * ResultHandler stores the win and unlocks the cars. A press on a car, routed through
 * MiamiStage2Object, calls GetCar, which queues comic frames and branches on that stored win. A
 * win shows the new total and a risk popup whose Take and Risc buttons return to the slot or move
 * on to stage 3. A loss shows Busted and returns to the slot.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MiamiStage2 : MonoBehaviour
{
	/// <summary>
	/// Indexed by the pressed car's Number; GetCar uses icons 0 to 3 on a win and icon 0 on a loss,
	/// so each entry needs four icons.
	/// </summary>
	public MultiDimensionalSprite[] WinCars;

	/// <summary>
	/// Shared loss frames: GetCar shows its icons 0 to 2 after the chosen car's first icon.
	/// </summary>
	public MultiDimensionalSprite LoseCars;

	public MiamiStage2Object[] Stage2Objects;

	public GameObject DeleteBG;

	public GameObject ScaleObj;

	/// <summary>
	/// Created in Start and drained by a coroutine for the component's lifetime; GetCar only
	/// appends frames to it.
	/// </summary>
	private ComicsEventsQueue _framesQueue;

	public GameObject Instruction;

	public GameObject TotalWin;

	public TextMeshProUGUI WinValue;

	public AudioClip BG;

	public AudioClip Win;

	public AudioClip Lose;

	public GameObject RiscPopup;

	/// <summary>
	/// Coins for this pick, set by ResultHandler. Zero or less sends GetCar down the losing branch;
	/// either scene load adds it to CoinsWonInBonusGame.
	/// </summary>
	private int _winValue;

	public TextMeshProUGUI Busted;

	public UILabel WinEnd;

	public UIButton RiscButton;

	public UIButton TakeButton;

	private void Start()
	{
		WinValue.text = UserData.CoinsWonInBonusGame.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
		GetComponent<AudioSource>().clip = BG;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().Play();
		_framesQueue = new ComicsEventsQueue();
		StartCoroutine(_framesQueue.ProcessComicsQueue(true));
		NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "bonus/index");
		networkRequestEvent.ResponceReseived += new Action<SimpleJSON.JSONNode>(ResultHandler);
		NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Called with the pressed car's index. Blocking every car first stops a second press from
	/// queueing more frames.
	/// </summary>
	public void GetCar(int number)
	{
		BlockCars();
		float time = 1f;
		iTween.FadeTo(DeleteBG, 0f, time);
		Instruction.SetActive(false);
		TotalWin.SetActive(false);
		if (_winValue > 0)
		{
			GetComponent<AudioSource>().PlayOneShot(Win);
			_framesQueue.AddEvent(new ComicsFrameEvent(1f, 1f, 1f, ScaleObj, WinCars[number].SIcon[0], new Vector3(0f, 0f, -1f), new Vector3(2f, 2f, 1f)));
			_framesQueue.AddEvent(new ComicsFrameEvent(1f, 1f, 1f, ScaleObj, WinCars[number].SIcon[1], new Vector3(0f, 0f, -1f), new Vector3(2f, 2f, 1f)));
			_framesQueue.AddEvent(new ComicsFrameEvent(1f, 1f, 1f, ScaleObj, WinCars[number].SIcon[2], new Vector3(0f, 0f, -1f), new Vector3(2f, 2f, 1f)));
			ComicsLastFrameEvent comicsLastFrameEvent = new ComicsLastFrameEvent(1f, ScaleObj, WinCars[number].SIcon[3], new Vector3(0f, 0f, -1f), new Vector3(2f, 2f, 1f));
			// After the last win frame: shows the new total, pops the +win label, fades it after
			// 1.5 s and opens the risk popup after 2 s.
			comicsLastFrameEvent.End += delegate
			{
				TotalWin.SetActive(true);
				WinValue.text = (UserData.CoinsWonInBonusGame + _winValue).ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
				ShowWin();
				Timer timer = Timer.CreateTimer();
				timer.AddAction(HideWin, 1.5f);
				timer.AddAction(ShowRiscPopup, 2f);
				timer.StartTimer();
			};
			_framesQueue.AddEvent(comicsLastFrameEvent);
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(Lose);
			_framesQueue.AddEvent(new ComicsFrameEvent(1f, 1f, 1f, ScaleObj, WinCars[number].SIcon[0], new Vector3(0f, 0f, -1f), new Vector3(2f, 2f, 1f)));
			_framesQueue.AddEvent(new ComicsFrameEvent(1f, 1f, 1f, ScaleObj, LoseCars.SIcon[0], new Vector3(0f, 0f, -1f), new Vector3(2f, 2f, 1f)));
			_framesQueue.AddEvent(new ComicsFrameEvent(1f, 1f, 1f, ScaleObj, LoseCars.SIcon[1], new Vector3(0f, 0f, -1f), new Vector3(2f, 2f, 1f)));
			ComicsLastFrameEvent comicsLastFrameEvent2 = new ComicsLastFrameEvent(1f, ScaleObj, LoseCars.SIcon[2], new Vector3(0f, 0f, -1f), new Vector3(2f, 2f, 1f));
			// After the last loss frame: shows the total, then Busted after 0.8 s, then returns to
			// the slot after 1.3 s.
			comicsLastFrameEvent2.End += delegate
			{
				TotalWin.SetActive(true);
				WinValue.text = (UserData.CoinsWonInBonusGame + _winValue).ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
				Timer timer = Timer.CreateTimer();
				timer.AddAction(ShowBusted, 0.8f);
				timer.AddAction(LoadSlot, 1.3f);
				timer.StartTimer();
			};
			_framesQueue.AddEvent(comicsLastFrameEvent2);
		}
	}

	public void ShowBusted()
	{
		TotalWin.SetActive(true);
		Busted.font = FontsController.Instance.Fonts[FontsController.FontNumber];
		Busted.text = (string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Busted"];
		Busted.gameObject.SetActive(true);
	}

	public void ShowWin()
	{
		TotalWin.SetActive(true);
		// WinEnd grows from zero scale to the Busted label's current scale while fading in over
		// 0.3 s.
		Vector3 localScale = Busted.gameObject.transform.localScale;
		WinEnd.text = "+" + _winValue.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
		WinEnd.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
		WinEnd.color = new Color(WinEnd.color.r, WinEnd.color.g, WinEnd.color.b, 0f);
		WinEnd.gameObject.SetActive(true);
		TweenAlpha.Begin(WinEnd.gameObject, 0.3f, 1f);
		TweenScale.Begin(WinEnd.gameObject, 0.3f, localScale);
	}

	public void HideWin()
	{
		TweenAlpha.Begin(WinEnd.gameObject, 0.3f, 0f);
	}

	/// <summary>
	/// Take and Risc both disable the two popup buttons before loading, so a second click cannot
	/// start a second load.
	/// </summary>
	public void Take()
	{
		RiscButton.isEnabled = false;
		TakeButton.isEnabled = false;
		LoadSlot();
	}

	public void Risc()
	{
		RiscButton.isEnabled = false;
		TakeButton.isEnabled = false;
		LoadNext();
	}

	private void ResultHandler(SimpleJSON.JSONNode result)
	{
		if (result == null)
		{
			// On a failed request the cars stay blocked, since each MiamiStage2Object starts
			// unselectable.
			ExceptionsHandler.BonusGameException("Miami", 2);
			return;
		}
		// Example: TotalBet 50 and a win of 3 give _winValue 150.
		_winValue = UserData.TotalBet * result["data"]["win"].AsInt;
		UnblockCars();
	}

	/// <summary>
	/// After 0.1 s a screenshot is taken; only when it ends is the win banked and miami level 3
	/// loaded.
	/// </summary>
	private void LoadNext()
	{
		Timer timer = Timer.CreateTimer();
		timer.AddAction(delegate
		{
			ScreenshotCamera.Instance.End = delegate
			{
				UserData.CoinsWonInBonusGame += _winValue;
				PreloaderLevelName.LoadFromServerOrCache("miami", 3, false, false, false);
			};
			ScreenshotCamera.Instance.TakeScreenshot();
		}, 0.1f);
		timer.StartTimer();
	}

	/// <summary>
	/// Same as LoadNext but loads miami level 0; used by Take and by the loss sequence.
	/// </summary>
	private void LoadSlot()
	{
		Timer timer = Timer.CreateTimer();
		timer.AddAction(delegate
		{
			ScreenshotCamera.Instance.End = delegate
			{
				UserData.CoinsWonInBonusGame += _winValue;
				PreloaderLevelName.LoadFromServerOrCache("miami", 0, false, false, false);
			};
			ScreenshotCamera.Instance.TakeScreenshot();
		}, 0.1f);
		timer.StartTimer();
	}

	public void UnblockCars()
	{
		MiamiStage2Object[] stage2Objects = Stage2Objects;
		foreach (MiamiStage2Object miamiStage2Object in stage2Objects)
		{
			miamiStage2Object.CanSelect = true;
		}
	}

	public void BlockCars()
	{
		MiamiStage2Object[] stage2Objects = Stage2Objects;
		foreach (MiamiStage2Object miamiStage2Object in stage2Objects)
		{
			miamiStage2Object.CanSelect = false;
		}
	}

	private void ShowRiscPopup()
	{
		RiscPopup.SetActive(true);
		RiscPopup.GetComponent<TweenScale>().PlayForward();
	}
}
