/*
 * Polls each frame until PopupsContainerInitialized and FontsControllerInitialized have both been
 * set and StartScreen.Instance exists. It then loads saved user data, picks a language on first
 * run, and executes the start-screen localizer and the start screen.
 */
using UnityEngine;

public class ResourceInitializer : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake.
	/// </summary>
	public static ResourceInitializer Instance=null;
	public static bool Initialized=false;
	public bool PopupsContainerInitialized=false;
	public bool FontsControllerInitialized=false;
	public bool IsInitialized()
	{
		if(
				PopupsContainerInitialized&&
				FontsControllerInitialized
		)
		{
			return true;
		}
		return false;
	}
	void Awake()
	{
		Instance = this;
	}
	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(!Initialized&& IsInitialized()&&StartScreen.Instance!=null)
		{
			bool userDataLoaded = UserData.LoadUserData ();

			// Uses the system language when it is supported and English otherwise.
			if (!userDataLoaded) {//Нет сейвов на устройстве нужно определить язык для первого запуска
								UserData.LoginType = UserData.LoginTypes.None;
								UserData.FirstTimeLoad = true;
								LanguageSettigs language = LocalizationSettings.FindBySystemLanguage (Application.systemLanguage);
								if (language != null) {
										LocalizationSettings.CurrentLanguage = language;
								} else {
										LocalizationSettings.CurrentLanguage = LocalizationSettings.FindByLanguage (Language.Eng);
								}
						}

			// Static and set before the Execute calls, so this block runs once per application
			// run.
			Initialized=true;
			StartScreenLocalizer.Instance.Execute ();
			StartScreen.Instance.Execute ();
		}
	}
}
