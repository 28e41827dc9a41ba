/*
 * Runs the safe-pick round of the miami bonus game, where the server fixes the prize. Start hides
 * the UI and requests the result. It also starts a timer chain that zooms and cross-fades BG[0]
 * through BG[3], then unlocks the cells. The cells are unlocked by that animation chain, not by
 * the response. A press routed from MiamiStage3Object calls HideSeif, which reveals the prize and
 * returns to the slot 4 s later, after a screenshot.
 */
using TMPro;
using UnityEngine;

public class MiamiStage3 : MonoBehaviour
{
	public GameObject[] BG;

	public MiamiStage3Object[] Objects;

	public GameObject Instruction;

	public GameObject TotalWin;

	public TextMeshProUGUI WinValue;

	public GameObject[] Cells;

	private int _winValue;

	public TextMeshPro[] WinLabels;

	private void Start()
	{
		Instruction.SetActive(false);
		TotalWin.SetActive(false);
		Timer timer = Timer.CreateTimer();
		timer.AddAction(ScaleBG1, 1f);
		timer.StartTimer();
		NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "bonus/index");
		networkRequestEvent.ResponceReseived += new System.Action<SimpleJSON.JSONNode>(ResultHandler);
		NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Blocks every cell and reveals the chosen one. Its label shows +win, or the localized Collect
	/// text on a zero win.
	/// </summary>
	public void HideSeif(int number)
	{
		BlockCells();
		Objects[number].CanSelect = false;
		Cells[number].SetActive(true);
		iTween.FadeFrom(Cells[number], 0f, 0.5f);
		TotalWin.SetActive(true);
		// Computed before the zero case below resets the stored total, so on a zero win it still
		// shows the earlier total.
		WinValue.text = (UserData.CoinsWonInBonusGame + _winValue).ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
		WinLabels[number].text = "+" + _winValue.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
		if (_winValue == 0)
		{
			// A zero prize clears the whole carried total, so LoadSlot then adds nothing to zero.
			UserData.CoinsWonInBonusGame = 0;
			WinLabels[number].font = FontsController.Instance.Fonts[FontsController.FontNumber];
			WinLabels[number].text = (string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Collect"];
		}
		WinLabels[number].gameObject.SetActive(true);
		Timer timer = Timer.CreateTimer();
		timer.AddAction(delegate
		{
			ScreenshotCamera.Instance.End = LoadSlot;
			ScreenshotCamera.Instance.TakeScreenshot();
		}, 4f);
		timer.StartTimer();
	}

	/// <summary>
	/// Example: a scale of (1, 1, 1) tweens linearly to (1.8, 1.8, 1.8) over 3 s; the cross-fade to
	/// BG[1] starts after 2 s.
	/// </summary>
	private void ScaleBG1()
	{
		float time = 3f;
		Vector3 vector = BG[0].transform.localScale;
		vector = new Vector3(vector.x * 1.8f, BG[0].transform.localScale.y * 1.8f, BG[0].transform.localScale.z * 1.8f);
		iTween.ScaleTo(BG[0], iTween.Hash("scale", vector, "time", time, "easetype", "linear"));
		Timer timer = Timer.CreateTimer();
		timer.AddAction(HideBG1, 2f);
		timer.StartTimer();
	}

	private void HideBG1()
	{
		float time = 1f;
		iTween.FadeTo(BG[0], 0f, time);
		BG[1].SetActive(true);
		iTween.FadeFrom(BG[1], 0f, time);
		Timer timer = Timer.CreateTimer();
		timer.AddAction(HideBG2, 2f);
		timer.StartTimer();
	}

	private void HideBG2()
	{
		float time = 1f;
		iTween.FadeTo(BG[1], 0f, time);
		BG[2].SetActive(true);
		iTween.FadeFrom(BG[2], 0f, time);
		Timer timer = Timer.CreateTimer();
		timer.AddAction(ScaleBG2, 2f);
		timer.StartTimer();
	}

	private void ScaleBG2()
	{
		float time = 3f;
		Vector3 vector = BG[2].transform.localScale;
		vector = new Vector3(vector.x * 1.3f, BG[2].transform.localScale.y * 1.3f, BG[2].transform.localScale.z * 1.3f);
		iTween.ScaleTo(BG[2], iTween.Hash("scale", vector, "time", time, "easetype", "linear"));
		Timer timer = Timer.CreateTimer();
		timer.AddAction(HideBG3, 2f);
		timer.StartTimer();
	}

	private void HideBG3()
	{
		float time = 1f;
		iTween.FadeTo(BG[2], 0f, time);
		BG[3].SetActive(true);
		iTween.FadeFrom(BG[3], 0f, time);
		Timer timer = Timer.CreateTimer();
		timer.AddAction(OnCompleteAnimation, 1f);
		timer.StartTimer();
	}

	/// <summary>
	/// End of the background chain; cells become pressable and the total shows coins carried in
	/// from stage 2.
	/// </summary>
	private void OnCompleteAnimation()
	{
		UnblockCells();
		TotalWin.SetActive(true);
		Instruction.SetActive(true);
		WinValue.text = UserData.CoinsWonInBonusGame.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
	}

	private void ResultHandler(SimpleJSON.JSONNode result)
	{
		if (result == null)
		{
			ExceptionsHandler.BonusGameException("Miami", 3);
		}
		else
		{
			_winValue = UserData.TotalBet * result["data"]["win"].AsInt;
		}
	}

	/// <summary>
	/// Banks a non-negative win, for example 300 carried plus 200 gives 500; a negative value
	/// resets the total to 0. Then loads miami level 0.
	/// </summary>
	private void LoadSlot()
	{
		if (_winValue >= 0)
		{
			UserData.CoinsWonInBonusGame += _winValue;
		}
		else
		{
			UserData.CoinsWonInBonusGame = 0;
		}
		PreloaderLevelName.LoadFromServerOrCache("miami", 0, false, false, false);
	}

	public void BlockCells()
	{
		MiamiStage3Object[] objects = Objects;
		foreach (MiamiStage3Object miamiStage3Object in objects)
		{
			miamiStage3Object.CanSelect = false;
		}
	}

	public void UnblockCells()
	{
		MiamiStage3Object[] objects = Objects;
		foreach (MiamiStage3Object miamiStage3Object in objects)
		{
			miamiStage3Object.CanSelect = true;
		}
	}
}
