/*
 * Runs a one-kick bonus round. Start shows the running bonus total and asks the server for a
 * result through "bonus/index", and ResultHandler turns the reply into a coin win and enables the
 * button. A click on NFLStage3Object then calls ThrowBall, which plays the player, ball and gate
 * animations with a win or lose sound. A timer calls EndBall one second later to credit the win
 * and show it. After 1.5 more seconds a screenshot is taken, and its End callback reloads the
 * "nfl" level. _win is shared between these steps and must be set by ResultHandler before
 * ThrowBall runs, which the button's CanSelect gate ensures.
 */
using SimpleJSON;
using UnityEngine;
using TMPro;

public class NFLStage3 : MonoBehaviour
{
	public NFLStage3Object Button;
	public AnimationDrawer Player;
	public GameObject BG;
	public GameObject Canvas;
	public AnimationDrawer Ball;
	public AnimationDrawer Gate;
	public TextMeshProUGUI Win;
	public TextMeshProUGUI Lose;
	public TextMeshProUGUI TotalWin;
	public GameObject Camera;
	public AudioClip BGAudio;
	public AudioClip KickWin;
	public AudioClip KickLose;

	/// <summary>
	/// Coins for this kick, the server win times the total bet; zero picks the losing sound and the
	/// Lose label.
	/// </summary>
	private int _win;

    public void Start()
    {
        TotalWin.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType,
            LocalizationSettings.CurrentLanguage.CultureInfo);
        NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(
            true,
            "bonus/index"
            );
        networkRequestEvent.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
    }

	public void ThrowBall()
	{
		// Blocks further clicks, so the throw and the credit in EndBall happen only once per
		// round.
		Button.CanSelect = false;
		// The player is hidden once its animation finishes, which leaves the ball and gate
		// animations in view.
		Player.EndEvent += () => Player.gameObject.SetActive(false);
		Player.framerate = 16;
		Player.Play();
		StartBall();
		Timer timer = Timer.CreateTimer();
		timer.AddAction(ScaleBG, 0.4f);
		timer.StartTimer();
	}

    private void ResultHandler(JSONNode result)
    {
        if (result == null)
        {
            ExceptionsHandler.BonusGameException("NFL", 3);
            return;
        }
        
        Button.CanSelect = true;
        // For example, a win of 5 with TotalBet 20 gives 100 coins, while a win of 0 means a miss.
        _win = result["data"]["win"].AsInt * UserData.TotalBet;
    }

    private void StartBall()
    {
        Ball.framerate = 19;
        Ball.Play();
        Gate.framerate = 20;
        Gate.Play();
        // The outcome is already known from ResultHandler, so the sound is chosen at kick time and
        // is played at volume scale 10.
        if(_win == 0)
            GetComponent<AudioSource>().PlayOneShot(KickLose, 10f);
        else
            GetComponent<AudioSource>().PlayOneShot(KickWin, 10f);
        Timer timer = Timer.CreateTimer();
        timer.AddAction(EndBall, 1f);
        timer.StartTimer();
    }

    void ScaleBG()
	{
	}

    private void EndBall()
    {
        // The total is credited here, after the animations, not when the reply arrives, so the
        // label changes only once the ball has been played out.
        UserData.CoinsWonInBonusGame += _win;
        TotalWin.text = UserData.CoinsWonInBonusGame.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
        Ball.gameObject.SetActive(false);
        if (_win == 0)
        {
            Lose.font = FontsController.Instance.Fonts[FontsController.FontNumber];
            // A miss shows a localized "Collect" text in the current font instead of an amount.
            Lose.text = (string) BonusStageLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["Collect"];
            Lose.gameObject.SetActive(true);
        }
        else
        {
            Win.text = _win.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
            Win.gameObject.SetActive(true);
        }
            
        Timer timer = Timer.CreateTimer();
        // The level load is the screenshot's End callback, so it waits for the capture to finish.
        timer.AddAction(delegate
                        {
                            ScreenshotCamera.Instance.End = ReturnToSlot;
                            ScreenshotCamera.Instance.TakeScreenshot();
                        }, 1.5f);
        timer.StartTimer();
    }

    private void ReturnToSlot()
    {
        PreloaderLevelName.LoadFromServerOrCache("nfl", 0, true, true, false);
    }
}
