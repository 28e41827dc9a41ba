/*
 * Fills the lobby's social panel and runs its invite and gift dialogs. When the player is logged
 * in, Start asks the Graph API for up to 20 friends. The callback stores them in the static
 * Friends list and hands friend i to the pre-placed tile UserIcons[i], which loads its own name
 * and picture. Invite and gift clicks open a Facebook request dialog with no preset recipients,
 * and each callback queues one social/invoice request per chosen id. ToggleSPState slides the
 * panel, the coins and bonus area and the toggle button in or out together.
 */
using System;
using System.Collections.Generic;
using Facebook;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SocialPanel : MonoBehaviour
{
    public ScrollRect FriendsScrollRect;

    public RectTransform FriendsPanel;

    public Animation ShowHide;

    public Animation CoinsAndBonusHide;

    public Animation SocialPanelBtn;

    /// <summary>
    /// Tiles are filled by index, so each one needs a SocialFriendAvatar component.
    /// </summary>
    public List<GameObject> UserIcons;

    /// <summary>
    /// True while the panel is shown; ToggleSPState flips it after choosing the animation
    /// direction.
    /// </summary>
    public bool PanelActive = true;

    /// <summary>
    /// Shared across instances and replaced on every successful friends callback. Each entry is
    /// cast to a dictionary holding "id" and "name" strings.
    /// </summary>
    public static List<object> Friends = null;

    //Manages the social panel: friends list, invites and gifts.

    private bool rightHolding;

    private bool leftHolding;

    /// <summary>
    /// Number of recipients the last dialog returned.
    /// </summary>
    private int _totalfriendschosen;

    private void Start()
    {
        if (FB.IsLoggedIn)
        {
            this.GetFriendsList();
        }
    }

    public void GiftsClick()
    {
        PopupsManager.ShowGiftsPopup();
    }

    public void InviteFriendsClick()
    {
        var lobbyGui = FindObjectOfType<LobbyGui>();
        // Paired with the DeactivateAll(true, ...) call in LogCallback, which runs when the dialog
        // closes.
        lobbyGui.DeactivateAll(false, UserData.GetCurrentMethod());
        FacebookDelegate log = LogCallback;
        FB.AppRequest("Check out this game!", null, null, null, null, string.Empty, string.Empty, log);
    }

    private void LogCallback(FBResult result)
    {
        var lobbyGui = FindObjectOfType<LobbyGui>();
        lobbyGui.DeactivateAll(true, UserData.GetCurrentMethod());
        Debug.Log("FB invite callback, result:" + result.Text);
        DebugConsole.Log(result.Text);
        JSONNode jsonnode = JSON.Parse(result.Text);
        DebugConsole.LogError("Logging invited friend IDs!");
        // The "to" array lists the ids the player picked. The quotes left by ToString are stripped
        // before each id goes into an ext_id parameter.
        for (int i = 0; i < jsonnode["to"].Count; i++)
        {
            DebugConsole.Log("Invited Friend ID: " + jsonnode["to"][i].ToString().Replace("\"", string.Empty));
            NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "social/invoice", new string[] { "ext_id=" + jsonnode["to"][i].ToString().Replace("\"", string.Empty) });
            networkRequestEvent.ResponceReseived += this.ResultProcesser1;
            NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
        }
        this._totalfriendschosen= jsonnode["to"].Count;
    }

    public void ResultProcesser1(JSONNode requestResult)
    {
        var lobbyGui = FindObjectOfType<LobbyGui>();
        // Runs once per queued request and repeats the same call that LogCallback already made.
        lobbyGui.DeactivateAll(true, UserData.GetCurrentMethod());
    }

    public void ToggleSPState()
    {
        // Hiding plays each clip forward from its start. Showing starts each clip at its end with
        // speed -1, so one clip serves both directions.
        if (this.PanelActive)
        {
            this.ShowHide.GetComponent<Animation>()["SocialPanelHide"].normalizedTime = 0f;
            this.ShowHide.GetComponent<Animation>()["SocialPanelHide"].speed = 1f;
            this.CoinsAndBonusHide.GetComponent<Animation>()["CoinsAndBonusHide"].normalizedTime = 0f;
            this.CoinsAndBonusHide.GetComponent<Animation>()["CoinsAndBonusHide"].speed = 1f;
            this.SocialPanelBtn.GetComponent<Animation>()["SocialPanelHideBtn"].normalizedTime = 0f;
            this.SocialPanelBtn.GetComponent<Animation>()["SocialPanelHideBtn"].speed = 1f;
            this.PanelActive = false;
        }
        else
        {
            this.ShowHide.GetComponent<Animation>()["SocialPanelHide"].normalizedTime = 1f;
            this.ShowHide.GetComponent<Animation>()["SocialPanelHide"].speed = -1f;
            this.CoinsAndBonusHide.GetComponent<Animation>()["CoinsAndBonusHide"].normalizedTime = 1f;
            this.CoinsAndBonusHide.GetComponent<Animation>()["CoinsAndBonusHide"].speed = -1f;
            this.SocialPanelBtn.GetComponent<Animation>()["SocialPanelHideBtn"].normalizedTime = 1f;
            this.SocialPanelBtn.GetComponent<Animation>()["SocialPanelHideBtn"].speed = -1f;
            this.PanelActive = true;
        }
        this.ShowHide.Play("SocialPanelHide");
        this.CoinsAndBonusHide.Play("CoinsAndBonusHide");
        this.SocialPanelBtn.Play("SocialPanelHideBtn");
    }

    public void ScrollRight()
    {
        this.rightHolding = true;
        // Shifts the content one step of 260 units to the left, revealing tiles on the right; an x
        // of 0 becomes -260.
        this.FriendsPanel.localPosition = new Vector3(this.FriendsPanel.localPosition.x - 260f, this.FriendsPanel.localPosition.y, this.FriendsPanel.localPosition.z);
    }

    public void ScrollLeft()
    {
        this.leftHolding = true;
        this.FriendsPanel.localPosition = new Vector3(this.FriendsPanel.localPosition.x + 260f, this.FriendsPanel.localPosition.y, this.FriendsPanel.localPosition.z);
    }

    private void Update()
    {
    }

    public void SendGiftClick()
    {
        FacebookDelegate log = InviteCallback;
        // Follows the same flow as the invite: the player picks recipients in the dialog, and
        // InviteCallback queues social/invoice requests for them.
        FB.AppRequest("You have been gifted a goin chest!", null, null, null, null, string.Empty, string.Empty, log);
    }

    private void InviteCallback(FBResult result)
    {
        DebugConsole.Log("FB invite callback");
        DebugConsole.Log(result.Text);
        JSONNode jsonnode = JSON.Parse(result.Text);
        DebugConsole.LogError("Logging invited friend IDs!");
        for (int i = 0; i < jsonnode["to"].Count; i++)
        {
            DebugConsole.Log("Invited Friend ID: " + jsonnode["to"][i].ToString().Replace("\"", string.Empty));
            NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "social/invoice", new string[] { "ext_id=" + jsonnode["to"][i].ToString().Replace("\"", string.Empty) });
            networkRequestEvent.ResponceReseived += this.ResultProcesser1;
            NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
        }
        this._totalfriendschosen = jsonnode["to"].Count;
    }

    private void GetFriendsList()
    {
        // Field expansion returns the friends edge in one call, capped at 20 entries.
        FB.API("/me?fields=friends.limit(20)", HttpMethod.GET, new FacebookDelegate(this.FriendsListCallback), null);
    }

    private void FriendsListCallback(FBResult result)
    {
        DebugConsole.Log("APICallback");
        if (result.Error != null)
        {
            DebugConsole.LogError(result.Error);
            // On error the same request is sent again, and this callback waits for its reply.
            FB.API("/me?fields=friends.limit(20)", HttpMethod.GET, new FacebookDelegate(this.FriendsListCallback), null);
            return;
        }
        SocialPanel.Friends = Util.DeserializeJSONFriends(result.Text);
        int num = 0;
        JSONNode jsonnode = JSON.Parse(result.Text);
        DebugConsole.Log(jsonnode);
        foreach (object current in SocialPanel.Friends)
        {
            this.UserIcons[num].SetActive(true);
            Dictionary<string, object> dictionary = current as Dictionary<string, object>;
            // FBID and UserName are set before LoadUserName, which reads UserName; the picture
            // lookup uses the id directly.
            this.UserIcons[num].gameObject.GetComponent<SocialFriendAvatar>().FBID = (string)dictionary["id"];
            this.UserIcons[num].gameObject.GetComponent<SocialFriendAvatar>().AvatarURL = (string)dictionary["id"];
            this.UserIcons[num].gameObject.GetComponent<SocialFriendAvatar>().UserName = (string)dictionary["name"];
            this.UserIcons[num].gameObject.GetComponent<SocialFriendAvatar>().LoadUserPicture((string)dictionary["id"]);
            this.UserIcons[num].gameObject.GetComponent<SocialFriendAvatar>().LoadUserName();
            num++;
        }
    }
}
