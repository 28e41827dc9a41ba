// Stand-in for the (old-API) Facebook Unity SDK: FB, FBResult, FacebookDelegate. Every call prints "[facebook] ...". Logins are granted to the user of the setting GAME_SIGNIN (SignInSetting.cs) and come back cancelled without it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public delegate void FacebookDelegate(FBResult result);

/// <summary>
/// The answer handed to a FacebookDelegate: the JSON text of the reply and an error message.
/// </summary>
public class FBResult : Facebook.Unity.IResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }

	public string RawResult
	{
		get { return Text; }
	}
}

/// <summary>
/// HttpMethod.GET / POST / DELETE for files that do not import the Facebook namespace; the
/// values are of type Facebook.HttpMethod, so both spellings reach FB.API.
/// </summary>
public static class HttpMethod
{
	public const Facebook.HttpMethod GET = Facebook.HttpMethod.GET;
	public const Facebook.HttpMethod POST = Facebook.HttpMethod.POST;
	public const Facebook.HttpMethod DELETE = Facebook.HttpMethod.DELETE;
}

/// <summary>
/// The sign-in service. Init succeeds at once. A login is granted only while the setting
/// GAME_SIGNIN holds a user (see SignInSetting); otherwise it comes back cancelled and Graph calls
/// and app requests answer with an error. Granted, the session keeps the user, a token and the
/// permissions asked for; Graph queries are answered from the user object of the setting.
/// Callbacks run at once, inside the call.
/// </summary>
public static class FB
{
	public const string NotAvailable = "Facebook is not available here";

	// Callers retry from inside their error callback; past this depth the callback is dropped.
	private const int MaxNestedCallbacks = 8;
	private static int _callbackDepth;

	private static Dictionary<string, object> _user;
	private static string _token = string.Empty;
	private static readonly List<string> _permissions = new List<string>();
	private static int _nextObjectId = 1;

	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn
	{
		get { return _user != null; }
	}

	public static string UserId
	{
		get { return _user != null ? SignInSetting.Text(_user, "id") : string.Empty; }
	}

	public static string AccessToken
	{
		get { return _token; }
	}

	public static void Init(Action onInitComplete, Action<bool> onHideUnity = null)
	{
		Print("FB.Init");
		IsInitialized = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void LogInWithReadPermissions(string scope, FacebookDelegate callback = null)
	{
		Print("FB.LogInWithReadPermissions " + scope);
		LogIn(scope, callback);
	}

	public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate callback = null)
	{
		LogInWithReadPermissions(Join(permissions), callback);
	}

	public static void LogInWithPublishPermissions(string scope, FacebookDelegate callback = null)
	{
		Print("FB.LogInWithPublishPermissions " + scope);
		LogIn(scope, callback);
	}

	public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate callback = null)
	{
		LogInWithPublishPermissions(Join(permissions), callback);
	}

	public static void LogOut()
	{
		Print("FB.LogOut");
		_user = null;
		_token = string.Empty;
		_permissions.Clear();
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		StringBuilder line = new StringBuilder("FB.API " + query + " " + method);
		if (formData != null && formData.Count > 0)
		{
			line.Append(" {").Append(string.Join(", ", formData.Select(kv => kv.Key + "=" + kv.Value).ToArray())).Append("}");
		}
		Print(line.ToString());
		if (_user == null)
		{
			CallBack(callback, Failure(NotAvailable, 190));
			return;
		}
		CallBack(callback, Graph(query, method));
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		string line = "FB.AppRequest \"" + message + "\"";
		if (to != null && to.Length > 0)
		{
			line += " to=" + string.Join(",", to);
		}
		Print(line);
		if (_user == null)
		{
			CallBack(callback, new FBResult("{\"cancelled\":true}", NotAvailable));
			return;
		}
		// Without given recipients the dialog sends to every friend it lists.
		List<string> recipients = to != null && to.Length > 0 ? to.ToList() : SignInSetting.List(_user, "friends").Select(f => SignInSetting.Text(f, "id")).ToList();
		if (excludeIds != null)
		{
			recipients.RemoveAll(id => excludeIds.Contains(id));
		}
		if (maxRecipients.HasValue)
		{
			recipients = recipients.Take(maxRecipients.Value).ToList();
		}
		if (recipients.Count == 0)
		{
			Print("request not sent: no recipients");
			CallBack(callback, new FBResult("{\"cancelled\":true}", null));
			return;
		}
		Print("request sent to " + string.Join(",", recipients.ToArray()));
		Dictionary<string, object> reply = new Dictionary<string, object>();
		reply["request"] = NewObjectId();
		reply["to"] = recipients.Cast<object>().ToList();
		CallBack(callback, new FBResult(Json(reply), null));
	}

	/// <summary>Grants the login to the user of the setting, adding the asked permissions; declines it without one.</summary>
	private static void LogIn(string scope, FacebookDelegate callback)
	{
		Dictionary<string, object> user = SignInSetting.User();
		if (user == null)
		{
			Print("login cancelled: no user in " + SignInSetting.Name);
			CallBack(callback, LoginFailed());
			return;
		}
		if (_user == null || SignInSetting.Text(_user, "id") != SignInSetting.Text(user, "id"))
		{
			_user = user;
			_token = Guid.NewGuid().ToString("N");
			_permissions.Clear();
		}
		foreach (string permission in (scope ?? string.Empty).Split(','))
		{
			if (permission.Trim().Length > 0 && !_permissions.Contains(permission.Trim()))
			{
				_permissions.Add(permission.Trim());
			}
		}
		Print("logged in as " + SignInSetting.Text(_user, "name") + " (" + UserId + ")");
		Dictionary<string, object> reply = new Dictionary<string, object>();
		reply["is_logged_in"] = true;
		reply["user_id"] = UserId;
		reply["access_token"] = _token;
		reply["granted_permissions"] = _permissions.Cast<object>().ToList();
		CallBack(callback, new FBResult(Json(reply), null));
	}

	/// <summary>
	/// Answers a Graph path: "/{id|me}?fields=a,b.limit(n),c{d}", "/{id}/picture", a revocation of
	/// "me/permissions", or a POST of an Open Graph action "/me/{namespace}:{action}".
	/// </summary>
	private static FBResult Graph(string query, Facebook.HttpMethod method)
	{
		int cut = query.IndexOf('?');
		string[] path = (cut >= 0 ? query.Substring(0, cut) : query).Trim('/').Split('/');
		Dictionary<string, string> args = new Dictionary<string, string>();
		foreach (string pair in (cut >= 0 ? query.Substring(cut + 1) : string.Empty).Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
			{
				args[pair.Substring(0, eq)] = pair.Substring(eq + 1);
			}
		}
		Dictionary<string, object> node = path[0] == "me" ? _user : SignInSetting.Find(_user, path[0]);
		if (node == null)
		{
			return Failure("Object with ID '" + path[0] + "' does not exist", 100);
		}
		Dictionary<string, object> reply = new Dictionary<string, object>();
		if (path.Length == 2 && path[1] == "permissions" && (method == Facebook.HttpMethod.DELETE || Arg(args, "method") == "delete"))
		{
			_permissions.Clear();
			reply["success"] = true;
		}
		else if (path.Length == 2 && method == Facebook.HttpMethod.POST && path[1].Contains(":"))
		{
			reply["id"] = NewObjectId();
		}
		else if (path.Length == 2 && path[1] == "picture")
		{
			reply["data"] = Picture(node, Arg(args, "width"), Arg(args, "height"));
		}
		else if (path.Length == 1 && method == Facebook.HttpMethod.GET)
		{
			reply = Select(node, Arg(args, "fields") ?? "id,name");
		}
		else
		{
			return Failure("Unsupported " + method + " request: " + query, 100);
		}
		return new FBResult(Json(reply), null);
	}

	/// <summary>The asked fields of a node: "name", "friends.limit(5)" (a list under data), "location{country}" (sub-fields).</summary>
	private static Dictionary<string, object> Select(Dictionary<string, object> node, string fields)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["id"] = SignInSetting.Text(node, "id");
		foreach (string field in SplitFields(fields))
		{
			string name = field;
			string sub = null;
			int limit = int.MaxValue;
			int brace = name.IndexOf('{');
			if (brace > 0)
			{
				sub = name.Substring(brace + 1, name.Length - brace - 2);
				name = name.Substring(0, brace);
			}
			int dot = name.IndexOf(".limit(");
			if (dot > 0)
			{
				limit = int.Parse(name.Substring(dot + 7).TrimEnd(')'));
				name = name.Substring(0, dot);
			}
			object value;
			if (node == _user && name == "permissions")
			{
				result[name] = Data(_permissions.Select(p => (object)new Dictionary<string, object> { { "permission", p }, { "status", "granted" } }));
			}
			else if (name == "picture")
			{
				result[name] = new Dictionary<string, object> { { "data", Picture(node, null, null) } };
			}
			else if (node.TryGetValue(name, out value))
			{
				if (value is List<object>)
				{
					result[name] = Data(((List<object>)value).Take(limit).Select(item => item is Dictionary<string, object> ? Select((Dictionary<string, object>)item, sub ?? "id,name") : item));
				}
				else if (value is Dictionary<string, object> && sub != null)
				{
					result[name] = Select((Dictionary<string, object>)value, sub);
				}
				else
				{
					result[name] = value;
				}
			}
		}
		return result;
	}

	private static IEnumerable<string> SplitFields(string fields)
	{
		int depth = 0;
		int start = 0;
		for (int i = 0; i <= fields.Length; i++)
		{
			if (i == fields.Length || (fields[i] == ',' && depth == 0))
			{
				if (i > start)
				{
					yield return fields.Substring(start, i - start).Trim();
				}
				start = i + 1;
			}
			else if (fields[i] == '{')
			{
				depth++;
			}
			else if (fields[i] == '}')
			{
				depth--;
			}
		}
	}

	private static Dictionary<string, object> Picture(Dictionary<string, object> node, string width, string height)
	{
		Dictionary<string, object> picture = new Dictionary<string, object>();
		string url = SignInSetting.Text(node, "picture");
		picture["url"] = url.Length > 0 ? url : "https://graph.facebook.com/" + SignInSetting.Text(node, "id") + "/picture.jpg";
		picture["is_silhouette"] = url.Length == 0;
		if (width != null)
		{
			picture["width"] = int.Parse(width);
		}
		if (height != null)
		{
			picture["height"] = int.Parse(height);
		}
		return picture;
	}

	private static Dictionary<string, object> Data(IEnumerable<object> items)
	{
		return new Dictionary<string, object> { { "data", items.ToList() } };
	}

	private static string Arg(Dictionary<string, string> args, string key)
	{
		string value;
		return args.TryGetValue(key, out value) ? value : null;
	}

	private static string NewObjectId()
	{
		return (_nextObjectId++).ToString();
	}

	private static string Json(object value)
	{
		return global::MiniJSON.Json.Serialize(value);
	}

	private static FBResult Failure(string message, int code)
	{
		Dictionary<string, object> error = new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" }, { "code", code } };
		return new FBResult(Json(new Dictionary<string, object> { { "error", error } }), message);
	}

	private static FBResult LoginFailed()
	{
		return new FBResult("{\"is_logged_in\":false,\"user_id\":\"\",\"access_token\":\"\",\"cancelled\":true}", NotAvailable);
	}

	private static string Join(IEnumerable<string> items)
	{
		return items == null ? string.Empty : string.Join(",", items.ToArray());
	}

	private static void Print(string line)
	{
		Console.WriteLine("[facebook] " + line);
	}

	private static void CallBack(FacebookDelegate callback, FBResult result)
	{
		if (callback == null)
		{
			return;
		}
		if (_callbackDepth >= MaxNestedCallbacks)
		{
			Print("(callback not run: too many nested Facebook calls)");
			return;
		}
		_callbackDepth++;
		try
		{
			callback(result);
		}
		finally
		{
			_callbackDepth--;
		}
	}
}

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}

namespace Facebook.Unity
{
	/// <summary>
	/// The newer SDK's result interface; present so that `using Facebook.Unity;` resolves.
	/// </summary>
	public interface IResult
	{
		string Error { get; }

		string RawResult { get; }
	}
}
