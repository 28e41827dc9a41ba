/*
 * Drives one friend tile in the social panel. SocialPanel fills FBID and UserName and then calls
 * LoadUserPicture and LoadUserName. The picture comes from a Graph API lookup whose reply starts a
 * coroutine that downloads the image into CanvasUserPicture. Sending a gift opens a Facebook
 * request dialog aimed at this one friend, and the dialog callback queues one gift/send request
 * per recipient. The server reply stores a timestamp in the shared UserData.FriendCoinSent
 * dictionary and saves it, which Start reads to keep the gift button locked for 24 hours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SocialFriendAvatar : MonoBehaviour
{
    //Class for generating avatars in the social panel of the game

    public UILabel UserNameLabel;

    public UI2DSprite UserPicture;

    public TextMeshProUGUI CanvasUserNameLabel;

    public Image CanvasUserPicture;

    public Button SendGiftBtn;

    public GameObject CoinsObject;

    public string FBID = string.Empty;

    public string AvatarURL = string.Empty;

    public string UserName = string.Empty;

    /// <summary>
    /// Unity calls Start later than the SetActive in SocialPanel, so the FBID assigned right after
    /// activation is already set here. With no entry for this friend the button stays as the scene
    /// set it. An entry 30 hours old unlocks the button and is removed, while one 10 hours old
    /// keeps it locked.
    /// </summary>
    private void Start()
    {
        if (UserData.FriendCoinSent != null && UserData.FriendCoinSent.ContainsKey(this.FBID))
        {
            Debug.Log("Social Panel: " + this.FBID + " contains" + UserData.FriendCoinSent.ContainsKey(this.FBID));
            DateTime time;
            bool result = UserData.FriendCoinSent.TryGetValue(this.FBID, out time);
            if (result)
            {
                TimeSpan ts = DateTime.Now.Subtract(time);
                if (ts.TotalHours >= 24.0)
                {
                    this.UnlockSendGift(true);
                    UserData.FriendCoinSent.Remove(this.FBID);
                }
                else
                {
                    this.UnlockSendGift(false);
                }
            }
        }
    }

    /// <summary>
    /// Button interactivity and the coins badge always change together, and each is skipped when
    /// not assigned.
    /// </summary>
    private void UnlockSendGift(bool flag = false)
    {
        if (this.SendGiftBtn != null)
        {
            this.SendGiftBtn.interactable = flag;
        }
        if (this.CoinsObject != null)
        {
            this.CoinsObject.SetActive(flag);
        }
    }

    public void LoadUserPicture(string id)
    {
        FB.API(Util.GetPictureURL(id, new int?(128), new int?(128), null), HttpMethod.GET, new FacebookDelegate(this.APIPictureCallback), null);
    }

    public void LoadUserName()
    {
        if (this.UserNameLabel != null)
        {
            // Uppercases the name and puts each word on its own line, so "ab cd" shows as "AB"
            // above "CD".
            this.UserNameLabel.text = this.UserName.ToString().ToUpper().Replace(" ", "\n");
        }
        if (this.CanvasUserNameLabel != null)
        {
            this.CanvasUserNameLabel.text = this.UserName.ToString().ToUpper().Replace(" ", "\n");
        }
    }

    private void APIPictureCallback(FBResult result)
    {
        if (result.Error != null)
        {
            DebugConsole.LogError(result.Error);
            return;
        }
        JSONNode jsonnode = JSON.Parse(result.Text);
        // A JSON string node's ToString keeps its quotes, hence the Replace below. Unity's
        // overloaded == makes this null once the tile is destroyed, so no coroutine starts on it.
        if ((jsonnode["data"]["url"].ToString().Length > 0) && (this != null))
        {
            base.StartCoroutine(this.LoadAvatar(0, jsonnode["data"]["url"].ToString().Replace("\"", string.Empty)));
        }
    }

    private IEnumerator LoadAvatar(int num, string id)
    {
        WWW url = new WWW(id);
        Texture2D textFb2 = new Texture2D(128, 128, TextureFormat.ARGB32, false);
        // The download finishes before LoadImageIntoTexture fills the texture. The sprite uses a
        // 128 by 128 rect, a bottom-left pivot and 100 pixels per unit, and only the canvas image
        // receives it.
        yield return url;
        url.LoadImageIntoTexture(textFb2);
        url.Dispose();
        Sprite avatarSprite = Sprite.Create(textFb2, new Rect(0f, 0f, 128f, 128f), new Vector2(0f, 0f), 100f);
        if (this.CanvasUserPicture != null)
        {
            this.CanvasUserPicture.sprite = avatarSprite;
        }
        yield break;
    }

    public void SendGiftToChosenFriend()
    {
        // Level clicks stay off while the dialog is open, and InviteCallback turns them back on.
        Lobby lobby = UnityEngine.Object.FindObjectOfType<Lobby>();
        if (lobby != null)
        {
            lobby.DisableLevelClicks();
        }
        string[] recipient = new string[]
		{
			this.FBID
		};

        FB.AppRequest("Please accept this coin chest as a gift!", recipient, null, null, null, string.Empty, string.Empty, new FacebookDelegate(this.InviteCallback));
    }

    private void InviteCallback(FBResult result)
    {
        DebugConsole.Log("FB invite callback");
        JSONNode jsonnode = JSON.Parse(result.Text);
        LobbyGui lobbyGui = UnityEngine.Object.FindObjectOfType<LobbyGui>();
        Lobby lobby = UnityEngine.Object.FindObjectOfType<Lobby>();
        if (lobbyGui != null)
        {
            // The lobby is restored before the cancel check, so a cancelled dialog still leaves it
            // usable.
            lobbyGui.ActivateAll();
        }
        if (lobby != null)
        {
            lobby.EnableLevelClicks();
        }
        if (jsonnode["cancelled"].AsBool)
        {
            Debug.LogError("Cancelled");
            return;
        }
        Debug.Log("Logging invited friend IDs!");
        for (int i = 0; i < jsonnode["to"].Count; i++)
        {
            DebugConsole.Log("Invited Friend ID: " + jsonnode["to"][i].ToString().Replace("\"", string.Empty));
            // Each chosen id has its quotes stripped and becomes its own gift/send request, whose
            // reply goes to resultProcesser1.
            NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "gift/send", new string[] { "user_id=" + jsonnode["to"][i].ToString().Replace("\"", string.Empty) });
            networkRequestEvent.ResponceReseived += this.resultProcesser1;
            NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
        }
    }

    public void resultProcesser1(JSONNode requestResult)
    {
        var lobby = UnityEngine.Object.FindObjectOfType<Lobby>();
        if (lobby != null)
        {
            lobby.EnableLevelClicks();
        }
        var lobbyGui = UnityEngine.Object.FindObjectOfType<LobbyGui>();
        if (lobbyGui != null)
        {
            lobbyGui.ActivateAll();
        }
        this.UnlockSendGift(false);
        if (UserData.FriendCoinSent != null)
        {
            // Removing first lets Add succeed when a timestamp already exists, since
            // Dictionary.Add throws on a duplicate key.
            UserData.FriendCoinSent.Remove(this.FBID);
            Debug.LogError("adding  " + this.FBID);
            UserData.FriendCoinSent.Add(this.FBID, DateTime.Now);
        }
        else
        {
            Debug.LogError("userData.FriendCoinSent is null");
            UserData.FriendCoinSent = new Dictionary<string, DateTime>();
            UserData.FriendCoinSent.Add(this.FBID, DateTime.Now);
        }
        this.UnlockSendGift(false);
        UserData.SaveUserData(UserData.Uid, string.Empty);
        // The timestamp is stored and saved even when the reply is null, and only after that is
        // the exception handler called.
        if (requestResult == null)
        {
            ExceptionsHandler.FacebookInvoiceException();
        }
    }
}
