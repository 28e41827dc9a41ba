/*
 * Runs a pick-a-multiplier bonus stage. Start shows the current bonus total and requests
 * "bonus/index". resultProcesser reads the winning multiplier and two other values, multiplies
 * UserData.CoinsWonInBonusGame at once, and unlocks clicks. objectClicked reveals the chosen
 * object with the winning value and locks again. The first receiveAnimationEnd reveals the
 * untouched objects in grey with the other values, then EndGame takes a screenshot and loads
 * "odissey" with argument 0.
 */
using UnityEngine;
using TMPro;
using SimpleJSON;
using System.Collections.Generic;

public class stage2root : MonoBehaviour
{
    public TextMeshProUGUI totalWinFieldLabel;

    GameEventsQueue GQ;
    bool isInited;
    private int multiplier;
    private bool animationEnd;
    private List<int> otherMultipliers;
    public GameObject[] AllMultipliers;

    public int objectsFramerate =10;
    bool locked = true;

    public void objectClicked(GameObject objectThatWasClicked, GameObject clickedLabel)
    {
        if (!isInited)
        {
            return;
        }
        if (!locked)
        {
            objectThatWasClicked.GetComponent<UI2DSpriteAnimation>().enabled = true;
            objectThatWasClicked.GetComponent<UI2DSpriteAnimation>().Framerate = objectsFramerate;
            // Disabling the collider stops further clicks on the object, and ShowOthers uses the
            // disabled animation to find the objects not yet revealed.
            objectThatWasClicked.GetComponent<BoxCollider>().enabled = false;
            clickedLabel.SetActive(true);
            clickedLabel.GetComponent<UILabel>().text = multiplier.ToString() + "X";
            locked = true;
            // The total was already multiplied in resultProcesser, so this only refreshes the
            // label.
            totalWinFieldLabel.text = UserData.CoinsWonInBonusGame.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
        }
    }

    public void receiveAnimationEnd()
    {
        // The flag makes the reveal and the end timer run only once, even if several animations
        // report their end.
        if (!animationEnd)
        {
            Destroy(GameObject.Find("BonusGameOST"));
            totalWinFieldLabel.text = UserData.CoinsWonInBonusGame.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
            ShowOthers();
        }
        animationEnd = true;
	}

    public void ShowOthers()
    {
        int i = 0;
        foreach (GameObject multi in AllMultipliers)
        {
            // Only objects whose animation has not been enabled yet, meaning not picked, are
            // revealed here.
            if (!multi.GetComponent<UI2DSpriteAnimation>().enabled)
            {
                multi.GetComponent<UI2DSpriteAnimation>().enabled = true;
                multi.GetComponent<UI2DSpriteAnimation>().Framerate = objectsFramerate;
                multi.GetComponent<BoxCollider>().enabled = false;
                multi.transform.GetChild(0).gameObject.SetActive(true);
                multi.transform.GetChild(0).gameObject.GetComponent<UILabel>().color = Color.gray;
                // Values are handed out in AllMultipliers order; the list holds exactly the two
                // values read from the reply.
                multi.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = otherMultipliers[i].ToString() + "X"; 
                i++;
            }
        }
        locked = true;
        Timer timer = Timer.CreateTimer();
        timer.AddAction(EndGame, 2f);
        timer.StartTimer();
    }

    public void EndGame()
    {
        Timer timer = Timer.CreateTimer();
        timer.AddAction(delegate
                            {
                                ScreenshotCamera.Instance.End = BackToSlot;
                                ScreenshotCamera.Instance.TakeScreenshot();
                                 
                            }, 1f);
        timer.StartTimer();
    }

    private void BackToSlot()
    {
        PreloaderLevelName.LoadFromServerOrCache("odissey", 0);
    }

    void Start()
    {
        totalWinFieldLabel.text = UserData.CoinsWonInBonusGame.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
        NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(
            true,
            "bonus/index"
            );
        networkRequestEvent.ResponceReseived += resultProcesser;
        NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);

    }

    private void resultProcesser(JSONNode requestResult)
    {
        // Set before the null check, so after a failed reply clicks pass the init test but stay
        // locked.
        isInited = true;
        if (requestResult == null)
        {
            ExceptionsHandler.BonusGameException("Odissey", 2);
            return;
        }
        
        if (requestResult != null)
        {
            multiplier = requestResult["data"]["win"].AsInt;
            otherMultipliers = new List<int>();
            otherMultipliers.Add(requestResult["data"]["user_status"]["games"]["match"]["multipliers"][0].AsInt);
            otherMultipliers.Add(requestResult["data"]["user_status"]["games"]["match"]["multipliers"][1].AsInt);
            locked = false;
            // For example, 1500 coins with a multiplier of 3 become 4500, already applied before
            // the player picks.
            UserData.CoinsWonInBonusGame = multiplier * UserData.CoinsWonInBonusGame;
        }
    }
}
