/*
 * Shows one reward or info popup at a time on the slot screen. A static string queue is polled
 * every 0.1 seconds. When it holds a message, no popup is open and UserData.OnSlotScreen is true,
 * one entry is dequeued and CheckMessageType maps it to a builder. The builder sizes and opens the
 * window, hides the optional parts, then enables and fills only the ones it uses. closePopup
 * reverses the scale tween, and 0.3 seconds later it hides the window and clears isShown, which
 * lets the next queued message through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class popupMessage : MonoBehaviour
{

    public static GameObject popupWindowInstance;
    /// <summary>
    /// Created only by the first Start ever run (guarded by initonce), so later instances share the
    /// same queue and its pending entries.
    /// </summary>
    private static Queue messageQueue;
    /// <summary>
    /// True from activatePopup until delayedClose; while it is true the checker leaves the queue
    /// alone.
    /// </summary>
    public bool isShown = false;
    public float centerX;
    public float centerY;

    private AudioClip[] popupAudioClips;
    public Vector3 drawPos = Vector3.zero;
    public int windowDepth = 350;
    public int sizeX = 400;
    public int sizeY = 400;
    private GameObject BottomButtonSingle;
    private GameObject BottomButtonLabel;
    private GameObject HeaderSprite;
    private GameObject HeaderLabel;
    private GameObject HeaderSpriteLeftImage;
    private GameObject BottomButtonsYesNo;
    private GameObject TopMessageLabel;
    private GameObject CenterFancyLabel;

    private GameObject TopRightLabel;
    private GameObject TopLeftLabel;

    private GameObject LeftCenterSprite;
    private GameObject LeftCenterLabel;
    private GameObject RightCenterSprite;
    private GameObject RightCenterLabel;

    private GameObject CenterBottomLabel;
    private GameObject CenterBottomSum;
    private static popupMessage instance;
    private static bool initonce = false;
    public static popupMessage Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Keeps one instance: a second copy destroys its own game object and returns without replacing
    /// the stored instance.
    /// </summary>
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }

    private void loadPopupSounds()
    {
        // activatePopup picks from the first six of these clips, so the folder must hold at least
        // six.
        popupAudioClips = Resources.LoadAll<AudioClip>("SOUND/PopUp");
    }
    public static void showMessage(string msg)
    {
    }



    void Start()
    {
        if (!initonce)
        {
            messageQueue = new Queue();
        }
        initonce = true;
        loadPopupSounds();   
        transform.localPosition = drawPos;
        GetComponent<UISprite>().depth = windowDepth;
        // Runs before the window is deactivated because GameObject.Find only returns active
        // objects; deactivating first would leave these part references null.
        initInnerObjects();
        popupWindowInstance = this.gameObject;
        popupWindowInstance.SetActive(false);
        InvokeRepeating("messageChecker", 0.1f, 0.1f);



    }
    void initInnerObjects()
    {
        BottomButtonSingle = GameObject.Find("PopUpTakeRewardBtn");
        BottomButtonLabel = GameObject.Find("BottomButtonLabel");
        HeaderSprite = GameObject.Find("popupTopSprite");
        HeaderLabel = GameObject.Find("popupTopLabel");

        TopMessageLabel = GameObject.Find("topMessageLabel");
        CenterFancyLabel = GameObject.Find("popupcenterFancyLabel");

        TopRightLabel = GameObject.Find("popupTopRightLabel");
        TopLeftLabel = GameObject.Find("popupTopLeftLabel");

        LeftCenterSprite = GameObject.Find("popupLeftCenterSprite");
        LeftCenterLabel = GameObject.Find("popupLeftCenterLabel");

        RightCenterSprite = GameObject.Find("popupRightCenterSprite");
        RightCenterLabel = GameObject.Find("popupRightCenterLabel");

        CenterBottomLabel = GameObject.Find("popupCenterBottomLabel");
        CenterBottomSum = GameObject.Find("popupCenterBottomSum");
        HeaderSpriteLeftImage = GameObject.Find("popupTopSpriteLeftImage");
    }
    void hideAllObjects()
    {

        TopMessageLabel.SetActive(false);
        HeaderSpriteLeftImage.SetActive(false);
        CenterFancyLabel.SetActive(false);

        TopRightLabel.SetActive(false);
        TopLeftLabel.SetActive(false);

        LeftCenterSprite.SetActive(false);
        LeftCenterLabel.SetActive(false);

        RightCenterSprite.SetActive(false);
        RightCenterLabel.SetActive(false);

        CenterBottomLabel.SetActive(false);
        CenterBottomSum.SetActive(false);
    }
    void messageChecker()       
    {
        if (messageQueue == null) return;
        if (messageQueue.Count != 0 && !isShown && UserData.OnSlotScreen == true)
        {
            DebugConsole.Log("MESSAGE REMOVED FROM QUEUE!");
            // Only one message is taken per tick; the rest wait until this one is closed and
            // isShown is false again.
            CheckMessageType((string)messageQueue.Dequeue());
        }
    } 
   
   void CheckMessageType (string msg)
    {
        // "test" only logs and unknown strings are logged and dropped, so neither opens a window
        // or sets isShown.
        switch (msg)
        {
            case "test":
                DebugConsole.Log("Showing test message!");
                break;
            case "FacebookConnect":
                messageFacebookConnect();
                break;
            case "FreeSpinsOver":
                messageFreeSpinsOver();
                break;
            case "LevelUp":
                messageLevelUp();
                break;
            case "BonusGameEnd":
                bonusGameOver();
                break;
            case "Paytable":
                paytableShow();
                break;
            default:
                DebugConsole.Log("Unknown message");
                break;
        }
    }
    



    void paytableShow()
    {
        activatePopup(600, 600);
    }







    /// <summary>
    /// The 0.3 second delay gives the reversed scale tween time to play before the window is
    /// deactivated.
    /// </summary>
    public void closePopup()
    {
        popupWindowInstance.GetComponent<TweenScale>().PlayReverse();
        Invoke("delayedClose", 0.3f);
    }

    void delayedClose()
    {
        popupWindowInstance.SetActive(false);
        isShown = false;
        ScreenEffects.tintRestoreBG();
    }
    /// <summary>
    /// The defaults give a 500 by 500 window. The window is activated before hideAllObjects, so
    /// every builder calls this first and enables its own parts afterwards. The header, header
    /// label and single button are not hidden here, and each builder sets them itself.
    /// </summary>
    void activatePopup(int x = 500, int y = 500)
    {
        isShown = true;
        popupWindowInstance.GetComponent<UISprite>().SetRect(centerX, centerY, x, y);
        transform.localPosition = drawPos;
        popupWindowInstance.GetComponent<TweenScale>().PlayForward();
        popupWindowInstance.SetActive(true);
        hideAllObjects();
        // Random.Range with ints excludes the upper bound, so one of clips 0 to 5 is played.
        GetComponent<AudioSource>().clip = popupAudioClips[Random.Range(0, 6)];
        GetComponent<AudioSource>().Play();

    }
    /// <summary>
    /// The same colour goes to both gradient ends and to the effect colour, so the text gets one
    /// flat tint with a matching effect.
    /// </summary>
    void setFancyCenterText(string ftext, Color fcolor)
    {
        CenterFancyLabel.SetActive(true);
        CenterFancyLabel.GetComponent<UILabel>().text = ftext;
        CenterFancyLabel.GetComponent<UILabel>().gradientBottom = fcolor;
        CenterFancyLabel.GetComponent<UILabel>().gradientTop = fcolor;
        CenterFancyLabel.GetComponent<UILabel>().effectColor = fcolor;
    }
    /// <summary>
    /// A fontsize of 0 keeps the label's current size; any other value replaces it.
    /// </summary>
    void setSimpleLabelText(GameObject labelobject, string labeltext, int fontsize = 0)
    {
        labelobject.SetActive(true);
        labelobject.GetComponent<UILabel>().text = labeltext;
        if (fontsize != 0) labelobject.GetComponent<UILabel>().fontSize = fontsize;
    }
    void setHeader(string headerColor, string headerLabel)
    {
        HeaderSprite.SetActive(true);
        HeaderLabel.SetActive(true);
        HeaderSprite.GetComponent<UISprite>().spriteName = headerColor;
        HeaderLabel.GetComponent<UILabel>().text = headerLabel;
    }
    void setConfirmSingleButton(string labeltext, string spritename = "Button Share")
    {
        BottomButtonSingle.SetActive(true);
        BottomButtonLabel.SetActive(true);
        BottomButtonSingle.GetComponent<UISprite>().spriteName = spritename;
        BottomButtonLabel.GetComponent<UILabel>().text = labeltext;
    }
    void setHeaderLeftImage(string spritename)   // small image at the left of popup
    {
        HeaderSpriteLeftImage.SetActive(true);
        HeaderSpriteLeftImage.GetComponent<UISprite>().spriteName = spritename;
    }

    void messageFacebookConnect()  //All messages are generated here. This is kinda ugly, but works
    {
        activatePopup(600, 350);
        setHeader("HeaderBlue", "FACEBOOK CONNECT");
        setConfirmSingleButton("FB Connect", "FBConnectBTN");
        setSimpleLabelText(TopMessageLabel, "CONNECT TO FACEBOOK AND GET");
        setFancyCenterText("5000 COINS", Color.green);
    }
    void messageFreeSpinsOver()  
    {
        activatePopup(600, 350);
        setHeader("HeaderYellow", "CONGRATULATIONS!");
        setConfirmSingleButton("Okay", "Button Share");
        setSimpleLabelText(TopMessageLabel, "YOU COMPLETED THE");
        setFancyCenterText("FREE SPINS!", Color.magenta);
        setSimpleLabelText(CenterBottomLabel, "YOU WIN");
        // Shows UserData.EarnedOnFreeSpins as it stands; unlike bonusGameOver, this builder does
        // not reset it.
        setSimpleLabelText(CenterBottomSum, UserData.EarnedOnFreeSpins.ToString()+" Balance total");

    }

    void messageLevelUp()   
    {
        activatePopup(500, 300);
        setHeader("HeaderBlue", "LEVEL UP!");
        setConfirmSingleButton("COLLECT", "Button Share");
        setSimpleLabelText(TopMessageLabel, "YOUR REWARDS");
        setSimpleLabelText(TopRightLabel, "COINS\nREWARD");
        setSimpleLabelText(TopLeftLabel, "MAX BET\nAMOUNT");
        // The coin reward text is fixed at 100 and drawn at font size 45, while the max bet on the
        // left comes from UserData.Maxbet.
        setSimpleLabelText(RightCenterLabel, "100 \nCOINS", 45);
        LeftCenterSprite.SetActive(true);
        setSimpleLabelText(LeftCenterLabel, UserData.Maxbet.ToString());
        setHeaderLeftImage("starLevel");
    }
    void bonusGameOver()
    {
        activatePopup(600, 350);
        setHeader("HeaderYellow", "CONGRATULATIONS!");
        setConfirmSingleButton("SHARE $+99", "Button Share");
        setSimpleLabelText(TopMessageLabel, "YOU COMPLETED THE");
        setFancyCenterText("BONUS GAME!", Color.green);
        setSimpleLabelText(CenterBottomLabel, "YOU WIN");
        // The won amount is shown and then set to 0, so it is reported once; touchDetectBonus
        // fills it from the running bonus total.
        setSimpleLabelText(CenterBottomSum, UserData.CoinsWonInBonusGame.ToString() + " Balance");
        UserData.CoinsWonInBonusGame = 0;
    }
}
