/*
 * Shows the periodic lobby bonus. Every frame the remaining UserData.BonusTimer seconds are drawn
 * as hh:mm:ss, and once a second timeCounter swaps the timer for the collect button when the timer
 * reaches zero. Collecting sends bonus/getPeriodic. A successful reply stores the nonce, the bonus
 * and the new timer and plays the coin effects, and two seconds later UpdateBonusSum adds the
 * bonus to the balance.
 */
using System;
using SimpleJSON;
using TMPro;
using UnityEngine;
public class TimeBonus : MonoBehaviour
{
    //Class for Time Bonus object in the Lobby.
    //The script is used for enabling and disabling the collection of the reward, it contains all the data for the time and also all the numbers being collected

    public Lobby Lobby;

    public TextMeshProUGUI TimeRemaining;

    public bool IsCollectable;

    private Time bonusTime;

    public GameObject CollectNow;

    public GameObject TimerContainer;

    public TextMeshProUGUI CoinsBalance;

    public GameObject CoinsCollectedAddition;

    public GameObject CoinStream;

    public GameObject CoinBalanceGlow;

    public GameObject CollectNowGlow;

    private int minutes;

    private int seconds;

    private void Start()
    {
        // Keeps the collect button hidden until the first timeCounter call one second later. The
        // name string passed to InvokeRepeating must match that method.
        this.SetCollectableState(false);
        this.bonusTime = new Time();
        this.minutes = 59;
        this.seconds = 59;
        this.InvokeRepeating("timeCounter", 1f, 1f);
    }

    private void Update()
    {
        TimeSpan t = TimeSpan.FromSeconds((double)UserData.BonusTimer);
        // For example, 3725 seconds gives 01:02:05.
        string text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
        if (this.TimeRemaining != null)
        {
            this.TimeRemaining.text = text;
        }
    }

    public void CollectBonusClick()
    {
        // For an int, below 1 matches timeCounter's zero-or-less test.
        if (UserData.BonusTimer < 1)
        {
            NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "bonus/getPeriodic", new string[] { string.Empty });
            networkRequestEvent.ResponceReseived += this.CollectBonusHandler;
            NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
        }
    }

    private void SetCollectableState(bool isCollectable)
    {
        this.CollectNowGlow.gameObject.SetActive(isCollectable);
        this.CollectNow.gameObject.SetActive(isCollectable);
        this.TimerContainer.gameObject.SetActive(!isCollectable);
    }

    public void timeCounter()
    {
        if (UserData.BonusTimer <= 0)
        {
            // Negative timers are reset to zero before the button appears.
            UserData.BonusTimer = 0;
            this.SetCollectableState(true);
        }
        else
        {
            this.SetCollectableState(false);
        }
    }

    public void UpdateBonusSum()
    {
        // Runs two seconds after a successful collect, so the coin stream plays before the balance
        // changes. It then hides the stream and the +amount and lights the balance glow.
        UserData.Balance += UserData.BonusCoinsCollected;
        this.CoinsCollectedAddition.SetActive(false);
        this.CoinStream.SetActive(false);
        this.CoinBalanceGlow.SetActive(true);
    }

    public void CollectBonusHandler(JSONNode N)
    {
        // A failed reply changes nothing, so timeCounter keeps the collect button up.
        if (N["success"].AsBool)
        {
            UserData.Nonce = (string)N["nonce"];
            UserData.BonusCoinsCollected = N["data"]["bonus"].AsInt;
            base.Invoke("UpdateBonusSum", 2f);
            this.SetCollectableState(false);
            // The server's remaining time restarts the countdown, and the next timeCounter tick
            // keeps the timer visible.
            UserData.BonusTimer = N["data"]["user_status"]["bonuses"]["periodic"]["time_left"].AsInt;
            Debug.Log("new timer!" + UserData.BonusTimer.ToString());
            this.CoinStream.SetActive(true);
            this.CoinsCollectedAddition.SetActive(true);
            this.CoinsCollectedAddition.GetComponent<TextMeshProUGUI>().text = "+" + UserData.BonusCoinsCollected.ToString();
        }
    }
}
