/*
 * Runs the ball-throw NFL round, with up to three throws. The Players animate until each reaches
 * frame 5, which enables its button. A throw requests a server result. ResultHandler adds it to
 * the running total and plays the throw, then the win or loss animation. Their EndEvent handlers
 * call ResultFinish, which either ends the round or rethrows. A zero result or the third win
 * leaves the round with _allWin times the stage-1 multiplier banked.
 */
using System;
using TMPro;
using UnityEngine;

public class NFLStage2 : MonoBehaviour
{
	public AnimationDrawer Player;

	public AnimationDrawer[] Players;

	public AnimationDrawer Win;

	public AnimationDrawer Lose1;

	public AnimationDrawer Lose2;

	public NFLStage2Object[] Buttons;

	public TextMeshProUGUI WinValue;

	public GameObject TotalWin;

	public TextMeshProUGUI TotalWinLabel;

	public GameObject Instruction;

	public GameObject DarkBG;

	public GameObject[] Balls;

	public AudioClip BG;

	public AudioClip TeamStay;

	public AudioClip ThrowWin;

	public AudioClip ThrowLose;

	/// <summary>
	/// Throws completed so far; ResultFinish increments it, and a win while it is 2 ends the round.
	/// </summary>
	private int _stageCounter;

	private int _winOnStage;

	private int _allWin;

	private bool _buttonsDeactivated;

	/// <summary>
	/// EndEvent handlers chain the animations. Only Lose1 triggers ResultFinish on a loss; Lose2
	/// just plays alongside it.
	/// </summary>
	private void Start()
	{
		Win.EndEvent += delegate
		{
			Timer timer = Timer.CreateTimer();
			timer.AddAction(ResultFinish, 0.3f);
			timer.StartTimer();
			Win.mIndex = 0;
			Win.Pause();
		};
		Lose1.EndEvent += delegate
		{
			Timer timer2 = Timer.CreateTimer();
			timer2.AddAction(ResultFinish, 0.3f);
			timer2.StartTimer();
		};
		Player.EndEvent += delegate
		{
			StartResultAnimation();
			Player.Pause();
			Player.gameObject.SetActive(false);
		};
		AnimationDrawer[] players = Players;
		foreach (AnimationDrawer animationDrawer in players)
		{
			animationDrawer.Play();
		}
		GetComponent<AudioSource>().PlayOneShot(TeamStay, 10f);
	}

	private void Update()
	{
		for (int i = 0; i < Players.Length; i++)
		{
			// When a player reaches frame 5 its frame rate is set to 0 and its button enabled. The
			// CanSelect and _buttonsDeactivated checks stop re-enabling after a throw until
			// Rethrow clears the flag.
			if (Players[i].mIndex == 5 && !Buttons[i].CanSelect && !_buttonsDeactivated)
			{
				DebugConsole.LogError("true");
				Players[i].framerate = 0;
				Buttons[i].CanSelect = true;
				ActivateDarkBG();
			}
		}
	}

	/// <summary>
	/// The number is unused: every throw asks the server, and buttons lock until the result plays
	/// out.
	/// </summary>
	public void ThrowBall(int number)
	{
		NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "bonus/index");
		networkRequestEvent.ResponceReseived += new Action<SimpleJSON.JSONNode>(ResultHandler);
		NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
		DeactivateButtons();
	}

	private void ResultHandler(SimpleJSON.JSONNode result)
	{
		if (result == null)
		{
			ExceptionsHandler.BonusGameException("NFL", 2);
			return;
		}
		// Example: a win of 2 with TotalBet 10 adds 20 to _allWin.
		_winOnStage = result["data"]["win"].AsInt * UserData.TotalBet;
		_allWin += _winOnStage;
		DeactivateDarkBG();
		TotalWin.gameObject.SetActive(false);
		Instruction.gameObject.SetActive(false);
		for (int i = 0; i < Players.Length; i++)
		{
			// Restores the frame rate Update set to 0 so the players finish their animation.
			Players[i].framerate = 8;
			Players[i].Play();
		}
		Timer timer = Timer.CreateTimer();
		timer.AddAction(PlayerStart, 0.7f);
		timer.StartTimer();
		// Hides one ball per throw so far: with _stageCounter 1, Balls[0] and Balls[1] are hidden.
		for (int j = 0; j < 3; j++)
		{
			if (j <= _stageCounter)
			{
				Balls[j].SetActive(false);
			}
		}
	}

	private void PlayerStart()
	{
		Debug.LogError("PlayerStart");
		Player.ResetToBeginning();
		Player.gameObject.SetActive(true);
		Player.Pause();
		Player.Play();
		if (_winOnStage == 0)
		{
			GetComponent<AudioSource>().PlayOneShot(ThrowLose, 10f);
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(ThrowWin, 10f);
		}
	}

	private void StartResultAnimation()
	{
		if (_winOnStage != 0)
		{
			Win.ResetToBeginning();
			Win.gameObject.SetActive(true);
			Win.Play();
			return;
		}
		Lose1.ResetToBeginning();
		Lose1.gameObject.SetActive(true);
		Lose1.Play();
		Lose2.ResetToBeginning();
		Lose2.gameObject.SetActive(true);
		Lose2.Play();
	}

	private void ResultFinish()
	{
		DebugConsole.LogError("StageCounter == " + _stageCounter);
		TotalWin.gameObject.SetActive(true);
		TotalWinLabel.text = _allWin.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
		// A zero result ends the round with the Collect text and goes to the slot after 1 s.
		if (_winOnStage == 0)
		{
			WinValue.font = FontsController.Instance.Fonts[FontsController.FontNumber];
			WinValue.text = (string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Collect"];
			Timer timer = Timer.CreateTimer();
			timer.AddAction(delegate
			{
				ScreenshotCamera.Instance.End = LoadSlot;
				ScreenshotCamera.Instance.TakeScreenshot();
			}, 1f);
			timer.StartTimer();
		}
		else
		{
			WinValue.text = _winOnStage.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
			if (_stageCounter == 2)
			{
				Timer timer2 = Timer.CreateTimer();
				timer2.AddAction(delegate
				{
					ScreenshotCamera.Instance.End = LoadNextStage;
					ScreenshotCamera.Instance.TakeScreenshot();
				}, 1f);
				timer2.StartTimer();
			}
			else
			{
				Timer timer3 = Timer.CreateTimer();
				timer3.AddAction(Rethrow, 1f);
				timer3.StartTimer();
				Instruction.gameObject.SetActive(true);
			}
		}
		// Incremented after the branch, so the check above sees throws completed before this one.
		_stageCounter++;
		WinValue.gameObject.SetActive(true);
	}

	/// <summary>
	/// Clears the lock and replays players from frame 0 so Update can re-enable the buttons at
	/// frame 5.
	/// </summary>
	private void Rethrow()
	{
		_buttonsDeactivated = false;
		Win.gameObject.SetActive(false);
		WinValue.gameObject.SetActive(false);
		AnimationDrawer[] players = Players;
		foreach (AnimationDrawer animationDrawer in players)
		{
			animationDrawer.ResetToBeginning();
			animationDrawer.Play();
		}
	}

	private void NextStage()
	{
		Lose1.gameObject.SetActive(false);
		Lose2.gameObject.SetActive(false);
		WinValue.gameObject.SetActive(false);
		Timer timer = Timer.CreateTimer();
		timer.AddAction(delegate
		{
			ScreenshotCamera.Instance.End = LoadNextStage;
			ScreenshotCamera.Instance.TakeScreenshot();
		}, 0.1f);
		timer.StartTimer();
	}

	private void ActivateDarkBG()
	{
		DarkBG.gameObject.SetActive(true);
	}

	private void DeactivateDarkBG()
	{
		DarkBG.gameObject.SetActive(false);
	}

	private void ActivateButtons()
	{
		NFLStage2Object[] buttons = Buttons;
		foreach (NFLStage2Object nFLStage2Object in buttons)
		{
			nFLStage2Object.CanSelect = true;
		}
	}

	private void DeactivateButtons()
	{
		NFLStage2Object[] buttons = Buttons;
		foreach (NFLStage2Object nFLStage2Object in buttons)
		{
			nFLStage2Object.CanSelect = false;
		}
		_buttonsDeactivated = true;
	}

	private void LoadNextStage()
	{
		// Example: _allWin 20 with multiplier 3 from NFLStage1 adds 60.
		UserData.CoinsWonInBonusGame += _allWin * UserData.Multiplier;
		PreloaderLevelName.LoadFromServerOrCache("nfl", 3, false, true, false);
	}

	private void LoadSlot()
	{
		UserData.CoinsWonInBonusGame += _allWin * UserData.Multiplier;
		PreloaderLevelName.LoadFromServerOrCache("nfl", 0, false, true, false);
	}
}
