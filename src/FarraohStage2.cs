/*
 * Runs the second Farraoh stage. Start shows the running bonus total, queues a "bonus/index"
 * request and disables the effect camera. The response sets win, adds it to
 * BonusGameCoinsWonSoFar, copies that total to CoinsWonInBonusGame and unlocks picking. A click
 * chooses a horizontal camera drift from the object's name, hides the UI and the objects, and
 * starts a zoom. When the zoom gets close enough, Update either shows the mummy and a Collect
 * button (win 0) or plays the background animation, shows the win and moves to stage 3.
 */
using UnityEngine;
using SimpleJSON;
using System;


public class FarraohStage2 : MonoBehaviour {

	public GameObject WinLabel;

	public GameObject UiTop;
	public GameObject UiBottom;

    public GameObject collectBtn;

    public TMPro.TextMeshProUGUI TotalWinnings;

	public AudioSource AudioSource;

 
	public string NextLevelName;

	public bool  locked = true;

	public Camera CameraMain;
	public Camera CameraEffect;

	public float[] cameraOffsets = new float[]{ -0.0005f, -0.001f, 0.0f, 0.001f, 0.0005f };

	public UI2DSpriteAnimation BGanim;

	/// <summary>
	/// The clickable objects.
	/// </summary>
	public GameObject[] ClickableObjects;

	public GameObject Instruction;

	/// <summary>
	/// Set by a click or by clickedEffect; cleared only by reseteffect.
	/// </summary>
	private bool zooming;
	/// <summary>
	/// The x distance added to the main camera on every zoom frame.
	/// </summary>
	private float offsetcamerafor;
	private int win;

	// Use this for initialization
	void Start () {

        UserData.OnSlotScreen = false;

        UserData.LoadUserData(string.Empty);     

		var request = new NetworkRequestEvent (true, "bonus/index");
		request.ResponceReseived += HandleGameResult;
		NetworkRequests.GlobalNetQueue.AddEvent (request);

        TotalWinnings.text = UserData.BonusGameCoinsWonSoFar.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);

		CameraEffect.enabled = false;
	}

	private void HandleGameResult(SimpleJSON.JSONNode gameresult)
	{
        if (gameresult == null)
        {
            ExceptionsHandler.BonusGameException("Farraoh", 2);
            return;
        }
        
        win = UserData.TotalBet * gameresult["data"]["win"].AsInt;

        //пересчитать выигрыш от данного бонуса. Потом учесть выигрыш и в UserData.BonusGameCoinsWonSoFar 
        UserData.BonusGameCoinsWonSoFar += win;
        DebugConsole.Log("COINS WON: " + win);

		locked = false;
        UserData.CoinsWonInBonusGame = UserData.BonusGameCoinsWonSoFar;
    }	

	/// <summary>
	/// Для любого кликабельного 3д объекта, нужно сделать метод, который вызывает данный...
	/// </summary>
	/// <param name="ObjectReference">Object reference.</param>
	public void ObjectClicked(GameObject ObjectReference)
	{
		if (!locked) {

			locked = true;

			DebugConsole.Log ("!!!!!!!!!!"+ObjectReference.gameObject.name);

			// If no name matches, the previous drift is kept (0 at first), so the camera zooms
			// straight in; object0 drifts by -0.013 per frame.
			if (ObjectReference.gameObject.name == "clickable_object0") {
				offsetcamerafor = -0.013f ;
			}			
			if (ObjectReference.gameObject.name == "clickable_object1") {
				offsetcamerafor = -0.005f ;
			}			
			if (ObjectReference.gameObject.name == "clickable_object2") {
				offsetcamerafor = 0.00f ;
			}			
			if (ObjectReference.gameObject.name == "clickable_object3") {
				offsetcamerafor = 0.005f ;
			}			
			if (ObjectReference.gameObject.name == "clickable_object4") {
				offsetcamerafor = 0.013f ;
			}

			DebugConsole.Log ("Object clicked");
		
			zooming = true;
		
			turnOffUI ();

			foreach (GameObject g in ClickableObjects) {
				g.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Destroys the music object kept alive by stage 1 and loads "farraoh" level 0.
    /// </summary>
    public void CollectBtnClick()
    {
        DestroyImmediate(GameObject.Find("BonusGameOST"));
        PreloaderLevelName.LoadFromServerOrCache("farraoh", 0);
    }

    public void showCollectBtn()
    {
        // Font and "Collect" text come from the current language's entry in BonusStageLocalizer.
        collectBtn.GetComponent<TMPro.TextMeshProUGUI>().font = FontsController.Instance.Fonts[FontsController.FontNumber];
        collectBtn.GetComponent<TMPro.TextMeshProUGUI>().text = (string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Collect"];

        collectBtn.SetActive(true);

        // After 2.5 s a screenshot is taken, and its End callback runs CollectBtnClick.
        var timer = Timer.CreateTimer("Timer");

        timer.AddAction(() =>
        {
            ScreenshotCamera.Instance.End = CollectBtnClick;
            ScreenshotCamera.Instance.TakeScreenshot();
        }, 2.5f);
        timer.StartTimer();
    }

    // Update is called once per frame

    void Update () {

		// The size drops by 0.01 per frame; from a size of 1 it passes below 0.13 after about 88
		// frames, before the 0.1 stop is reached.
		if (CameraMain.orthographicSize > 0.1 && zooming) {
		
			CameraMain.transform.position = new Vector2(CameraMain.transform.position.x + offsetcamerafor, CameraMain.transform.position.y);
		
			CameraMain.orthographicSize -= 0.01f;

			
		}


		// This check repeats every frame while the size stays below 0.13. The loss path resets at
		// once, but the win path resets only after its 0.1 s timer. That is why startBGanimation
		// and NextLevel guard against repeat calls.
		if (CameraMain.orthographicSize < 0.13) {
		
			flashEffect();
			if(win == 0)
			{
				flashEffect();
				reseteffect();
				
				// On a loss, the background turns black and the mummy is drawn in front at the
				// origin.
				GameObject.Find ("Background").GetComponent<UI2DSprite> ().color = Color.black;
				
				GameObject.Find ("mummy").GetComponent<UI2DSprite> ().depth = 3;
				GameObject.Find ("mummy").GetComponent<UI2DSprite> ().transform.position = new Vector2 (0f, 0f);
				GameObject.Find ("mummy").GetComponent<UI2DSpriteAnimation> ().Framerate = 12;

                Instruction.SetActive(false);

                Timer timer = Timer.CreateTimer("Timer");

				timer.AddAction(showCollectBtn, 1f);
				timer.StartTimer();

			}else
			{
				// The total already includes win, because HandleGameResult added it.
				TotalWinnings.text = UserData.BonusGameCoinsWonSoFar.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);

				startBGanimation();
				Timer timer = Timer.CreateTimer("Timer");

				timer.AddAction(reseteffect, 0.1f);
				timer.AddAction(ShowWin, 3f);

				timer.StartTimer();
			  }
		}
	}

	/// <summary>
	/// Called 3 s after the win path starts: shows the formatted win and restores the UI, which
	/// also refreshes the total.
	/// </summary>
	private void ShowWin()
	{
		WinLabel.GetComponent<UILabel>().text = win.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
		WinLabel.SetActive (true);
		turnonUI ();
	}


	/// <summary>
	/// Starts the same zoom as a click, but without locking or choosing a drift.
	/// </summary>
	public void clickedEffect()
	{
		zooming = true;
		turnOffUI ();

	}
	
	public void turnOffUI()
	{

		UiTop.SetActive (false);
		UiBottom.SetActive (false);

	}



	public void turnonUI()
	{
		UiTop.SetActive (true);
		UiBottom.SetActive (true);
        
        TotalWinnings.text = UserData.BonusGameCoinsWonSoFar.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);

    }
	
	/// <summary>
	/// Lets the background animation and the move to stage 3 be scheduled only once, even though
	/// Update may call this on several frames.
	/// </summary>
	int once = 0;

	public void startBGanimation()
	{
		if (once == 0) {
			once++;
						Instruction.SetActive (false);
						BGanim.Framerate = 12;
						BGanim.Play ();

                        var timer = Timer.CreateTimer("Timer");

                        // After 4 s a screenshot is taken, and its End callback runs NextLevel.
                        timer.AddAction(()=> {
                            ScreenshotCamera.Instance.End = NextLevel;
                            ScreenshotCamera.Instance.TakeScreenshot();
                        }, 4f);
                        timer.StartTimer();
				}
	}

	void resetCamera()
	{
		CameraMain.enabled = true;
		CameraEffect.enabled = false;
	}
	
	/// <summary>
	/// Shows the effect camera instead of the main one for 0.2 s; resetCamera switches them back.
	/// </summary>
	void flashEffect()
	{
		CameraMain.enabled = false;
		CameraEffect.enabled = true;
		Timer timer = Timer.CreateTimer("Timer");
		timer.AddAction(resetCamera, 0.2f);
		timer.StartTimer();
	}

	public void reseteffect()
	{
		// Restoring size 1 and stopping the zoom also ends the below-0.13 branch in Update.
		CameraMain.orthographicSize = 1f;
		CameraMain.transform.position = new Vector2 (0f, 0f);
		zooming = false;
	}

    /// <summary>
    /// Makes sure stage 3 is requested only once, however many screenshot callbacks arrive.
    /// </summary>
    bool nextlevelcalled = false;
	//Загрузка следующего уровня автоматически, по окончании анимации главного 3Д объекта
	private void NextLevel(){
        if (nextlevelcalled == false)
        {
            nextlevelcalled = true;
            PreloaderLevelName.LoadFromServerOrCache("farraoh", 3);
        }
	
	}


}
