/*
 * Runs the first NFL bonus round, a pick whose multiplier comes from the server. Start marks the
 * game state as BonusGame, pauses every girl animation and requests the result. ResultHandler
 * enables the buttons and rolls decoy multipliers. SelectGirl plays the chosen girl, her light and
 * her vertical animation, then reveals her multiplier. Three seconds later the other girls play
 * and show the decoys. The same index is used across Girls, GirlsVert, Lights and Multipliers, so
 * these arrays must line up. A screenshot then hands off to NFL level 2.
 */
using System;
using TMPro;
using UnityEngine;

public class NFLStage1 : MonoBehaviour
{
	public AnimationDrawer[] Girls;

	public AnimationDrawer[] GirlsVert;

	public NFLStage1Object[] Buttons;

	public TextMeshProUGUI[] Multipliers;

	public GameObject Instruction;

	public Color WinColor;

	public Color LoseColor;

	public GameObject DarkBG;

	public ParticleSystem[] Lights;

	public GameObject Container;

	public ParticleSystem[] Particles;

	public GameObject Canvas;

	public AudioClip BG;

	public AudioClip Select;

	private int _multiplier;

	private Vector3[] _particlePositions = new Vector3[5]
	{
		new Vector3(-671f, -43f, -100f),
		new Vector3(-340f, -43f, -100f),
		new Vector3(5f, -43f, -100f),
		new Vector3(350f, -43f, -100f),
		new Vector3(677f, -43f, -100f)
	};

	/// <summary>
	/// Four decoy values shown on the unpicked girls, so Multipliers may hold at most five labels.
	/// </summary>
	private int[] _otherMultipliers = new int[4];

	/// <summary>
	/// -1 until a pick; every animation step indexes arrays with it, so SelectGirl must run first.
	/// </summary>
	private int _activeGirl = -1;

	public void Start()
	{
		GameManager.PreviousGameState = GameManager.CurrentGameState;
		GameManager.CurrentGameState = GameState.BonusGame;
		base.gameObject.GetComponent<AudioSource>().Play();
		AnimationDrawer[] girls = Girls;
		foreach (AnimationDrawer animationDrawer in girls)
		{
			animationDrawer.Pause();
		}
		NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "bonus/index");
		networkRequestEvent.ResponceReseived += new Action<SimpleJSON.JSONNode>(ResultHandler);
		NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
	}

	private void ResultHandler(SimpleJSON.JSONNode result)
	{
		if (result == null)
		{
			ExceptionsHandler.BonusGameException("NFL", 1);
			return;
		}
		NFLStage1Object[] buttons = Buttons;
		foreach (NFLStage1Object nFLStage1Object in buttons)
		{
			nFLStage1Object.CanSelect = true;
		}
		_multiplier = result["data"]["win"].AsInt;
		// UnityEngine.Random.Range with ints excludes the maximum, so each decoy is 1 to 4.
		for (int j = 0; j < _otherMultipliers.Length; j++)
		{
			_otherMultipliers[j] = UnityEngine.Random.Range(1, 5);
		}
	}

	/// <summary>
	/// Locks every button first so only one pick is accepted.
	/// </summary>
	public void SelectGirl(int number)
	{
		NFLStage1Object[] buttons = Buttons;
		foreach (NFLStage1Object nFLStage1Object in buttons)
		{
			nFLStage1Object.CanSelect = false;
		}
		_activeGirl = number;
		GirlAnimation();
		base.gameObject.GetComponent<AudioSource>().PlayOneShot(Select, 10f);
		Timer timer = Timer.CreateTimer();
		timer.AddAction(OtherGirlsAnimation, 3f);
		timer.StartTimer();
		Instruction.gameObject.SetActive(false);
	}

	private void GirlAnimation()
	{
		Girls[_activeGirl].Play();
		Lights[_activeGirl].gameObject.SetActive(true);
		// Fast-forwards the particle system by 100 seconds so the light appears already fully
		// running.
		Lights[_activeGirl].Simulate(100f);
		Timer timer = Timer.CreateTimer();
		timer.AddAction(StartSelectedGirlVertAnimation, 1f);
		timer.StartTimer();
	}

	private void OtherGirlsAnimation()
	{
		for (int i = 0; i < Girls.Length; i++)
		{
			if (i != _activeGirl)
			{
				Girls[i].Play();
			}
		}
		Timer timer = Timer.CreateTimer();
		timer.AddAction(StartGirlsVertAnimation, 1f);
		timer.StartTimer();
	}

	private void StartSelectedGirlVertAnimation()
	{
		GirlsVert[_activeGirl].gameObject.SetActive(true);
		GirlsVert[_activeGirl].Play();
		Timer timer = Timer.CreateTimer();
		timer.AddAction(HideActiveGirl, 0.1f);
		timer.AddAction(ShowWinMultiplier, 1.5f);
		timer.StartTimer();
	}

	private void StartGirlsVertAnimation()
	{
		float delay = 0f;
		for (int i = 0; i < GirlsVert.Length; i++)
		{
			if (i != _activeGirl)
			{
				GirlsVert[i].gameObject.SetActive(true);
				GirlsVert[i].Play();
			}
		}
		Timer timer = Timer.CreateTimer();
		timer.AddAction(HideOtherGirls, 0.1f);
		timer.AddAction(ShowDarkBG, 0.5f);
		timer.AddAction(ShowOtherWinMultipliers, 1.5f);
		timer.StartTimer();
	}

	private void ShowWinMultiplier()
	{
		Multipliers[_activeGirl].text = "x" + _multiplier;
		Multipliers[_activeGirl].gameObject.SetActive(true);
		Multipliers[_activeGirl].color = WinColor;
	}

	/// <summary>
	/// Decoys are handed out in order, skipping the picked slot. For example, with pick 2, labels
	/// 0, 1, 3 and 4 get decoys 0 to 3.
	/// </summary>
	private void ShowOtherWinMultipliers()
	{
		int num = 0;
		for (int i = 0; i < Multipliers.Length; i++)
		{
			if (i != _activeGirl)
			{
				Multipliers[i].text = "x" + _otherMultipliers[num];
				num++;
				Multipliers[i].gameObject.SetActive(true);
				Multipliers[i].color = LoseColor;
			}
		}
		Timer timer = Timer.CreateTimer();
		timer.AddAction(delegate
		{
			ScreenshotCamera.Instance.End = LoadNextStage;
			ScreenshotCamera.Instance.TakeScreenshot();
		}, 1.5f);
		timer.StartTimer();
	}

	private void ShowDarkBG()
	{
		DarkBG.gameObject.SetActive(true);
	}

	private void HideActiveGirl()
	{
		Girls[_activeGirl].gameObject.SetActive(false);
		Lights[_activeGirl].gameObject.SetActive(false);
	}

	private void HideOtherGirls()
	{
		AnimationDrawer[] girls = Girls;
		foreach (AnimationDrawer animationDrawer in girls)
		{
			animationDrawer.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Stores the multiplier for stage 2 to apply and clears the bonus total before loading nfl
	/// level 2.
	/// </summary>
	private void LoadNextStage()
	{
		UserData.Multiplier = _multiplier;
		UserData.CoinsWonInBonusGame = 0;
		Container.SetActive(false);
		Canvas.SetActive(false);
		PreloaderLevelName.LoadFromServerOrCache("nfl", 2, false, true, false);
	}
}
