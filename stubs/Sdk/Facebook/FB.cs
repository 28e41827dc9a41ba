// Stand-in for the (old-API) Facebook Unity SDK: FB, FBResult, FacebookDelegate. Facebook is not available here: every call prints "[facebook] ..." and calls back with an error result.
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
/// The sign-in service. Init succeeds at once; login never does (IsLoggedIn stays false, UserId
/// and AccessToken stay empty); Graph calls and app requests answer with an error.
/// Callbacks run at once, inside the call.
/// </summary>
public static class FB
{
	public const string NotAvailable = "Facebook is not available here";

	// Callers retry from inside their error callback; past this depth the callback is dropped.
	private const int MaxNestedCallbacks = 8;
	private static int _callbackDepth;

	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn
	{
		get { return false; }
	}

	public static string UserId
	{
		get { return string.Empty; }
	}

	public static string AccessToken
	{
		get { return string.Empty; }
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
		CallBack(callback, LoginFailed());
	}

	public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate callback = null)
	{
		LogInWithReadPermissions(Join(permissions), callback);
	}

	public static void LogInWithPublishPermissions(string scope, FacebookDelegate callback = null)
	{
		Print("FB.LogInWithPublishPermissions " + scope);
		CallBack(callback, LoginFailed());
	}

	public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate callback = null)
	{
		LogInWithPublishPermissions(Join(permissions), callback);
	}

	public static void LogOut()
	{
		Print("FB.LogOut");
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		StringBuilder line = new StringBuilder("FB.API " + query + " " + method);
		if (formData != null && formData.Count > 0)
		{
			line.Append(" {").Append(string.Join(", ", formData.Select(kv => kv.Key + "=" + kv.Value).ToArray())).Append("}");
		}
		Print(line.ToString());
		CallBack(callback, new FBResult("{\"error\":{\"message\":\"" + NotAvailable + "\",\"type\":\"OAuthException\",\"code\":190}}", NotAvailable));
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
		CallBack(callback, new FBResult("{\"cancelled\":true}", NotAvailable));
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
