using System;
using UnityEngine;

public static class PreloaderLevelName
{
    /// <summary>
    /// This is just level name string
    /// </summary>
    public static string LevelName = string.Empty;
    public static string LastLoadedLevel = string.Empty;


    /// <summary>
    /// The URL that should be loaded
    /// </summary>
	public static string URL = string.Empty;
	public static bool LoadFromServer;
	public static AssetBundle AB;

    /// <summary>
    /// PreloaderImageGO is a Game Object, which became preloaders background
    /// </summary>
    public static GameObject PreloaderImageGO;


    /// <summary>
    /// This is versioning for slot in Bundle
    /// </summary>
    public static string PreloaderLoadedURL;
    public static int PreloaderLoadedVersion;
    /// <summary>
    /// This makes "Slot1"   - > StreamedResourcesURL + "Slot1/Slot1_scene_ios.unity3d" and opens the preloader
    /// </summary>
    /// <param name="levelname"></param>
    /// <param name="quality"></param>
    public static void BundleLevelName(string levelname, int quality = 1, int bonusgame = 0)
    {
        LoadFromServer = true;

        URL = GetUrlByLevelName(levelname, bonusgame);

        if (!UserData.IsLoginPagePresent)
        {
            Application.LoadLevel("Preloader");
        }
        else
        {
            Application.LoadLevel("PreloaderPage");
        }

    }

	public static void LoadFromServerOrCache(string levelname, int bonusgame = 0, bool visible = false,bool canvasPreloader = false,bool defaultpreloader = false)
	{
		LevelName = levelname;
        URL = GetUrlByLevelName(levelname, bonusgame);
		if(bonusgame!=0){

			LevelName = levelname+"BonusGame"+bonusgame;
		}
        if (levelname == "risk_game_new")
        {
            Application.LoadLevel("risk_game_new");
            return;
        }
        if (defaultpreloader)
        {
            Application.LoadLevel("PreloaderPage");
            return;
        }
        if (canvasPreloader)
        {
            Application.LoadLevel("HiddenPreloaderPage");
            return;
        }
		if (visible)
		{
            Application.LoadLevel("PreloaderPage");
		}
		else
		{
			Application.LoadLevel("HiddenPreloaderPage");
		}
	}

    public static string GetUrlByLevelName(string levelname, int bonusgame = 0)
    {
        string URL;
        if (levelname == "risk_game_new" || levelname == "wheel_of_fortune")
        {
             URL = UserData.StreamedResourcesURL + levelname + ".unity3d";
             return URL;
        }
        URL = UserData.StreamedResourcesURL + levelname + "/" + levelname + "_scene_ios.unity3d";

        if (bonusgame!=0){
            URL = UserData.StreamedResourcesURL + levelname + "/" + levelname + "_bonus_game_"+bonusgame+".unity3d";
        }

        return URL;
    }
}
