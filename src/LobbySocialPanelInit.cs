/*
 * Fills the lobby's friend strip from Facebook when the user is logged in. Start asks the Graph
 * API for up to five friends. APICallback2 then gives each of the first four a SocialFriendAvatar
 * with the friend's id and name and starts loading the picture and name.
 */
using System.Collections.Generic;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LobbySocialPanelInit : MonoBehaviour
{
    public List<GameObject> UserNameLabels;
    public List<GameObject> UserIcons;
    public List<GameObject> UserAvatars;
    public int GiftsCount;

    public int FriendNum;

    public bool fbpanelactive;

    public Button GiftsPopupButton;

	// Use this for initialization
	void Start () {
        if (FB.IsLoggedIn)
        {
            ApiRequestTest2();
        }
	}

    private void CheckIfConnected()
    {     


    }

    private void ApiRequestTest()
    {
        FB.API("/me?fields=invitable_friends.limit(5)", Facebook.HttpMethod.GET, APICallback);
    }

    private void APICallback(FBResult result)
    {
    }

    private void ApiRequestTest2()
    {
        FB.API("/me?fields=friends.limit(5)", Facebook.HttpMethod.GET, APICallback2);
    }

    private void APICallback2(FBResult result)
    {
        DebugConsole.Log("APICallback");
        if (result.Error != null)
        {
            DebugConsole.LogError(result.Error);
            // Let's just try again
            FB.API("/me?fields=friends.limit(5)", Facebook.HttpMethod.GET, APICallback);
            return;
        }

        fbpanelactive = true;

        // The friends come from Util.DeserializeJSONFriends; the JSONNode parsed below only feeds
        // the log.
        List<object> friendsDict = Util.DeserializeJSONFriends(result.Text);

        

        int i = 0;

        JSONNode jsonNode = JSONNode.Parse(result.Text);
        DebugConsole.Log(jsonNode);

        foreach (var friend in friendsDict)
        {
            UserIcons[i].SetActive(true);
            var dictionary = friend as Dictionary<string, object>;

            UserIcons[i].gameObject.GetComponent<SocialFriendAvatar>().AvatarURL = (string)dictionary["id"];

            // set a name
            UserIcons[i].gameObject.GetComponent<SocialFriendAvatar>().UserName = (string)dictionary["name"];

            UserIcons[i].gameObject.GetComponent<SocialFriendAvatar>().LoadUserPicture((string)dictionary["id"]);
            UserIcons[i].gameObject.GetComponent<SocialFriendAvatar>().LoadUserName();
            i++;
            // At most four icons are filled even though the request allows five, so UserIcons
            // needs at least four entries.
            if (i == 4)
            {
             
                break;
            }

        }
    }

    public void NextPageClick()
    {
    }

    public void PrevPageClick()
    {
    }

    public void SendGiftClick(GameObject label)
    {
        label.GetComponent<UILabel>().text = "THANKS!";
    }

    public void ShowGiftsPopup()
    {
        PopupsManager.ShowGiftsPopup();
    }

    /// <summary>
    /// Stores how many gifts the reply's data list holds; a null reply is reported through
    /// ExceptionsHandler.GiftException instead.
    /// </summary>
    private void GiftListCallback(JSONNode requestResult)
    {
        if (requestResult == null)
        {
            ExceptionsHandler.GiftException();
            return;
        }

        int count = requestResult["data"].Count;
        GiftsCount = count;
    }
}
