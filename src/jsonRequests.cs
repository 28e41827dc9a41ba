// Own HTTP helper behind every queued server request (NetworkRequestEvent): posts the form body with the game's headers and hands back the parsed JSON reply, or an object with a "wwwerror" key when the request or its reply fails.
using System;
using System.Collections;
using System.Text;
using SimpleJSON;
using UnityEngine;

public static class jsonRequests
{
	public static IEnumerator JsonRequestCoroutine(string url, Action<JSONNode> onReply, string postData)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(postData.ToCharArray());
		WWW www = new WWW(url, bytes, UserData.Headers);
		yield return www;
		JSONNode reply = null;
		string error = www.error;
		if (string.IsNullOrEmpty(error))
		{
			try
			{
				reply = jsonRequests.ParseReply(www.text);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			if (string.IsNullOrEmpty(error) && (reply == null || reply.AsObject == null))
			{
				error = "the reply is not a JSON object";
			}
		}
		if (!string.IsNullOrEmpty(error))
		{
			Debug.LogError("Request " + url + " failed: " + error);
			reply = new JSONClass();
			reply["wwwerror"] = error;
		}
		if (onReply != null)
		{
			onReply(reply);
		}
	}

	/// <summary>
	/// The server encrypts its replies like the login replies (Base64 of the AES cipher text), which
	/// are decrypted before parsing; a reply that is already plain JSON is parsed as it is.
	/// </summary>
	private static JSONNode ParseReply(string text)
	{
		string trimmed = text.Trim();
		if (trimmed.StartsWith("{") || trimmed.StartsWith("["))
		{
			return JSON.Parse(trimmed);
		}
		return JSON.Parse(AES.Decrypt(trimmed));
	}
}
