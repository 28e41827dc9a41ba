// Stand-in for SimpleJSON's object node (JSONClass, with a public m_Dict) and array node (JSONArray). Own implementation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MiniJSON;

namespace SimpleJSON
{
	/// <summary>
	/// A JSON object. Keys keep their insertion order. A missing key reads as a lazy node;
	/// this[int] gives the i-th value, or null when out of range.
	/// </summary>
	public class JSONClass : JSONNode
	{
		public Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				if (aKey != null && m_Dict.TryGetValue(aKey, out node))
				{
					return node;
				}
				return new JSONLazyCreator(this, aKey);
			}
			set { Add(aKey, value); }
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_Dict.Count)
				{
					return null;
				}
				return m_Dict.ElementAt(aIndex).Value;
			}
			set
			{
				if (aIndex < 0 || aIndex >= m_Dict.Count)
				{
					return;
				}
				m_Dict[m_Dict.ElementAt(aIndex).Key] = Stored(value);
			}
		}

		public override int Count
		{
			get { return m_Dict.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			if (string.IsNullOrEmpty(aKey))
			{
				aKey = Guid.NewGuid().ToString();
			}
			m_Dict[aKey] = Stored(aItem);
		}

		public override JSONNode Remove(string aKey)
		{
			JSONNode node;
			if (aKey == null || !m_Dict.TryGetValue(aKey, out node))
			{
				return null;
			}
			m_Dict.Remove(aKey);
			return node;
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
			{
				return null;
			}
			KeyValuePair<string, JSONNode> item = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(item.Key);
			return item.Value;
		}

		public override JSONNode Remove(JSONNode aNode)
		{
			foreach (KeyValuePair<string, JSONNode> item in m_Dict)
			{
				if (ReferenceEquals(item.Value, aNode))
				{
					m_Dict.Remove(item.Key);
					break;
				}
			}
			// A node that is not in the object is still returned here; SimpleJSON's JSONClass
			// returns null then.
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs
		{
			get { return m_Dict.Values.ToList(); }
		}

		public override IEnumerable<string> Keys
		{
			get { return m_Dict.Keys.ToList(); }
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> item in m_Dict)
			{
				if (!first)
				{
					// Entries are joined by a bare comma here; SimpleJSON's JSONClass writes a
					// comma and a space.
					sb.Append(',');
				}
				first = false;
				JsonReader.Quote(sb, item.Key);
				sb.Append(':');
				sb.Append(item.Value.ToString());
			}
			sb.Append('}');
			return sb.ToString();
		}

		/// <summary>
		/// A C# null stored into a container is kept as a JSON null.
		/// </summary>
		internal static JSONNode Stored(JSONNode aItem)
		{
			// SimpleJSON's JSONClass and JSONArray store a C# null or a missing-key node as given;
			// this stub turns both into a JSON null.
			if (ReferenceEquals(aItem, null) || aItem is JSONLazyCreator)
			{
				return new JSONData("null", true);
			}
			return aItem;
		}
	}

	/// <summary>
	/// A JSON array. this[i] out of range and this["key"] read as lazy nodes; writing past the end
	/// appends.
	/// </summary>
	public class JSONArray : JSONNode
	{
		private List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
				{
					return new JSONLazyCreator(this);
				}
				return m_List[aIndex];
			}
			set
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
				{
					m_List.Add(JSONClass.Stored(value));
				}
				else
				{
					m_List[aIndex] = JSONClass.Stored(value);
				}
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this); }
			set { Add(value); }
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			m_List.Add(JSONClass.Stored(aItem));
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_List.Count)
			{
				return null;
			}
			JSONNode node = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return node;
		}

		public override JSONNode Remove(JSONNode aNode)
		{
			int index = m_List.FindIndex(n => ReferenceEquals(n, aNode));
			if (index >= 0)
			{
				m_List.RemoveAt(index);
			}
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs
		{
			get { return m_List.ToList(); }
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append(m_List[i].ToString());
			}
			sb.Append(']');
			return sb.ToString();
		}
	}
}
