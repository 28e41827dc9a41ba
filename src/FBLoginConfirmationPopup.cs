/*
 * Confirms a Facebook login by showing the player's name and avatar. Start asks the Graph API for
 * id, name and picture. The callback fills in the name and starts LoadAvatar, which downloads the
 * picture into a texture and shows it as a sprite. Both buttons only close the popup.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using UnityEngine.UI;

public class FBLoginConfirmationPopup : PopupBase
{
    public Text Level;
    public Text Coins;
    public Text Boosters;
    public Text AvatarLevel;
    public Text PlayerName;
    public Text PlayerCoins;
    public Image UserAvatar;

    public void YesButton()
    {
        DebugConsole.Log("FB !");
        Hide();
    }

    public void NoButton()
    {
        Hide();
    }

    public void Hide()
    {
        EventDelegate del = new EventDelegate(() =>
        {
            if (GameManager.CurrentDarkBGCanvas != null) GameManager.CurrentDarkBGCanvas.SetActive(false);
            PopupsManager.IsPopupShown = false;
            Destroy(gameObject);
        });
        gameObject.GetComponent<TweenScale>().onFinished.Add(del);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }

    public override void Start()
    {
        base.Start();
        FB.API("me?fields=id,name,picture&type=large", HttpMethod.GET, APICallback2);

    }

    void APICallback2(FBResult result)
    {
        DebugConsole.Log("APICallback");
        // On error nothing is filled in and no avatar is requested.
        if (result.Error != null)
        {
            DebugConsole.LogError(result.Error);
            return;
        }
        var dict = SimpleJSON.JSON.Parse(result.Text);
        DebugConsole.Log(dict);

        // SimpleJSON's ToString returns the value in quotes, so the quotes are stripped from the
        // URL.
        string pictureurl = dict["picture"]["data"]["url"].ToString().Replace("\"", string.Empty);

        // The explicit string cast gives the bare value, so no quotes need stripping here.
        PlayerName.text = (string)dict["name"];

        DebugConsole.Log("URL:" + pictureurl);

        StartCoroutine(LoadAvatar(pictureurl));

    }

    IEnumerator LoadAvatar(string pictureurl)
    {
        WWW url = new WWW(pictureurl);
        Texture2D textFb2;
        textFb2 = new Texture2D(56, 56, TextureFormat.DXT1, false);
        yield return url;
        url.LoadImageIntoTexture(textFb2);
        url.Dispose();
        // Only the 50 by 50 area at the texture's origin becomes the sprite, with its pivot at the
        // bottom-left corner.
        Sprite avatarSprite = Sprite.Create(textFb2, new Rect(0, 0, 50, 50), new Vector2(0, 0), 100);
        UserAvatar.sprite = avatarSprite;
        yield return false;
    }
}
