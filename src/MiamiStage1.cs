/*
 * Runs the first Miami stage. Start resets CoinsWonInBonusGame, plays looping music, starts the
 * comics queue coroutine and, after 1 s, scales and fades the intro background before unlocking
 * the guns. Each pick blocks the guns and queues a "bonus/index" request. ResultHandler adds the
 * scaled win to _localWin, and HideGun fades the gun and shows its label. A zero win ends the
 * stage through a screenshot and LoadNextStage; any other win unlocks the guns for another pick.
 */
using UnityEngine;
using SimpleJSON;

public class MiamiStage1 : MonoBehaviour {

	public GameObject DeleteBG;
	public Animator Car;
	public GameObject[] Guns;
	public GameObject ScaleObject;

	private ComicsEventsQueue _framesQueue;

	public GameObject TotalWin;
	public GameObject Instruction;

	public TMPro.TextMeshProUGUI WinValue;
	/// <summary>
	/// _winValue holds the latest pick's win, and _localWin sums all picks until LoadNextStage adds
	/// it to CoinsWonInBonusGame.
	/// </summary>
	private int _winValue;
	private int _localWin;

	public TMPro.TextMeshProUGUI[] WinLabels;

	/// <summary>
	/// Index into both Guns and WinLabels, set on each pick.
	/// </summary>
	public int LastNumber;

	public AudioClip BG;
	public AudioClip Open;
	public AudioClip Choose;

	void Start () {

        // On iPhone the scaled content is moved down by 56 units.
        if(UserData.DeviceType == "iPhone")
        {
            ScaleObject.transform.localPosition = new Vector3(0f,-56f,0f);
        }

        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;

        //сбросить выигрыш при входе в бонусную игру
        UserData.CoinsWonInBonusGame = 0;

        GetComponent<AudioSource> ().clip = BG;
		GetComponent<AudioSource> ().loop = true;
		GetComponent<AudioSource> ().Play ();

		_framesQueue = new ComicsEventsQueue ();
		StartCoroutine (_framesQueue.ProcessComicsQueue (true));
		
		var t = Timer.CreateTimer ("Timer");
		t.AddAction (ScaleBG, 1f);
		
		t.StartTimer ();

		
		BlockGuns ();
	}

	void Update(){
	
	}

	private void ScaleBG(){
		
		var time = 3f;

		var scaleFactor = 1.8f;

		Vector3 endScale;

		// Multiplies each axis by 1.8 over 3 s, so a scale of 1 ends at 1.8.
		endScale = new Vector3 (DeleteBG.transform.localScale.x*scaleFactor, DeleteBG.transform.localScale.y*scaleFactor, DeleteBG.transform.localScale.z*scaleFactor);
			iTween.ScaleTo (DeleteBG, iTween.Hash ("scale", endScale, "time",time,"easetype","linear","oncomplete","OnCompleteScale","oncompletetarget",this.gameObject));


	}

	private void OnCompleteScale(){
		

		var fadeDuration =1f;
		
		iTween.FadeTo (DeleteBG, 0, fadeDuration);


				var timer = Timer.CreateTimer ("Timer");

				// Delays count from the start of the fade: the car at 2 s, the sound at 2.2 s, and
				// guns, total and instruction at 2.7 s.
				timer.AddAction (()=> { Car.SetBool ("Play", true); },2f);
				timer.AddAction (()=> { GetComponent<AudioSource>().PlayOneShot(Open); },2.2f);

				timer.AddAction (()=> { UnblockGuns(); TotalWin.SetActive(true); Instruction.SetActive(true);},2.7f);
				timer.StartTimer ();
		
		
	}


	public void HideSelectedGun(int number){
		GetComponent<AudioSource> ().PlayOneShot (Choose);
		LastNumber = number;
   
        // Guns stay blocked until the response is handled, so only one request runs at a time.
        BlockGuns ();

		//получение инфы с сервера
		var request = new NetworkRequestEvent (true, "bonus/index");
		request.ResponceReseived += ResultHandler;
		NetworkRequests.GlobalNetQueue.AddEvent (request);
	}

	public void HideGun(){

		Guns [LastNumber].GetComponent<MiamiStage1Object> ().Selected = true;

		TweenAlpha.Begin(Guns[LastNumber], 1f, 0);

		var t = Timer.CreateTimer ("Timer");
		t.AddAction (HideLabel, 0.5f);
		
		t.StartTimer ();

		
		WinLabels[LastNumber].text = "+"+_winValue.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);

		// A zero win shows the localized "Collect" text instead of "+0".
		if (_winValue == 0) {
			WinLabels[LastNumber].font = FontsController.Instance.Fonts[FontsController.FontNumber];
			WinLabels[LastNumber].text = (string)BonusStageLocalizer.Instance.TextsNode [LocalizationSettings.GetStringLanguage ()] ["Collect"];
		}

		WinLabels[LastNumber].gameObject.SetActive (true);
	
	}

	/// <summary>
	/// Runs 0.5 s after HideGun: updates the running total and hides the label 1 s later.
	/// </summary>
	private void HideLabel()
	{
		var t = Timer.CreateTimer ("Timer");
		t.AddAction (HideLabelMethod, 1);
		
		t.StartTimer ();
		
		WinValue.text = _localWin.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
	}

	private void HideLabelMethod()
	{
		var t = Timer.CreateTimer ("Timer");
		WinLabels [LastNumber].gameObject.SetActive (false);
		
		// A zero win ends the stage: a screenshot is taken, then LoadNextStage runs as its End
		// callback.
		if (_winValue == 0) {

			ScreenshotCamera.Instance.End = LoadNextStage;
			ScreenshotCamera.Instance.TakeScreenshot();
		} 
		else {
			UnblockGuns ();
		}
	
	}
	
	private void ResultHandler(SimpleJSON.JSONNode result){
		
		if (result == null) {
            ExceptionsHandler.BonusGameException("Miami", 1);
            return;
        }
		
		// The value is scaled by the bet: a "win" of 4 with TotalBet 10 gives 40, which is added
		// to _localWin.
		_winValue = UserData.TotalBet *  result["data"]["win"].AsInt;

		_localWin += _winValue;
		
		HideGun ();
	}

	private void BlockGuns(){
		foreach(var g in Guns){
		
			g.GetComponent<MiamiStage1Object>().CanSelect = false;
		}

	}

	private void UnblockGuns(){
		foreach(var g in Guns){
			
			g.GetComponent<MiamiStage1Object>().CanSelect = true;
		}
		
	}

    private void LoadNextStage()
    {
        UserData.CoinsWonInBonusGame += _localWin;
        // Loads "miami" level 2.
        PreloaderLevelName.LoadFromServerOrCache("miami", 2);
    }
}
