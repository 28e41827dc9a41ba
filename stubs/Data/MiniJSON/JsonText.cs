// Own JSON text reader and string quoting shared by the MiniJSON and SimpleJSON stand-ins (internal to the Data assembly).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	/// <summary>
	/// A number as it was written in the text, kept when the caller wants the raw digits.
	/// </summary>
	internal sealed class JsonNumber
	{
		public string Text;

		public JsonNumber(string text)
		{
			Text = text;
		}
	}

	/// <summary>
	/// Reads JSON text into Dictionary&lt;string, object&gt; (in key order), List&lt;object&gt;,
	/// string, bool, null and numbers (long / double, or JsonNumber when rawNumbers is set).
	/// Throws FormatException on malformed text.
	/// </summary>
	internal sealed class JsonReader
	{
		private readonly string _text;
		private readonly bool _rawNumbers;
		private int _pos;

		private JsonReader(string text, bool rawNumbers)
		{
			_text = text;
			_rawNumbers = rawNumbers;
		}

		public static object Read(string text, bool rawNumbers)
		{
			JsonReader reader = new JsonReader(text, rawNumbers);
			reader.SkipSpace();
			object value = reader.ReadValue();
			reader.SkipSpace();
			if (reader._pos < text.Length)
			{
				throw reader.Error("unexpected text after the value");
			}
			return value;
		}

		private FormatException Error(string what)
		{
			return new FormatException("JSON Parse: " + what + " at position " + _pos);
		}

		private void SkipSpace()
		{
			while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
			{
				_pos++;
			}
		}

		private object ReadValue()
		{
			if (_pos >= _text.Length)
			{
				throw Error("unexpected end of text");
			}
			char c = _text[_pos];
			switch (c)
			{
				case '{':
					return ReadObject();
				case '[':
					return ReadArray();
				case '"':
					return ReadString();
				default:
					if (c == '-' || (c >= '0' && c <= '9'))
					{
						return ReadNumber();
					}
					if (ReadWord("true"))
					{
						return true;
					}
					if (ReadWord("false"))
					{
						return false;
					}
					if (ReadWord("null"))
					{
						return null;
					}
					throw Error("unexpected character '" + c + "'");
			}
		}

		private bool ReadWord(string word)
		{
			if (string.CompareOrdinal(_text, _pos, word, 0, word.Length) == 0)
			{
				_pos += word.Length;
				return true;
			}
			return false;
		}

		private Dictionary<string, object> ReadObject()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			_pos++;
			SkipSpace();
			if (_pos < _text.Length && _text[_pos] == '}')
			{
				_pos++;
				return result;
			}
			while (true)
			{
				SkipSpace();
				if (_pos >= _text.Length || _text[_pos] != '"')
				{
					throw Error("expected a key");
				}
				string key = ReadString();
				SkipSpace();
				if (_pos >= _text.Length || _text[_pos] != ':')
				{
					throw Error("expected ':'");
				}
				_pos++;
				SkipSpace();
				object value = ReadValue();
				// A repeated key keeps the last value, at its first position.
				result[key] = value;
				SkipSpace();
				if (_pos >= _text.Length)
				{
					throw Error("unterminated object");
				}
				if (_text[_pos] == ',')
				{
					_pos++;
					continue;
				}
				if (_text[_pos] == '}')
				{
					_pos++;
					return result;
				}
				throw Error("expected ',' or '}'");
			}
		}

		private List<object> ReadArray()
		{
			List<object> result = new List<object>();
			_pos++;
			SkipSpace();
			if (_pos < _text.Length && _text[_pos] == ']')
			{
				_pos++;
				return result;
			}
			while (true)
			{
				SkipSpace();
				result.Add(ReadValue());
				SkipSpace();
				if (_pos >= _text.Length)
				{
					throw Error("unterminated array");
				}
				if (_text[_pos] == ',')
				{
					_pos++;
					continue;
				}
				if (_text[_pos] == ']')
				{
					_pos++;
					return result;
				}
				throw Error("expected ',' or ']'");
			}
		}

		private string ReadString()
		{
			StringBuilder sb = new StringBuilder();
			_pos++;
			while (true)
			{
				if (_pos >= _text.Length)
				{
					throw Error("unterminated string");
				}
				char c = _text[_pos++];
				if (c == '"')
				{
					return sb.ToString();
				}
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (_pos >= _text.Length)
				{
					throw Error("unterminated string");
				}
				char e = _text[_pos++];
				switch (e)
				{
					case '"': sb.Append('"'); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						if (_pos + 4 > _text.Length || !int.TryParse(_text.Substring(_pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
						{
							throw Error("bad \\u escape");
						}
						sb.Append((char)code);
						_pos += 4;
						break;
					default:
						throw Error("bad escape '\\" + e + "'");
				}
			}
		}

		private object ReadNumber()
		{
			int start = _pos;
			bool isFloat = false;
			while (_pos < _text.Length)
			{
				char c = _text[_pos];
				if (c >= '0' && c <= '9' || c == '-' || c == '+')
				{
					_pos++;
				}
				else if (c == '.' || c == 'e' || c == 'E')
				{
					isFloat = true;
					_pos++;
				}
				else
				{
					break;
				}
			}
			string text = _text.Substring(start, _pos - start);
			double d;
			if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				_pos = start;
				throw Error("bad number '" + text + "'");
			}
			if (_rawNumbers)
			{
				return new JsonNumber(text);
			}
			long l;
			// Only digits with no '.', 'e' or 'E' that fit a long give a long. MiniJSON checks for
			// '.' alone, so there 1e5, or an integer past the long range, reads as 0; here both
			// become a double.
			if (!isFloat && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
			{
				return l;
			}
			return d;
		}

		/// <summary>
		/// Appends s as a quoted JSON string with the needed escapes.
		/// </summary>
		public static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}
	}
}
