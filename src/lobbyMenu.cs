/*
 * Runs the lobby screen. On start it loads local user data and queues a user/status request on the
 * shared network queue. The reply comes back through resultProcesser, which fills the coin, points
 * and level labels and locks or unlocks the stage buttons. The stage handlers set UserData.Lines
 * (and for the demo stage also Stage and Maxlines) before loading a slot scene, so the loaded
 * scene can read them. The options, achievements and shop handlers place their prefabs under the
 * camera found in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class lobbyMenu : MonoBehaviour
{
    Camera cam;   
    private bool loadLevelNow;
    private GameObject preloaderTMP;
    public GameObject CoinsLabel;
    public GameObject PointsLabel;
    public GameObject LevelTag;
    public List<GameObject> Levels;
    public List<GameObject> UserNameLabels;
    public List<GameObject> UserIcons;
    public List<GameObject> UserAvatars;

    // Use this for initialization
    void Start()
    {
        UserData.LoadUserData(string.Empty);
        cam = GameObject.Find("Camera").GetComponent<Camera>();
        NetworkRequestEvent ne = new NetworkRequestEvent(true, "user/status", new string[] { string.Empty });
        ne.ResponceReseived += resultProcesser;                    //callback - when request will be served this object will call resultProcesser(JSONNode); method

        NetworkRequests.GlobalNetQueue.AddEvent(ne);


    }
    /// <summary>
    /// Receives the reply of every request queued here, including both cheat requests. A null reply
    /// goes to the exception handler and nothing changes. Points show as current over needed: 40
    /// points with 100 needed for the next level shows "40/100".
    /// </summary>
    void resultProcesser(JSONNode requestResult)
    {
         if (requestResult == null)
         {
             ExceptionsHandler.UserStatusException();
             return;
         }
        CoinsLabel.GetComponent<UILabel>().text=requestResult["data"]["balance"];
        PointsLabel.GetComponent<UILabel>().text = (string)requestResult["data"]["points"] + "/" + (string)requestResult["data"]["next_level"]["points"];
        LevelTag.GetComponent<UILabel>().text = requestResult["data"]["level"];
        InitLocks(requestResult["data"]["slots"].AsInt);
    }
    /// <summary>
    /// Walks Levels in list order. The first availableStages entries are enabled, white and have
    /// child 0 hidden; every later one is grayed, made non-clickable and has child 0 shown. With 4
    /// levels and availableStages 2, indices 0 and 1 open and 2 and 3 lock, while 0 locks all. Each
    /// entry needs an Image, a Button and at least one child.
    /// </summary>
    void InitLocks(int availableStages)
    {
        DebugConsole.Log("Total stages available: " + availableStages);

        int k = 0;
        foreach (GameObject go in Levels)
        {
            if (k >= availableStages)
            {
                
                go.GetComponent<UnityEngine.UI.Image>().color = Color.gray;
                go.GetComponent<UnityEngine.UI.Button>().interactable = false;
                go.transform.GetChild(0).gameObject.SetActive(true);
            }
            else 
            {
                go.transform.GetChild(0).gameObject.SetActive(false);
                go.GetComponent<UnityEngine.UI.Button>().interactable = true;
                go.GetComponent<UnityEngine.UI.Image>().color = Color.white;
            }
            k++;
        }

    }

    public void levelSelect()
    {
        loadLevelNow = true;
        // loadDemoLevel runs 0.1 seconds later and sets stage, lines and max lines itself before
        // loading the scene.
        Invoke("loadDemoLevel", 0.1f);
        UserData.Lines = 25;
    }
    public void levelOdissey()
    {
        loadLevelNow = true;
        UserData.Lines = 30;
        Application.LoadLevel("Odissey");
    }

    void loadDemoLevel()
    {
        UserData.Stage = 1;
        UserData.Lines = 25;
        UserData.Maxlines = 25;
        Application.LoadLevel("Main_scene_new");
    }


    public void lobbyOptionsClick()
    {
        // Loads the prefab from Resources, parents it to the lobby camera, then sets its world
        // position to the camera's, which overrides the localPosition set just before.
        GameObject na = Instantiate(Resources.Load("UI/Options/OptionsCore")) as GameObject;
        na.transform.parent = cam.gameObject.transform;
        
        na.transform.localPosition = cam.transform.localPosition;
        na.transform.position = cam.transform.position;
    }
    public void lobbyAchivClick()
    {
        GameObject na = Instantiate(Resources.Load("UI/Achivements/AchivementsCore")) as GameObject;
        na.transform.parent = cam.gameObject.transform;

        na.transform.localPosition = cam.transform.localPosition;
        na.transform.position = cam.transform.position;
    }

    public void lobbyShopClick()
    {
        GameObject na = Instantiate(Resources.Load("UI/Shop/StoreCore")) as GameObject;
        na.transform.parent = cam.gameObject.transform;
        na.transform.localPosition = cam.transform.localPosition;
        na.transform.position = cam.transform.position;
    }

    public void showPlaytable()
    {
        
        Application.LoadLevel("Lobby3Dtest");
    }

    public void FBtestInvite()
    {
    }

    public void FBtestGift()
    {
    }

    void ApiRequestTest()
    {
    }


    /// <summary>
    /// Waits across frames for the image at the given URL, loads it into the texture and wraps the
    /// region from 0,0 to 64,64 as a sprite with a bottom-left pivot at 100 pixels per unit. num
    /// must index UserAvatars.
    /// </summary>
    IEnumerator LoadAvatar(int num, string id)
    {

        WWW url = new WWW(id);

        Texture2D textFb2 = new Texture2D(64, 64, TextureFormat.DXT1, false);

        yield return url;
        url.LoadImageIntoTexture(textFb2);
        url.Dispose();
        Sprite avatarSprite = Sprite.Create(textFb2, new Rect(0, 0, 64, 64), new Vector2(0, 0), 100);
        UserAvatars[num].GetComponent<UI2DSprite>().sprite2D = avatarSprite;

        
    }

    public void CheatLevelClick()
    {
        // Queues a level increase and then a fresh user/status. Both replies go to
        // resultProcesser, so the labels and locks show whichever reply is handled last.
        NetworkRequestEvent ne = new NetworkRequestEvent(true, "cheat/increaseLevel", new string[] { string.Empty });
        ne.ResponceReseived += resultProcesser;                    //callback - when request will be served this object will call resultProcesser(JSONNode); method
        NetworkRequests.GlobalNetQueue.AddEvent(ne);
                NetworkRequestEvent ne2 = new NetworkRequestEvent(true, "user/status", new string[] { string.Empty });
                ne2.ResponceReseived += resultProcesser;                    //callback - when request will be served this object will call resultProcesser(JSONNode); method
                NetworkRequests.GlobalNetQueue.AddEvent(ne2);
    }

    public void Level2Click()
    {
        loadLevelNow = true;
        UserData.Lines = 25;
        Application.LoadLevel("Odissey");
    }

    public void Level3Click()
    {
        loadLevelNow = true;
        UserData.Lines = 25;
        Application.LoadLevel("Dinner");
    }
    public void Level4Click()
    {
        loadLevelNow = true;
        UserData.Lines = 25;
        Application.LoadLevel("West");
    }

    public void LevelSelectClick(int levelnum)
    {
        loadLevelNow = true;
        UserData.Lines = 25;
    }
}
