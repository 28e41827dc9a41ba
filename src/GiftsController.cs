/*
 * Drives the gifts popup, which has two tabs: one sends gifts to friends picked in a Facebook app
 * request, and one lists and collects gifts received. Each server call goes through
 * NetworkRequests.GlobalNetQueue as a NetworkRequestEvent, and its ResponceReseived handler gets
 * the parsed JSON. The gift/list reply fills the parallel _senders, _giftTypes and _giftIds
 * arrays. GiftListCallback then matches them against SocialPanel.Friends to fill the GiftsItem
 * rows. Each row later sends its own collect request and calls back through the static Instance to
 * reload the list, so Start must have run before a row's collect click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftsController : PopupBase
{
    public static GiftsController Instance;
    private int _totalfriendschosen = 0;
    /// <summary>
    /// Rebuilt by GiftListCallback; index i in _senders, _giftTypes and _giftIds describes the same
    /// gift, shown in row GiftsItems[i].
    /// </summary>
    private string[] _senders;
    private string[] _giftTypes;
    private int[] _giftIds;

    /// <summary>
    /// Row index passed from the picture request's lambda to ApiPictureCallback, which reads it at
    /// once to choose the row for the avatar.
    /// </summary>
    private int _friendNum;

    /// <summary>
    /// Successful collections counted by CollectEveryGiftCallback; when the count equals
    /// _giftsCount, the collect tab is reopened.
    /// </summary>
    private static int _giftsCounter;
    private static int _giftsCount;

    public GiftsItem[] GiftsItems;
    public GameObject SendGiftTab;
    public GameObject CollectGiftTab;

    public Button SendGiftButton;
    public Button CollectGiftButton;
    public Button SendButton;
    public Button CollectThemAll;
    public Button Close;

    public void SendGiftButtonClick()
    {
        SendGiftTab.SetActive(true);
        CollectGiftTab.SetActive(false);
    }

    public void CollectGiftButtonClick()
    {
        Debug.LogError("CollectGiftButtonClick");
        SendGiftTab.SetActive(false);
        CollectGiftTab.SetActive(true);
        // Opening the tab always asks the server again, so the rows match the server's current
        // list.
        var ne = new NetworkRequestEvent(true, "gift/list");
        ne.ResponceReseived += GiftListCallback; 
        NetworkRequests.GlobalNetQueue.AddEvent(ne);
    }

    public void SendButtonClick()
    {
        // The dialog's reply goes to SendCallback, which turns each chosen recipient into a
        // gift/send request.
        FB.AppRequest("Check out this game!", null, null, null, null, string.Empty, string.Empty, SendCallback);
    }

    public void CollectThemAllClick()
    {
        SendGiftTab.SetActive(false);
        CollectGiftTab.SetActive(true);
        var ne = new NetworkRequestEvent(true, "gift/getAll");
        ne.ResponceReseived += CollectThemAllCallback;
        NetworkRequests.GlobalNetQueue.AddEvent(ne);
    }

    public void CloseClick()
    {
        // Hiding the popup, clearing the shared popup flag and dark background, and destroying the
        // object all wait until the reverse scale tween finishes, so the closing animation can
        // play.
        EventDelegate ed = new EventDelegate(()=>
        {
            gameObject.SetActive(false);
            PopupsManager.IsPopupShown = false;
            if (GameManager.CurrentDarkBGCanvas != null)
            {
                GameManager.CurrentDarkBGCanvas.SetActive(false);
            }
            Destroy(gameObject);
        });

        gameObject.GetComponent<TweenScale>().onFinished.Add(ed);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }


    // Use this for initialization
    public override void Start()
    {
        // The first gift/list request goes out right away, so the collect tab has data before it
        // is opened.
        base.Start();
        Instance = this;
        SendGiftButton.onClick.AddListener(SendGiftButtonClick);
        CollectGiftButton.onClick.AddListener(CollectGiftButtonClick);
        SendButton.onClick.AddListener(SendButtonClick);
        CollectThemAll.onClick.AddListener(CollectThemAllClick);
        Close.onClick.AddListener(CloseClick);

        var ne = new NetworkRequestEvent(true, "gift/list");
        ne.ResponceReseived += GiftListCallback;
        NetworkRequests.GlobalNetQueue.AddEvent(ne);
    }
	
	// Update is called once per frame
    public override void Update()
    {

    }

    private void SendCallback(FBResult result)
    {
        DebugConsole.LogWarning("Callback");
        DebugConsole.LogWarning(result.Text);

        if (result.Error != null)
        {
            DebugConsole.LogError(result.Error);
            return;
        }

        // A reply that does not parse ends the method with no gift sent.
        JSONNode json = JSON.Parse(result.Text);
        if (json == null)
        {
            return;
        }

        // The "to" array holds the ids of the chosen recipients; each non-empty id gets its own
        // gift/send request, and the empty handler ignores the replies.
        var recipients = json["to"];
        for (int i = 0; i < recipients.Count; i++)
        {
            var userid = (string)recipients[i];
            if (string.IsNullOrEmpty(userid))
            {
                continue;
            }

            var ne = new NetworkRequestEvent(true, "gift/send", "user_id=" + userid);
            ne.ResponceReseived += (JSONNode jsn) => { };
            NetworkRequests.GlobalNetQueue.AddEvent(ne);
        }
    }

    private void GiftListCallback(JSONNode requestResult)
    {
        int count = requestResult["data"].Count;
        DebugConsole.LogError("Count = " + count);

        // The arrays are reallocated at the size of the reply's data list, so a new list fully
        // replaces the previous one.
        _senders= new string[count ];
        _giftTypes = new string[count ];
        _giftIds = new int[count ];

        for (int i = 0; i < count; i++)
        {
            _senders[i] = (string)requestResult["data"][i]["sender"];
            _giftTypes[i] = (string)requestResult["data"][i]["sender"];

            // assign uniq gift id 
            int giftid = 1;
            // Picks the smallest id from 1 upward whose key under data has non-empty text and that
            // no earlier entry already took; for example, if entry 0 took 1, entry 1 skips 1 and
            // takes 2 when key "2" has text.
            while (requestResult["data"][giftid.ToString()].ToString().Length == 0 ||
                Enumerable.Contains(_giftIds, giftid))
            {
                giftid++;
            }

            DebugConsole.LogError("GID = " + giftid);


            _giftIds[i] = giftid;
        }

        // Rows past the number of gifts are hidden; if there are more gifts than rows, the extra
        // gifts get no row.
        for (int i = 0; i < GiftsItems.Length; i++)
        {
            if (i < count)
            {
                GiftsItems[i].gameObject.SetActive(true);
            }
            else
            {
                GiftsItems[i].gameObject.SetActive(false);
            }
        }

        _friendNum = 0;
        // A row is filled only when a friend in SocialPanel.Friends has the sender's id; otherwise
        // the row keeps its previous name, ids and avatar.
        foreach (var friend in SocialPanel.Friends)
        {
            var dict = friend as Dictionary<string, object>;
            for (var i = 0; i < count && i < GiftsItems.Length; i++)
            {
                if (dict != null && dict["id"].ToString() == _senders[i])
                {
                    // Upper-cases the name and puts each word on its own line, so "first last"
                    // shows as FIRST above LAST.
                    GiftsItems[i].Name.text = dict["name"].ToString().ToUpper().Replace(" ", "\n");
                    GiftsItems[i].Fid = dict["id"].ToString();
                    GiftsItems[i].Gid = _giftIds[i];
                    // Copies the index so the lambda passes this row's number rather than the loop
                    // variable's later value.
                    var itemIndex = i;
                    FB.API(Util.GetPictureURL((string)dict["id"], 128, 128), Facebook.HttpMethod.GET, r =>
                    {
                        _friendNum = itemIndex;
                        ApiPictureCallback(r);
                    });

                }
            }
        }
    }

    private void ApiPictureCallback(FBResult result)
    {


        if (result.Error != null)
        {
            DebugConsole.LogError(result.Error);
            return;
        }

        JSONNode jsonnode = JSON.Parse(result.Text);

        if (jsonnode["data"]["url"].ToString().Length > 0)
        {
            // The url comes back quoted in the JSON text, so the quotes are stripped before the
            // download starts.
            StartCoroutine(LoadAvatar(_friendNum, jsonnode["data"]["url"].ToString().Replace("\"", string.Empty)));
        }
    }

    private IEnumerator LoadAvatar(int num, string id)
    {
        WWW url = new WWW(id);
        Texture2D textFB2 = new Texture2D(128, 128, TextureFormat.ARGB32, false);


        yield return url;
        url.LoadImageIntoTexture(textFB2);
        url.Dispose();

        Sprite tempSprite = Sprite.Create(textFB2, new Rect(0, 0, 128, 128), new Vector2(0, 0), 100);

        GiftsItems[num].Avatar.sprite = tempSprite;
    }

    private void CloseCallback(JSONNode json)
    {
        if (json == null)
        {
            ExceptionsHandler.GiftException();
            return;
        }

        int count = json["data"].Count;
        DebugConsole.LogError("GiftsCount = " + count);

    }

    private void CollectThemAllCallback(JSONNode requestResult)
    {
        // Each applied gift is worth 50 coins, so 3 applied entries add 150 to the balance before
        // the list is reloaded.
        int GiftsCount = requestResult["data"]["applied"].AsArray.Count;

        UserData.Balance += GiftsCount * 50;

        var ne = new NetworkRequestEvent(true, "gift/list");
        ne.ResponceReseived += GiftListCallback;
        NetworkRequests.GlobalNetQueue.AddEvent(ne);
    }

    private void CollectEveryGiftCallback(JSONNode jsn)
    {
        if (jsn == null)
        {
            ExceptionsHandler.GiftException();
            return;
        }

        // Only a successful reply adds 50 coins and refreshes the lobby coin label, but every
        // reply, failed or not, is then compared with _giftsCount.
        if (jsn["success"].AsBool == true)
        {
            _giftsCounter++;
            UserData.Balance += 50;

            Lobby lobby = FindObjectOfType<Lobby>();
            if (lobby != null)
            {
                lobby.CoinsLabel.text = UserData.Balance.ToString();
            }
        }

        // Reaching the target reopens the collect tab, which requests a fresh list.
        if (_giftsCounter == _giftsCount)
        {
            CollectGiftButtonClick();
        }
    }
}
