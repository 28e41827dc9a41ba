/*
 * Runs a single connectivity probe while the lobby is loading. Start launches an HTTP fetch, its
 * result sets the static InternetAvaliable flag and CheckStatus, and Update destroys the object
 * once CheckStatus is set. Outside lobby loading the object destroys itself at once.
 */
using System;
using System.Collections;
using System.Net;
using UnityEngine;

public class InternetChecker : MonoBehaviour
{
	/// <summary>
	/// Stays true until a probe fails.
	/// </summary>
	public static bool InternetAvaliable = true;

	public bool CheckStatus;

	public HttpWebResponse Response;

	private float _timer = 6f;

	private void InternetIsNotAvailable()
	{
		this.CheckStatus = true;
		DebugConsole.LogWarning("No Internet!");
		if (!Service.IsInternetConnectionPopupPresent)
		{
			Service.IsInternetConnectionPopupPresent = true;
		}
		InternetChecker.InternetAvaliable = false;
	}

	private void InternetAvailable()
	{
		this.CheckStatus = true;
		DebugConsole.Log("Internet is available!");
		InternetChecker.InternetAvaliable = true;
	}

	public void Start()
	{
		if (LobbyLevelLoader.IsLoadingNow)
		{
			base.StartCoroutine(this.Check());
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void Update()
	{
		if (this.CheckStatus)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private IEnumerator Check()
	{
		WWW www = new WWW("http://www.google.com");
		yield return www;
		// Any non-empty error counts as no connection.
		if (www.error == null || www.error == string.Empty)
		{
			this.InternetAvailable();
		}
		else
		{
			this.InternetIsNotAvailable();
		}
	}

	/// <summary>
	/// Callback for an asynchronous HttpWebRequest. Only an OK status marks the connection
	/// available; any other status changes nothing.
	/// </summary>
	private void FinishWebRequest(IAsyncResult result)
	{
		this.Response = ((result.AsyncState as HttpWebRequest).EndGetResponse(result) as HttpWebResponse);
		if (this.Response.StatusCode == HttpStatusCode.OK)
		{
			this.InternetAvailable();
		}
	}
}
