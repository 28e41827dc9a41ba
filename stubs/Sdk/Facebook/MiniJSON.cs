// Stand-in for the MiniJSON copy bundled with the Facebook SDK (Facebook.MiniJSON.Json); hands on to the MiniJSON stand-in in stubs/Data.
namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}

		public static string Serialize(object obj)
		{
			return global::MiniJSON.Json.Serialize(obj);
		}
	}
}
