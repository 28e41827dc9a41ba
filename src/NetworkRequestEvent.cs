/*
 * Builds one server API request from a "controller/action" name and "key=value" arguments, then
 * drives it frame by frame until a reply arrives. With Encrypt set, the version and the
 * URL-escaped arguments are joined and AES-encrypted into one data field; otherwise the arguments
 * go as plain fields and only the version is encrypted. SendRequest adds a token field from
 * SlotNetworkManager.GetNextToken and starts a coroutine whose callback stores the reply in _node.
 * NextFrame sends once, then polls _node and acts on success or on the server's message string.
 * IsActive must be true, which StartEvent sets, before NextFrame runs, or nothing is sent.
 */
using System;
using System.Collections;
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public  class NetworkRequestEvent : NetworkEvent 
{	
	private string _requestString;
	private string _postData;
	
	private string _encPostData1;
	
	private string _requestController;
	private string _requestAction;
	
	private JSONNode _node = new JSONNode();
	private bool _isResent;
	
	public bool Encrypt = true;
	
	public NetworkRequestEvent(bool encrypt, string reqName, params string[] args)
	{
		Encrypt = encrypt;
		
		// "user/login" gives controller "user" and action "login"; "user" alone gives action
		// "index". The URL keeps the full name.
		string[] reqParts = reqName.Split('/');
		
		var controller = reqParts[0];
		var action = reqParts.Length == 1 ? "index" : reqParts[1];
		
		_requestAction = action;
		_requestController = controller;
		
		_requestString =  UserData.ServerIP + "api/" + reqName;
		
		if (Encrypt)
		{		
			_postData = "ver=" + WWW.EscapeURL(UserData.BuildVersion);
			// An empty first argument counts as no arguments, so all of them are skipped.
			if (args != null && args.Length > 0 && args[0] != string.Empty)
			{
				foreach (string arg in args)
				{	
					_postData += "&";
					// Only the text after the first '=' is escaped: "name=a b" becomes
					// "name=a%20b". An argument with no '=' is escaped whole.
					string encArg = arg.Substring(0, arg.IndexOf("=", StringComparison.Ordinal) + 1) +
					            WWW.EscapeURL(arg.Substring(arg.IndexOf("=", StringComparison.Ordinal) + 1));
					_postData += encArg;
				}
				
			}
			
			_encPostData1 = "&data=" + WWW.EscapeURL(AES.Encrypt(_postData));
		}
		else 
		{
			_encPostData1 = String.Empty;
			_postData = "&ver=" + WWW.EscapeURL(UserData.BuildVersion);
			if (args != null)
			{
				foreach (string arg in args)
				{
					_encPostData1 += "&";
					_encPostData1 += arg;
				}
				
			}
			// Plain arguments are appended unescaped; only the version is encrypted.
			_encPostData1 = _encPostData1 + "&data=" + WWW.EscapeURL(AES.Encrypt(_postData));
			}
	}
	
	public bool RequestSent { get; set; }
	
	public override void StartEvent()
	{
		IsActive = true;
		
		// Resets RequestSent whenever the event starts, so NextFrame sends again.
		Start += (() => { RequestSent = false; });
		
		OnStart();
	}
	
	public void SendRequest(float delayed = 0.005f)
	{
		// The token field is the escaped uid, a ';', then a fresh token built from the current
		// nonce.
		_postData = "token=" + WWW.EscapeURL(UserData.Uid.ToString()) + ";" + SlotNetworkManager.GetNextToken(_requestController, _requestAction) + _encPostData1;
		
		if (SlotNetworkManager.GetNextToken(_requestController, _requestAction) != null)
		{ StaticCoroutine.DoCoroutine(jsonRequests.JsonRequestCoroutine(_requestString, (value) => { _node = value; }, _postData)); }
		else {StaticCoroutine.DoCoroutine(jsonRequests.JsonRequestCoroutine(_requestString, (value) => { _node = value; }, _postData)); }
	}
	
	#region implemented abstract members of NetworkEvent	
	public override IEnumerable NextFrame()
	{
		var errors = 0;

		// A stored reply means there is nothing left to send.
		if (_node.AsObject != null) IsActive = false;

		if (IsActive && !RequestSent)
		{ SendRequest(); 
			RequestSent = true;}
		
		while (IsActive)
		{			
			if (_node.AsObject != null)
			{
				// "wwwerror" marks a transport failure rather than a server answer.
				if (_node["wwwerror"] != null)
				{					
					errors++;										
					IsActive = false;																				
					PopupsManager.ShowNoInternetConnectionPopup(true);
					break;
				}
				
				if (!_node["success"].AsBool)
				{
					if (_node["message"] == null)
					{
						PopupsManager.ShowSomethingWrongPopup();
						OnFinish();
						break;
					}
					if (_node["message"] != null)
					{
						Debug.LogError("Request error message: " + _node["message"]);
						if (_node["message"].Value == "old_version")
						{
							PopupsManager.ShowNewUpdatePopup();
							IsActive = false;
							break;
						}
						else if (_node["message"].Value == "invoice already sent")
						{
							// These known duplicate or empty cases still notify listeners, with
							// null instead of data, and skip OnFinish.
							OnResponceReseived(null);
							IsActive = false;
							break;
						}
						else if (_node["message"].Value == "gift already sent")
						{
							OnResponceReseived(null);
							IsActive = false;
							break;
						}
						else if (_node["message"].Value == "empty gid")
						{
							OnResponceReseived(null);
							IsActive = false;
							break;
						}
						else if (_node["message"].Value == "cant find friend")
						{
							OnResponceReseived(null);
							IsActive = false;
							break;
						}
						else if (_node["message"].Value == "bonus not available")
						{
							// Treated like success: listeners get the node and the event finishes.
							OnResponceReseived(_node);
							OnFinish();
							break;
						}
						else if (_node["message"].Value == "connection not established")
						{
							// Leaves IsActive set; the lines after the loop clear it.
							GameCenterSlot.RelogOnError("connection not established");
							break;
						}
						else if (_node["message"].Value == "invalid session") 
						{ 							
							FacebookSlot.ResendToken(false);							
							break;
						}
						else if (_node["message"].Value == "Session has expired, or is not valid for this app")
						{
							FacebookSlot.ResendToken(false);
							if (!_isResent)
							{
								_isResent = true;
								_node = new JSONNode();
								NetworkRequests.GlobalNetQueue.AddEvent(this);
							}
							break;
						}
						else if (_node["message"].Value == "wrong slot")
						{
							PopupsManager.ShowNoInternetConnectionPopup(true);
							IsActive = false;
							break;
						}
						else if (_node["message"].Value == "cant update token")
						{
							IsActive = false;
							break;
						}
						else if (_node["message"].Value == "unauthorized request")
						{
							GameCenterSlot.RelogOnError("unauthorized request");
							
							// On the preloader or login page, the stored status is cleared and the
							// login page reloads; elsewhere only a popup is shown.
							if (Application.loadedLevelName == "PreloaderPage" || Application.loadedLevelName == UserData.LoginPageName)
							{
								IsActive = false;
								UserData.LastUserStatus = null;
								Application.LoadLevel(UserData.LoginPageName);
								break;
							}
							else
							{
								IsActive = false;
								PopupsManager.ShowSomethingWrongPopup();
								break;
							}
						} 
						else 
						{ 
							PopupsManager.ShowSomethingWrongPopup();
							OnFinish();
							break;
						}	
					}																			
				}
				
				else if (_node["success"].AsBool)
				{
					OnResponceReseived(_node);
					OnFinish();
					break;
				}
			}
			yield return null;
		}
		
		// Every exit waits one more frame before marking the event inactive.
		yield return null;
		IsActive = false;
	}
	#endregion
}
