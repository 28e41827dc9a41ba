/*
 * Keeps a local server clock in Unix seconds in UserData.CurrentTimeStamp. A status request sets
 * the clock, and Tick advances it once a second while also counting down the bonus timer.
 * FixedUpdate sends the status request only while FirstTimeRequest is false and sets it afterward,
 * and only once a uid and nonce exist outside the login and preloader scenes. The getters turn the
 * stored stamp back into a DateTime.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class GlobalTimer : MonoBehaviour
{
	private void Start()
	{
		// The first tick comes one second after Start, then one every second.
		base.InvokeRepeating("Tick", 1f, 1f);
	}

	public void SendTimeRequest()
	{
		if (UserData.Uid == 0)
		{
			DebugConsole.LogError("Cannot send requests while uid is zero!");
			return;
		}
		if (UserData.IsLoginPagePresent)
		{
			return;
		}
		NetworkRequestEvent networkRequestEvent = new NetworkRequestEvent(true, "system/status", new string[]
		{
			string.Empty
		});
		networkRequestEvent.ResponceReseived += new Action<JSONNode>(GlobalTimer.TimeResultProcesser);
		NetworkRequests.GlobalNetQueue.AddEvent(networkRequestEvent);
	}

	/// <summary>
	/// Reads data.time as Unix seconds, so 1000 becomes 1970-01-01 00:16:40.
	/// </summary>
	public static void TimeResultProcesser(JSONNode json)
	{
		if (json == null)
		{
			Debug.LogError("System status failed. This is not a serious issue.");
			return;
		}
		string value = json["data"]["time"];
		double serverTime = Convert.ToDouble(value);
		UserData.CurrentTimeStamp = (int)serverTime;
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		dateTime = dateTime.AddSeconds(serverTime);
		string str = dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString();
		AWSMobileController.FirstLaunchTime = (int)serverTime;
		Debug.LogError("TIME FROM SERVER! :" + str);
		// Uses version.current when present and otherwise the whole data.version node.
		UserData.RepotredVersion = json["data"]["version"]["current"];
		if (json["data"]["version"]["current"] == null)
		{
			UserData.RepotredVersion = json["data"]["version"];
		}
	}

	public static string GetServerStringTime()
	{
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		dateTime = dateTime.AddSeconds((double)UserData.CurrentTimeStamp);
		return dateTime.ToString("yyyy'-'MM'-'dd HH:mm:ss");
	}

	public static DateTime GetServerDateTime()
	{
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		dateTime = dateTime.AddSeconds((double)UserData.CurrentTimeStamp);
		return dateTime;
	}

	private void Tick()
	{
		if (UserData.BonusTimer > 0)
		{
			UserData.BonusTimer--;
		}
		// A zero stamp means no server time has arrived yet, so the clock stays at zero until the
		// first reply.
		if (UserData.CurrentTimeStamp != 0)
		{
			UserData.CurrentTimeStamp++;
		}
	}

	private void FixedUpdate()
	{
		// Checked on every 140th frame only.
		if (Time.frameCount % 140 == 0 && !UserData.FirstTimeRequest && UserData.Uid != 0 && UserData.Nonce != null && Application.loadedLevelName != UserData.LoginPageName && Application.loadedLevelName != "PreloaderPage")
		{
			this.SendTimeRequest();
			UserData.FirstTimeRequest = true;
		}
	}
}
