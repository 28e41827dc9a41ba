/*
 * Shows the sale countdown from OffersManager.TimeLeft in a text field, refreshing it once a
 * second while enabled, and hides its own object when the sale has ended or there is none.
 */
using UnityEngine;

using TMPro;
using UnityEngine.UI;

public class SalesTimer : MonoBehaviour
{
    static GameObject _activeSalePopup;
    public TextMeshProUGUI Timer;
	public string TimerFor;
	private Timer _currentTimer;

    void Start()
    {
    }


    private void OnEnable()
    {
        CheckTime();
    }


    private void OnDisable()
    {
		if (_currentTimer != null)
		{
			_currentTimer.StopTimer();
		}
    }

    public void CheckTime()
    {
		string timer = OffersManager.TimeLeft();
		if (timer != "Ended!" && timer != string.Empty)
	    {
		    if (Timer != null)
		    {
			    Timer.text = timer;
		    }
			// Each call schedules one more CheckTime a second later, so the refresh keeps itself
			// going. OnDisable stops only the newest timer.
			_currentTimer = global::Timer.CreateTimer("Timer");
			_currentTimer.AddAction(CheckTime, 1f);
			_currentTimer.StartTimer();
	    }
		else
		{
			if (Timer != null)
			{
				Timer.text = "00:00:00";
			}
			gameObject.SetActive(false);
		}

    }

	public void ShowPromotion()
	{
		PopupsManager.ShowSalePopup(string.Empty);
	}

	public void ShowSpecialSalePromotion()
	{
	}

}
