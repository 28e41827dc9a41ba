/*
 * Runs once the server login has succeeded. It initializes the mobile statistics and install
 * tracking, passes them the player's ids and name, and reports a registration event for new
 * accounts and a login event with a session on every login. After one frame it loads the
 * preloader, targeting the lobby or the wheel of fortune.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using LoginPageSpace;

namespace LoginPageSpace
{
    class OnPostLoginEven : GameEvent
    {
        public OnPostLoginEven()
            : base()
        {
        }
        
        public override IEnumerable NextFrame()
		{
            AWSMobileController.Init();

            MATSDK.MATBinding.Init("YOUR_ADVERTISER_ID", "YOUR_CONVERSION_KEY");
            MATSDK.MATBinding.SetPackageName("com.example.slotsgame");
            MATSDK.MATBinding.SetFacebookEventLogging(true, false);
            MATSDK.MATBinding.CheckForDeferredDeeplink();
            MATSDK.MATBinding.AutomateIapEventMeasurement(true);
            MATSDK.MATBinding.SetDebugMode(false);

            // The Facebook id is passed only when the SDK holds one, which is not the case on a
            // Game Center login.
            if(FB.UserId != string.Empty)
            {
                MATSDK.MATBinding.SetFacebookUserId(FB.UserId);
            }
            MATSDK.MATBinding.SetUserId(UserData.Uid.ToString());
            MATSDK.MATBinding.SetUserName(FacebookSlot.Name);

            // IsNew comes from the server's is_new flag that ResultHandler stored.
            if (UserData.IsNew)
            {
                MATSDK.MATBinding.MeasureEvent("registration");
            }

            MATSDK.MATBinding.MeasureEvent("login");
            MATSDK.MATBinding.MeasureSession();

            // One frame passes between the tracking calls and the scene load.
            yield return null;

            LoadPreloader();

			while (IsActive)
			{
				yield return null;
			}
		}

        void LoadPreloader()
        {
            if (LoginPage.Instance.IsTestObject) return;
            PreloaderLevelName.LevelName = "Lobby";
            // A TimeLeft of exactly 0 sends the preloader to wheel_of_fortune instead of Lobby.
            if (DailyBonusController.TimeLeft == 0)
            {
                PreloaderLevelName.LevelName = "wheel_of_fortune";
            }

            Application.LoadLevel("PreloaderPage");
        }
    }
}
