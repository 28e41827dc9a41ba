// Own JSON helper (static): whether a JSON object node has a key.
using SimpleJSON;

public static class JSONUtils
{
	/// <summary>
	/// False for anything but an object node, and for an object without the key.
	/// </summary>
	public static bool HasKey(JSONNode node, string key)
	{
		JSONClass jsonObject = node as JSONClass;
		return jsonObject != null && jsonObject[key] != null;
	}
}
