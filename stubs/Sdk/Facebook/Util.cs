// Stand-in for the Facebook SDK example game's Util helper: Graph picture path, friends-list parsing, logging.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Util
{
	/// <summary>
	/// Graph API path of a user's picture, asking for the JSON answer (data/url) instead of a redirect.
	/// </summary>
	public static string GetPictureURL(string facebookId, int? width = null, int? height = null, string type = null)
	{
		StringBuilder url = new StringBuilder("/" + facebookId + "/picture?redirect=false");
		if (width.HasValue)
		{
			url.Append("&width=").Append(width.Value);
		}
		if (height.HasValue)
		{
			url.Append("&height=").Append(height.Value);
		}
		if (!string.IsNullOrEmpty(type))
		{
			url.Append("&type=").Append(type);
		}
		return url.ToString();
	}

	/// <summary>
	/// The entries of friends/data of a /me?fields=friends reply (each a Dictionary&lt;string, object&gt;);
	/// an empty list when the text holds none.
	/// </summary>
	public static List<object> DeserializeJSONFriends(string response)
	{
		Dictionary<string, object> reply = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		object friends;
		if (reply != null && reply.TryGetValue("friends", out friends))
		{
			Dictionary<string, object> friendsNode = friends as Dictionary<string, object>;
			object data;
			if (friendsNode != null && friendsNode.TryGetValue("data", out data) && data is List<object>)
			{
				return (List<object>)data;
			}
		}
		return new List<object>();
	}

	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
