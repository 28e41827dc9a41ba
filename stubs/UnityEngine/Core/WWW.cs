// Stand-in for UnityEngine.WWW: real HTTP done at once in the constructor (redirected to Engine.GameHost when set); failures set `error`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private string m_Url;

		private byte[] m_Bytes = new byte[0];

		private string m_Error;

		private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

		private AssetBundle m_AssetBundle;

		private Texture2D m_Texture;

		public WWW(string url)
			: this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData)
			: this(url, postData, null)
		{
		}

		/// <summary>
		/// The request runs to its end inside this constructor, so the object is finished when it
		/// is returned, unlike Unity, where the download proceeds in the background while the
		/// caller yields on it.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			Perform(url, postData, headers);
		}

		public WWW(string url, WWWForm form)
			: this(url, form.data, form.headers)
		{
		}

		public override bool keepWaiting
		{
			get
			{
				return !isDone;
			}
		}

		public string url
		{
			get
			{
				return m_Url;
			}
		}

		/// <summary>
		/// This is always true here, unlike Unity, where it stays false until the download ends;
		/// keepWaiting is therefore false from the start.
		/// </summary>
		public bool isDone
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// This is fixed at 1 here, as is uploadProgress, unlike Unity, which reports partial
		/// progress during the transfer.
		/// </summary>
		public float progress
		{
			get
			{
				return 1f;
			}
		}

		public float uploadProgress
		{
			get
			{
				return 1f;
			}
		}

		public int bytesDownloaded
		{
			get
			{
				return m_Bytes.Length;
			}
		}

		public string error
		{
			get
			{
				return m_Error;
			}
		}

		public byte[] bytes
		{
			get
			{
				return m_Bytes;
			}
		}

		public string text
		{
			get
			{
				return Engine.DecodeText(m_Bytes);
			}
		}

		[Obsolete("use text")]
		public string data
		{
			get
			{
				return text;
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get
			{
				return m_ResponseHeaders;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Error != null)
				{
					return null;
				}
				if (m_AssetBundle == null)
				{
					// The bundle is built from the URL alone and never from the downloaded bytes,
					// unlike Unity, which loads the bundle from the data.
					m_AssetBundle = new AssetBundle();
					m_AssetBundle.name = Path.GetFileNameWithoutExtension(new Uri(m_Url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(m_Url).AbsolutePath : m_Url);
					m_AssetBundle.m_Url = m_Url;
				}
				return m_AssetBundle;
			}
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					// The downloaded bytes are not used here, unlike Unity, which decodes the
					// image data into the texture.
					m_Texture = (Texture2D)Engine.MakeBlank(typeof(Texture2D), m_Url);
				}
				return m_Texture;
			}
		}

		public Texture2D textureNonReadable
		{
			get
			{
				return texture;
			}
		}

		/// <summary>
		/// This does nothing here, unlike Unity, which replaces the given texture's contents with
		/// the downloaded image.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D texture)
		{
		}

		/// <summary>
		/// This does nothing here, unlike Unity, where disposing aborts the request and frees it.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// Both overloads ignore the version and crc and download every time, unlike Unity, which
		/// serves a cached bundle for a known version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return EscapeURL(s, Encoding.UTF8);
		}

		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null)
			{
				return null;
			}
			StringBuilder sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*')
				{
					sb.Append(c);
				}
				else if (c == ' ')
				{
					sb.Append('+');
				}
				else
				{
					sb.Append('%').Append(((int)b).ToString("x2"));
				}
			}
			return sb.ToString();
		}

		public static string UnEscapeURL(string s)
		{
			return UnEscapeURL(s, Encoding.UTF8);
		}

		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null)
			{
				return null;
			}
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '+')
				{
					bytes.Add((byte)' ');
				}
				else if (c == '%' && i + 2 < s.Length)
				{
					bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
				{
					bytes.AddRange(e.GetBytes(c.ToString()));
				}
			}
			return e.GetString(bytes.ToArray());
		}

		private void Perform(string url, byte[] postData, Dictionary<string, string> headers)
		{
			if (string.IsNullOrEmpty(url))
			{
				m_Error = "<url> malformed";
				return;
			}
			Uri uri;
			if (!Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri))
			{
				m_Error = "<url> malformed";
				return;
			}
			if (uri.Scheme == Uri.UriSchemeFile)
			{
				try
				{
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
				}
				catch (Exception e)
				{
					m_Error = "Couldn't open file " + uri.LocalPath + ": " + e.Message;
				}
				return;
			}
			Uri target = Engine.RedirectToGameHost(uri);
			try
			{
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(target);
				req.Timeout = Engine.HttpTimeoutMs;
				req.ReadWriteTimeout = Engine.HttpTimeoutMs;
				req.AllowAutoRedirect = true;
				req.KeepAlive = false;
				req.ServicePoint.Expect100Continue = false;
				if (target.IsLoopback)
				{
					req.Proxy = null;
				}
				req.Method = postData != null ? "POST" : "GET";
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						SetHeader(req, h.Key, h.Value);
					}
				}
				if (postData != null)
				{
					if (string.IsNullOrEmpty(req.ContentType))
					{
						req.ContentType = "application/x-www-form-urlencoded";
					}
					req.ContentLength = postData.Length;
					using (Stream s = req.GetRequestStream())
					{
						s.Write(postData, 0, postData.Length);
					}
				}
				HttpWebResponse resp;
				try
				{
					resp = (HttpWebResponse)req.GetResponse();
				}
				catch (WebException we)
				{
					resp = we.Response as HttpWebResponse;
					if (resp == null)
					{
						m_Error = we.Message;
						return;
					}
				}
				using (resp)
				{
					int code = (int)resp.StatusCode;
					m_ResponseHeaders["STATUS"] = "HTTP/" + resp.ProtocolVersion + " " + code + " " + resp.StatusDescription;
					foreach (string key in resp.Headers.AllKeys)
					{
						m_ResponseHeaders[key.ToUpperInvariant()] = resp.Headers[key];
					}
					using (Stream rs = resp.GetResponseStream())
					using (MemoryStream ms = new MemoryStream())
					{
						rs.CopyTo(ms);
						m_Bytes = ms.ToArray();
					}
					if (code < 200 || code > 299)
					{
						m_Error = code + " " + resp.StatusDescription;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}

		private static void SetHeader(HttpWebRequest req, string key, string value)
		{
			switch (key.ToLowerInvariant())
			{
			case "content-type":
				req.ContentType = value;
				break;
			case "accept":
				req.Accept = value;
				break;
			case "user-agent":
				req.UserAgent = value;
				break;
			case "content-length":
			case "host":
			case "connection":
				break;
			case "referer":
				req.Referer = value;
				break;
			default:
				req.Headers[key] = value;
				break;
			}
		}
	}

	public sealed class WWWForm
	{
		private List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					if (sb.Length > 0)
					{
						sb.Append('&');
					}
					sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
