/*
 * Holds the inspector references for an hourly bonus panel. These are the counter container and
 * its UI Text, the collect button and its texts, the coin balance and collected-coins objects, the
 * start and end positions for the timer and button, and a link to the Lobby.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;

public class timeBonus : MonoBehaviour {

    public GameObject CounterContainer;
    public UnityEngine.UI.Text TimeLabel;
    public GameObject CollectBtn;
    public GameObject CollectText;
    public GameObject HourlyText;
    public bool CollectState;
    public GameObject CoinsBalance;
    public GameObject CoinsCollectedAddition;
    int minutes;
    int seconds;
    Time bonusTime;
    UserData userdata;
    string secondsVal;
    string minutesVal;
    public Vector3 StartPosition;
    public Vector3 EndPositionTimer;
    public Vector3 EndPositionButton;
    public Lobby Lobby;



    // Use this for initialization
    void Start () {


    }
    void Show(GameObject go)
    {
        
    }
    void Hide(GameObject go)
    {
        
    }
    public void collectBonusClick()
    {
    
    }
    public void UpdateBonusSum()
    { 

    }
public IEnumerator collectBonusJSONGET_()
    {
        yield return null;
       
    }
    public IEnumerator testJSONGET_()
    {
        yield return null;

    }
    public void timeCounter()
    {

    }
}
