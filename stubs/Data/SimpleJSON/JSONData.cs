// Stand-in for SimpleJSON's scalar node (JSONData) and its missing-key node (JSONLazyCreator). Own implementation.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MiniJSON;

namespace SimpleJSON
{
	/// <summary>
	/// A string, number, bool or null, kept as text. Numbers, bools and null are written back
	/// without quotes, strings quoted.
	/// </summary>
	public class JSONData : JSONNode
	{
		private string m_Data;
		private bool m_Literal;

		public JSONData(string aData)
		{
			m_Data = aData ?? string.Empty;
		}

		public JSONData(string aData, bool aLiteral)
		{
			m_Data = aData ?? string.Empty;
			m_Literal = aLiteral;
		}

		public JSONData(int aData)
		{
			AsInt = aData;
		}

		public JSONData(float aData)
		{
			AsFloat = aData;
		}

		public JSONData(double aData)
		{
			AsDouble = aData;
		}

		public JSONData(bool aData)
		{
			AsBool = aData;
		}

		public override string Value
		{
			get { return m_Data; }
			set
			{
				m_Data = value ?? string.Empty;
				m_Literal = false;
			}
		}

		protected override void SetData(string aData, bool aLiteral)
		{
			m_Data = aData;
			m_Literal = aLiteral;
		}

		public override string ToString()
		{
			if (m_Literal)
			{
				return m_Data;
			}
			StringBuilder sb = new StringBuilder();
			JsonReader.Quote(sb, m_Data);
			return sb.ToString();
		}
	}

	/// <summary>
	/// What indexing a missing key (or an array out of range) returns. It compares == null and
	/// reads as 0 / false / "". Reading AsInt/AsFloat/AsDouble/AsBool/AsArray/AsObject or
	/// writing into it inserts the value into the parent under the missing key.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;
		private string m_Key;

		public JSONLazyCreator(JSONNode aNode)
		{
			m_Node = aNode;
			m_Key = null;
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		private T Set<T>(T aVal) where T : JSONNode
		{
			if (!ReferenceEquals(m_Node, null))
			{
				if (m_Key == null)
				{
					m_Node.Add(aVal);
				}
				else
				{
					m_Node.Add(m_Key, aVal);
				}
				m_Node = null;
			}
			return aVal;
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
			set
			{
				JSONArray arr = new JSONArray();
				arr.Add(value);
				Set(arr);
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set
			{
				JSONClass obj = new JSONClass();
				obj.Add(aKey, value);
				Set(obj);
			}
		}

		public override void Add(JSONNode aItem)
		{
			JSONArray arr = new JSONArray();
			arr.Add(aItem);
			Set(arr);
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			JSONClass obj = new JSONClass();
			obj.Add(aKey, aItem);
			Set(obj);
		}

		public override int AsInt
		{
			get
			{
				Set(new JSONData(0));
				return 0;
			}
			set { Set(new JSONData(value)); }
		}

		public override float AsFloat
		{
			get
			{
				Set(new JSONData(0.0f));
				return 0.0f;
			}
			set { Set(new JSONData(value)); }
		}

		public override double AsDouble
		{
			get
			{
				Set(new JSONData(0.0));
				return 0.0;
			}
			set { Set(new JSONData(value)); }
		}

		public override bool AsBool
		{
			get
			{
				Set(new JSONData(false));
				return false;
			}
			set { Set(new JSONData(value)); }
		}

		public override JSONArray AsArray
		{
			get { return Set(new JSONArray()); }
		}

		public override JSONClass AsObject
		{
			get { return Set(new JSONClass()); }
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
