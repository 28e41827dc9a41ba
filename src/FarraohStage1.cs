/*
 * Runs the first Farraoh bonus stage. Start marks the game state as a bonus game, resets the
 * running bonus total and queues a "bonus/index" request. The response sets win and four Others
 * amounts, each scaled by TotalBet, adds win to the running total and unlocks picking. One click
 * reveals win under the chosen object and locks again. OnFirstObjectAnimationEnd then fills the
 * remaining labels with Others, plays the other objects and, two seconds later, takes a screenshot
 * whose End callback loads stage 2.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class FarraohStage1 : MonoBehaviour {

	public string NextLevelName;

	/// <summary>
	/// Stays true until the server response arrives and is set again after the first click, so only
	/// one pick counts.
	/// </summary>
	public bool  locked = true;

	public AudioClip PyramidClicked;
	public AudioClip AllOtherPyramids;
	public AudioSource AudioSource;

    public TMPro.TextMeshProUGUI TotalWinnings;

    
	/// <summary>
	/// The moneysum. Используются в UI для отображения выигрыша под пирамидами (их 4: camel/bull/eagle/snake)
	/// </summary>
	public UILabel[] Moneysum;
	public int win;
	public int wincoins;

	public int[] Others;


	/// <summary>
	/// The clickable objects.
	/// </summary>
	public GameObject[] ClickableObjects;

	/// <summary>
	/// The userclick. Можно ли кликать
	/// </summary>
	public bool userclick;


	// Use this for initialization
	void Start () {

        // The current state is saved as the previous one before it is overwritten.
        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;

        //сбросить выигрыш при входе в бонусную игру
        UserData.BonusGameCoinsWonSoFar = 0;

        UserData.OnSlotScreen = false;

		Others = new int[4];

		TotalWinnings.text = "0";

		UserData.LoadUserData (string.Empty);      

		var request = new NetworkRequestEvent (true, "bonus/index");
		request.ResponceReseived += HandleGameResult;
		NetworkRequests.GlobalNetQueue.AddEvent (request);
        
        // Keeps the bonus music object alive across scene loads; the later stages destroy it when
        // the player collects.
        DontDestroyOnLoad(GameObject.Find("BonusGameOST"));
	}

	private void HandleGameResult(SimpleJSON.JSONNode gameresult)
	{
        // A null response is reported with stage number 1, and the stage stays locked.
        if (gameresult == null)
        {
            ExceptionsHandler.BonusGameException("Farraoh", 1);
            return;
        }
        
        // The server sends multipliers: a "win" of 5 with TotalBet 20 gives 100.
        win = UserData.TotalBet * gameresult["data"]["win"].AsInt;
		for (int i = 0; i < 4; i++) {
			// Reads exactly four "other" entries, one for each remaining label.
			Others [i] = UserData.TotalBet * gameresult ["data"] ["other"] [i].AsInt;
		}

        // total coins sum
        UserData.BonusGameCoinsWonSoFar += win;
        
        DebugConsole.Log("COINS WON: " + win.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo));

        locked = false;
	}	

	/// <summary>
	/// Для любого кликабельного 3д объекта, нужно сделать метод, который вызывает данный...
	/// </summary>
	/// <param name="ObjectReference">Object reference.</param>
	public void ObjectClicked(GameObject ObjectReference, GameObject moneysum)
	{
		if (!locked) {
			AudioSource.PlayOneShot (AllOtherPyramids, 0.6f);
			DebugConsole.Log ("Object clicked");
			ObjectReference.GetComponent<AnimationDrawer> ().framerate = 14;
			ObjectReference.GetComponent<AnimationDrawer> ().Play ();

			moneysum.gameObject.SetActive (true);
			moneysum.GetComponent<UILabel> ().enabled = true;
			moneysum.GetComponent<UILabel> ().depth = 5;
			moneysum.GetComponent<UILabel> ().text = win.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
			moneysum.GetComponent<TweenPosition> ().enabled = true;
            
            TotalWinnings.text = win.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
            
            locked = true;
		}
	}


	public void OnFirstObjectAnimationEnd(){
		DebugConsole.Log ("AnimationEND");
		//Здесь нужно отобразить все остальные суммы и проиграть все анимации...
		int i = 0;
		foreach (UILabel anim in Moneysum) {
			// Skips the label already enabled by the click, so Others are handed out in order to
			// the disabled labels; i advances only for those.
			if(!anim.GetComponent<UILabel>().enabled){
					anim.GetComponent<UILabel>().enabled = true;
					anim.GetComponent<UILabel>().color = new Color32((byte)124,(byte)124,(byte)124,(byte)255);
					anim.GetComponent<UILabel>().depth = 5;
					anim.GetComponent<TweenPosition>().enabled = true;
					anim.GetComponent<UILabel>().text= Others[i].ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
					i++;
			}
		}
 
		foreach (GameObject g in ClickableObjects) {
			// Starts only the objects still at frame 0, leaving the already played clicked one
			// alone.
			if (g.GetComponent<AnimationDrawer> ().mIndex == 0) {
				g.GetComponent<AnimationDrawer> ().framerate = 14; 
				g.GetComponent<AnimationDrawer> ().Play ();
			}
		}

		AudioSource.PlayOneShot (AllOtherPyramids, 0.6f);

        var timer = Timer.CreateTimer("Timer");

        timer.AddAction(() =>
        {
            ScreenshotCamera.Instance.End = NextLevel;
            ScreenshotCamera.Instance.TakeScreenshot();
        }, 2f);
        timer.StartTimer();
	}
    
    /// <summary>
    /// Screenshot End callback: loads level 2 of "farraoh".
    /// </summary>
    private void NextLevel()
    {
        PreloaderLevelName.LoadFromServerOrCache("farraoh", 2);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
