/*
 * Runs the third Farraoh stage. Start shows the running total and queues a "bonus/index" request.
 * The response sets win and Others, adds win to BonusGameCoinsWonSoFar, copies the total to
 * CoinsWonInBonusGame and unlocks picking. One click plays the clicked object's win or loss clip
 * through FarraohStage3Clickable and locks again. OnFirstObjectAnimationEnd leads either to a
 * direct collect after a win or to a three-part mummy sequence, driven by PlayNextMove calls,
 * after a loss. Both paths end in CollectBtnClick.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class FarraohStage3 : MonoBehaviour {

	public string NextLevelName;
	public bool  locked = true;

	public AudioClip WinSound;
	public AudioClip LooseSound;
	public AudioSource AudioSource;

    public TMPro.TextMeshProUGUI TotalWinnings;

    
	/// <summary>
	/// The moneysum. Используются в UI для отображения выигрыша под пирамидами (их 4: camel/bull/eagle/snake)
	/// </summary>
	public UILabel[] Moneysum;
	public int win;
	public int wincoins;

	public int[] Others;


	public Camera MainCamera;
	public Camera EffectCamera;

	public GameObject MummyMove1;
    public GameObject MummyMove2;
    public GameObject MummyMove3;

	public GameObject collectBtn;

	/// <summary>
	/// The clickable objects.
	/// </summary>
	public GameObject[] ClickableObjects;

    static Action aww;
    static Action awx;

	// Use this for initialization
	void Start () {

		UserData.OnSlotScreen = false;

		Others = new int[4];

		TotalWinnings.text = UserData.BonusGameCoinsWonSoFar.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);

		UserData.LoadUserData (string.Empty);     

		var request = new NetworkRequestEvent (true, "bonus/index");
		request.ResponceReseived += HandleGameResult;
		NetworkRequests.GlobalNetQueue.AddEvent (request);
	}

	private void HandleGameResult(SimpleJSON.JSONNode gameresult)
	{
        if (gameresult == null)
        {
            // A null response is reported with stage number 3, and the stage stays locked.
            ExceptionsHandler.BonusGameException("Farraoh", 3);
            return;
        }
		DebugConsole.Log (gameresult);
		// The value is scaled by the bet: a "win" of 3 with TotalBet 50 gives 150.
		win = UserData.TotalBet * gameresult["data"]["win"].AsInt;
		for (int i = 0; i < 4; i++) {
			Others [i] = UserData.TotalBet * gameresult ["data"] ["other"] [i].AsInt;
		}
        
        UserData.BonusGameCoinsWonSoFar += win;
        
        UserData.CoinsWonInBonusGame = UserData.BonusGameCoinsWonSoFar;

        DebugConsole.Log("COINS WON: " + win);

		locked = false;
	}	

	/// <summary>
	/// Для любого кликабельного 3д объекта, нужно сделать метод, который вызывает данный...
	/// </summary>
	/// <param name="ObjectReference">Object reference.</param>
	public void ObjectClicked(GameObject ObjectReference, GameObject moneysum)
	{
		if (!locked) {

			DebugConsole.Log ("Object clicked");

			// A zero win from the server is treated as a loss: no money label is shown.
			if (win == 0) { // если не выиграл

				ObjectReference.GetComponent<FarraohStage3Clickable> ().PlayLooseAnimation ();
				AudioSource.PlayOneShot (LooseSound, 0.7f);

			} else {            // если выиграл

				ObjectReference.GetComponent<FarraohStage3Clickable> ().PlayWinAnimation ();

				moneysum.gameObject.SetActive (true);
				moneysum.GetComponent<UILabel> ().enabled = true;
				moneysum.GetComponent<UILabel> ().depth = 5;
				// Shows the unformatted amount with a plus sign, for example "+1500".
				moneysum.GetComponent<UILabel> ().text = "+"+win;
				moneysum.GetComponent<UILabel> ().enabled = true;
				
				AudioSource.PlayOneShot (WinSound, 0.6f);

			}


			// The total already includes win, because HandleGameResult added it.
			TotalWinnings.text = UserData.BonusGameCoinsWonSoFar.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);

			locked = true;
		}
	}


	/// <summary>
	/// After a loss, only the first mummy clip is started here; PlayNextMove advances the later
	/// ones.
	/// </summary>
	public void OnFirstObjectAnimationEnd(){

		if (win == 0) { // если не выиграл
		
			MummyMove1.SetActive (true);

			MummyMove1.GetComponent<AnimationDrawer> ().framerate = 14; 
			MummyMove1.GetComponent<AnimationDrawer> ().Play ();

		} else
		
		{
			OnRestObjectAnimations();
		}

	}

	public void OnRestObjectAnimations(){
        
		DebugConsole.Log ("AnimationEND");
		int i = 0;
		foreach (UILabel anim in Moneysum) {
			if(!anim.enabled){
					i++;
			}
		}

        // After a win, CollectBtnClick runs 2.5 s later.
        var timer = Timer.CreateTimer("Timer");

		timer.AddAction(CollectBtnClick, 2.5f);
		timer.StartTimer();
	}

	private void NextLevel()
	{
	}

    /// <summary>
    /// Only destroys the music object; no level is loaded.
    /// </summary>
    public void collectRewardEndGame()
    {
        DestroyImmediate(GameObject.Find("BonusGameOST"));
    }

	/// <summary>
	/// 0 switches to mummy move 2, 1 switches to move 3, and 2 loops move 3 and offers Collect;
	/// later calls only increment it.
	/// </summary>
	int movephase = 0;

	public void PlayNextMove(){
	
		if (movephase == 0) {
		
			flashEffect ();
			MummyMove1.SetActive(false);
			MummyMove2.SetActive(true);

			MummyMove2.GetComponent<AnimationDrawer> ().framerate = 14; 
			MummyMove2.GetComponent<AnimationDrawer> ().Play ();

		}
		
		if (movephase == 1) {
		
			flashEffect ();
			MummyMove2.SetActive(false);
			MummyMove3.SetActive(true);
			
			MummyMove3.GetComponent<AnimationDrawer> ().framerate = 14; 
			MummyMove3.GetComponent<AnimationDrawer> ().Play ();
		}
		
		if (movephase == 2) {

			// showCollectBtn schedules its own screenshot, and CollectBtnClick is also scheduled
			// directly 3.5 s later.
			showCollectBtn();

			Timer timer = Timer.CreateTimer("Timer");

			timer.AddAction(CollectBtnClick, 3.5f);
			timer.StartTimer();

			MummyMove3.GetComponent<AnimationDrawer> ().loop = true;
			MummyMove3.SetActive(true);
			
			MummyMove3.GetComponent<AnimationDrawer> ().framerate = 14; 
			MummyMove3.GetComponent<AnimationDrawer> ().Play ();

		}
		
		movephase++;
	
	}

	void resetCamera()
	{
		MainCamera.enabled = true;
		EffectCamera.enabled = false;
	}

	/// <summary>
	/// Shows the effect camera for 0.2 s; resetCamera then restores the main one.
	/// </summary>
	void flashEffect()
	{
		MainCamera.enabled = false;
		EffectCamera.enabled = true;

		Timer timer = Timer.CreateTimer ("Timer");
		timer.AddAction (resetCamera, 0.2f);
		timer.StartTimer ();
	}

	/// <summary>
	/// Destroys the music object, then after 0.1 s takes a screenshot whose End callback loads
	/// "farraoh" level 0.
	/// </summary>
	public void CollectBtnClick()
	{
		DestroyImmediate(GameObject.Find("BonusGameOST"));

        var timer = Timer.CreateTimer("Timer");

        timer.AddAction(() =>
        {
            ScreenshotCamera.Instance.End = ()=> { 
                PreloaderLevelName.LoadFromServerOrCache("farraoh", 0);
            };
            ScreenshotCamera.Instance.TakeScreenshot();
        }, 0.1f);
        timer.StartTimer();
    }

	public void showCollectBtn()
	{
		collectBtn.SetActive (true);
		collectBtn.GetComponent<TMPro.TextMeshProUGUI>().font = FontsController.Instance.Fonts[FontsController.FontNumber];
		// Localized font and "Collect" text come from FontsController and BonusStageLocalizer.
		collectBtn.GetComponent<TMPro.TextMeshProUGUI>().text = (string)BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Collect"];

        var timer = Timer.CreateTimer("Timer");

        timer.AddAction(()=> {
            ScreenshotCamera.Instance.End = CollectBtnClick;
            ScreenshotCamera.Instance.TakeScreenshot();
        }, 2f);

        timer.StartTimer();
    }

}
