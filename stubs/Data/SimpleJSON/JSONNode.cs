// Stand-in for SimpleJSON (JSONClass-era API): JSONNode, the base of every node, and JSON.Parse. Own implementation.
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

namespace SimpleJSON
{
	/// <summary>
	/// Base node. Scalars are JSONData (kept as text), objects JSONClass, arrays JSONArray.
	/// A missing key gives a JSONLazyCreator that compares == null and reads as 0 / false / "".
	/// A plain JSONNode (new JSONNode()) is an empty node: no children, AsObject and AsArray null.
	/// </summary>
	public class JSONNode
	{
		public JSONNode()
		{
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual string Value
		{
			get { return string.Empty; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public virtual void Add(JSONNode aItem)
		{
			Add(string.Empty, aItem);
		}

		public virtual JSONNode Remove(string aKey)
		{
			return null;
		}

		public virtual JSONNode Remove(int aIndex)
		{
			return null;
		}

		public virtual JSONNode Remove(JSONNode aNode)
		{
			return aNode;
		}

		/// <summary>
		/// Child nodes: the values of an object, the items of an array, nothing otherwise.
		/// </summary>
		public virtual IEnumerable<JSONNode> Childs
		{
			get { return new JSONNode[0]; }
		}

		/// <summary>
		/// Keys of an object in order; empty for anything else.
		/// </summary>
		public virtual IEnumerable<string> Keys
		{
			get { return new string[0]; }
		}

		/// <summary>
		/// Stores a scalar; literal means a number / bool written without quotes.
		/// </summary>
		protected virtual void SetData(string aData, bool aLiteral)
		{
			Value = aData;
		}

		public virtual int AsInt
		{
			get { return ParseInt(Value); }
			set { SetData(value.ToString(CultureInfo.InvariantCulture), true); }
		}

		public virtual float AsFloat
		{
			get { return (float)ParseDouble(Value); }
			set { SetData(value.ToString("R", CultureInfo.InvariantCulture), true); }
		}

		public virtual double AsDouble
		{
			get { return ParseDouble(Value); }
			set { SetData(value.ToString("R", CultureInfo.InvariantCulture), true); }
		}

		public virtual bool AsBool
		{
			get { return ParseBool(Value); }
			set { SetData(value ? "true" : "false", true); }
		}

		public virtual JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public virtual JSONClass AsObject
		{
			get { return this as JSONClass; }
		}

		/// <summary>
		/// JSON text of the node. A scalar string comes back quoted and escaped; a missing
		/// (lazy) node gives "".
		/// </summary>
		public override string ToString()
		{
			return string.Empty;
		}

		public static JSONNode Parse(string aJSON)
		{
			if (aJSON == null || aJSON.Trim().Length == 0)
			{
				return null;
			}
			return FromObject(JsonReader.Read(aJSON, true));
		}

		private static JSONNode FromObject(object value)
		{
			if (value == null)
			{
				return new JSONData("null", true);
			}
			Dictionary<string, object> dict = value as Dictionary<string, object>;
			if (dict != null)
			{
				JSONClass obj = new JSONClass();
				foreach (KeyValuePair<string, object> kv in dict)
				{
					// An empty string value counts as missing, as in the classic library.
					if (kv.Value is string && ((string)kv.Value).Length == 0)
					{
						continue;
					}
					obj.Add(kv.Key, FromObject(kv.Value));
				}
				return obj;
			}
			List<object> list = value as List<object>;
			if (list != null)
			{
				JSONArray arr = new JSONArray();
				foreach (object item in list)
				{
					arr.Add(FromObject(item));
				}
				return arr;
			}
			if (value is string)
			{
				return new JSONData((string)value);
			}
			if (value is bool)
			{
				return new JSONData((bool)value);
			}
			JsonNumber number = value as JsonNumber;
			if (number != null)
			{
				return new JSONData(number.Text, true);
			}
			return new JSONData(Convert.ToString(value, CultureInfo.InvariantCulture), true);
		}

		internal static int ParseInt(string s)
		{
			int i;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			{
				return i;
			}
			// Lenient: "12.0" or "1e3" read as their whole part.
			double d;
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d >= int.MinValue && d <= int.MaxValue)
			{
				return (int)d;
			}
			return 0;
		}

		internal static double ParseDouble(string s)
		{
			double d;
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				return d;
			}
			return 0.0;
		}

		internal static bool ParseBool(string s)
		{
			bool b;
			if (bool.TryParse(s, out b))
			{
				return b;
			}
			double d;
			if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				return d != 0.0;
			}
			return !string.IsNullOrEmpty(s) && s != "null";
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		/// <summary>
		/// A C# null or missing node gives null; otherwise the unquoted value ("" for objects and arrays).
		/// </summary>
		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		/// <summary>
		/// node == null is true for a C# null and for a missing (lazy) node; otherwise reference equality.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			bool aNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
			bool bNull = ReferenceEquals(b, null) || b is JSONLazyCreator;
			return aNull && bNull;
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	/// <summary>
	/// JSON.Parse, the usual entry point.
	/// </summary>
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
