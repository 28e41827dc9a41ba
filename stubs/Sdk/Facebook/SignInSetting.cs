// Stand-in part shared by the sign-in services (Facebook, Game Center): reads the setting GAME_SIGNIN, the signed-in user as a Graph user object in JSON, e.g.
// {"id":"1001","first_name":"Ann","name":"Ann Lee","gender":"female","birthday":"01/02/1990","location":{"id":"2001","name":"Lyon","location":{"country":"France"}},"friends":[{"id":"1002","name":"Bob Ray"}]}
// Unset or empty, every sign-in is declined.
using System;
using System.Collections.Generic;
using System.Linq;

public static class SignInSetting
{
	public const string Name = "GAME_SIGNIN";

	/// <summary>The user the setting names, read at each sign-in; null when unset or not a JSON object with an id.</summary>
	public static Dictionary<string, object> User()
	{
		string text = Environment.GetEnvironmentVariable(Name);
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		Dictionary<string, object> user = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
		if (user == null || Text(user, "id").Length == 0)
		{
			Console.WriteLine("[signin] " + Name + " is not a JSON object with an id: sign-in declined");
			return null;
		}
		return user;
	}

	public static string Text(Dictionary<string, object> node, string key)
	{
		object value;
		return node != null && node.TryGetValue(key, out value) && value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
	}

	public static List<Dictionary<string, object>> List(Dictionary<string, object> node, string key)
	{
		object value;
		if (node == null || !node.TryGetValue(key, out value) || !(value is List<object>))
		{
			return new List<Dictionary<string, object>>();
		}
		return ((List<object>)value).OfType<Dictionary<string, object>>().ToList();
	}

	/// <summary>The object with this id anywhere under the node (the node itself, a friend, a place).</summary>
	public static Dictionary<string, object> Find(Dictionary<string, object> node, string id)
	{
		if (node == null)
		{
			return null;
		}
		if (Text(node, "id") == id)
		{
			return node;
		}
		foreach (object value in node.Values)
		{
			IEnumerable<object> children = value is List<object> ? (List<object>)value : new List<object> { value };
			foreach (Dictionary<string, object> child in children.OfType<Dictionary<string, object>>())
			{
				Dictionary<string, object> found = Find(child, id);
				if (found != null)
				{
					return found;
				}
			}
		}
		return null;
	}
}
