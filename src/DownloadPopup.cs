/*
 * Asks whether to download a slot, shows its size, and loads the slot through LobbyLevelLoader if
 * the player agrees. Start runs GetSize, which sends an HTTP HEAD request to the slot's download
 * URL and shows Content-Length in megabytes. The choice is kept in IsDownload and acted on only
 * after the closing tween ends.
 */
using System.Collections;
using System.Net;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DownloadPopup : PopupBase
{
	public Image Logo;
	public TextMeshProUGUI Size;

	// Single download
	public LobbyLevelLoader LobbyLevelLoader;
	public int SlotId;
	public bool IsDownload;

	public override void Start()
	{
		base.Start();
		StartCoroutine(GetSize());
	}
	WebRequest _request;
	WebResponse _response;
	public IEnumerator GetSize()
	{
		// Get the download URL of the slot
		string url = PreloaderLevelName.GetUrlByLevelName(SlotManager.SlotNames[SlotId]);

		// Create an HTTP request for the URL.
		_request = HttpWebRequest.Create(url);

		// Send an HTTP HEAD request since we don't
		// need to get the whole file to know its size.
		_request.Method = "HEAD";

		// Issue the request and get the response.
		_request.BeginGetResponse(ar =>
		{
			try { _response = _request.EndGetResponse(ar); }
			catch (WebException) { }
		}, null);

		while (_response == null) yield return null;
		int contentLength;
		// A missing or non-numeric header leaves the size text unchanged.
		if (int.TryParse(_response.Headers.Get("Content-Length"), out contentLength))
		{
			// Bytes become megabytes with two decimals: 5,242,880 / 1024 / 1024 gives "5.00MB".
			Size.text = (contentLength / 1024f / 1024f).ToString("N2") + "MB";
		}
		_response.Close();
	}

	public void DownloadButton()
	{
		IsDownload = true;
		Hide();
	}

	public void LaterButton()
	{
		Hide();
	}

	private bool _isHiding;

	public void Hide()
	{
		if (_isHiding) return;
		_isHiding = true;
		EventDelegate del = new EventDelegate(() =>
		{
			if (GameManager.CurrentDarkBGCanvas != null) GameManager.CurrentDarkBGCanvas.SetActive(false);
			PopupsManager.IsPopupShown = false;
			if (IsDownload)
			{
				LobbyLevelLoader.LoadConditional();
			}
			Destroy(gameObject);
		});
		gameObject.GetComponent<TweenScale>().onFinished.Add(del);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
