// Game-server stand-in: the HTTP listener, wire encryption (src/AES.cs), request decoding, the
// token check, routing and the reply envelope. Handlers live in the other files of this folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>One request as the server received it: path and decoded arguments.</summary>
	public class ServerRequest
	{
		public DateTime Time;
		public string Method;
		public string Path;
		public int Uid;
		public Dictionary<string, string> Args = new Dictionary<string, string>();
		public bool Success;
		public string Message;
		public string Reply;

		public string this[string key]
		{
			get
			{
				string value;
				return Args.TryGetValue(key, out value) ? value : null;
			}
		}

		public override string ToString()
		{
			string args = Server.Summary(Args);
			return Path + (args.Length > 0 ? " " + args : string.Empty) + " -> " + (Success ? "success" : Message);
		}
	}

	/// <summary>Thread-safe list of the received requests; enumerating gives a snapshot.</summary>
	public class RequestLog : IEnumerable<ServerRequest>
	{
		private readonly List<ServerRequest> _items = new List<ServerRequest>();

		public void Add(ServerRequest request)
		{
			lock (_items)
			{
				_items.Add(request);
			}
		}

		public int Count
		{
			get
			{
				lock (_items)
				{
					return _items.Count;
				}
			}
		}

		public void Clear()
		{
			lock (_items)
			{
				_items.Clear();
			}
		}

		public List<ServerRequest> ToList()
		{
			lock (_items)
			{
				return new List<ServerRequest>(_items);
			}
		}

		/// <summary>Requests whose path ends with the given name, e.g. "spin" or "user/status".</summary>
		public List<ServerRequest> Named(string name)
		{
			return ToList().Where(r => r.Path.TrimEnd('/').EndsWith(name, StringComparison.Ordinal)).ToList();
		}

		public ServerRequest Last(string name = null)
		{
			var list = name == null ? ToList() : Named(name);
			return list.Count == 0 ? null : list[list.Count - 1];
		}

		public IEnumerator<ServerRequest> GetEnumerator()
		{
			return ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>Thrown by a handler to reply success:false with a message (and optional data).</summary>
	public class ServerFailure : Exception
	{
		public JObject Data;

		public ServerFailure(string message, JObject data = null) : base(message)
		{
			Data = data;
		}
	}

	/// <summary>A decoded API call handed to a handler.</summary>
	public class Call
	{
		public string Name;
		public Dictionary<string, string> Args;
		public Player Player;

		public string Arg(string key, string fallback = null)
		{
			string value;
			return Args.TryGetValue(key, out value) ? value : fallback;
		}

		public int IntArg(string key, int fallback = 0)
		{
			int value;
			return int.TryParse(Arg(key), out value) ? value : fallback;
		}
	}

	public partial class Server
	{
		private HttpListener _listener;
		private Thread _thread;
		private volatile bool _running;
		private readonly Dictionary<string, Func<Call, JToken>> _routes = new Dictionary<string, Func<Call, JToken>>();
		private readonly Dictionary<string, Func<Call, JToken>> _directRoutes = new Dictionary<string, Func<Call, JToken>>();

		/// <summary>Lock taken while a request changes state; tests may take it too.</summary>
		public readonly object Sync = new object();

		public int Port { get; private set; }
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
		public RequestLog Requests { get; private set; }
		public PlayerStore Players { get; private set; }

		/// <summary>Called with each console line ("[server] ..."); null keeps the server quiet.</summary>
		public Action<string> Log;

		// Version-file settings.
		public bool Maintenance;
		/// <summary>Epoch seconds the maintenance ends; 0 means one hour from now.</summary>
		public long MaintenanceTime;
		public bool MustUpdate;
		public string BuildVersion = "10";
		/// <summary>slotId of the version file: the slot opened on first launch (-1 = none, 0 = farraoh).</summary>
		public int FirstSlot = -1;
		public bool ShowNfl = true;
		public bool Christmas;

		// Behaviour switches.
		/// <summary>Queued (token) replies as Base64 Rijndael text instead of plain JSON (server_api.md §4.2).</summary>
		public bool EncryptReplies;
		/// <summary>Check uid, nonce and hash inside the token; a bad token gets "unauthorized request".</summary>
		public bool CheckTokens = true;
		/// <summary>Seconds a nonce stays valid; an older one gets "unauthorized request" (0: it never expires).</summary>
		public int SessionSeconds;
		/// <summary>New players may spin the daily wheel at once (time_left 0 opens it after login).</summary>
		public bool DailyReadyForNewPlayers;
		public int PeriodicSeconds = 3600;
		/// <summary>Moves the server clock, e.g. TimeSpan.FromDays(1) to make the daily bonus due.</summary>
		public TimeSpan TimeOffset = TimeSpan.Zero;
		public Random Random = new Random();

		/// <summary>Boards ([reel][row], 5 x 3) used, in order, by the next spins instead of random reels.</summary>
		public readonly Queue<int[][]> NextReels = new Queue<int[][]>();

		public Server(int port = 0)
		{
			Port = port;
			Requests = new RequestLog();
			Players = new PlayerStore();
			RegisterLogin();
			RegisterUser();
			RegisterShop();
			RegisterSpins();
			RegisterBonus();
			RegisterSocial();
		}

		public DateTime Now { get { return DateTime.UtcNow + TimeOffset; } }
		public long Epoch { get { return (long)(Now - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; } }

		public void Start()
		{
			if (_running)
			{
				return;
			}
			for (int attempt = 0; ; attempt++)
			{
				int port = Port == 0 ? FreePort() : Port;
				var listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				listener.Prefixes.Add("http://localhost:" + port + "/");
				try
				{
					listener.Start();
				}
				catch (Exception)
				{
					listener.Close();
					if (Port != 0 || attempt > 5)
					{
						throw;
					}
					continue;
				}
				Port = port;
				_listener = listener;
				break;
			}
			_running = true;
			_thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			_thread.Start();
		}

		public void Stop()
		{
			if (!_running)
			{
				return;
			}
			_running = false;
			try
			{
				_listener.Stop();
				_listener.Close();
			}
			catch (Exception)
			{
			}
			_thread.Join(2000);
		}

		private static int FreePort()
		{
			var socket = new TcpListener(IPAddress.Loopback, 0);
			socket.Start();
			int port = ((IPEndPoint)socket.LocalEndpoint).Port;
			socket.Stop();
			return port;
		}

		private void Loop()
		{
			while (_running)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (Exception)
				{
					if (!_running)
					{
						return;
					}
					continue;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}

		private void Serve(HttpListenerContext context)
		{
			try
			{
				var request = context.Request;
				string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
				string body = string.Empty;
				if (request.HasEntityBody)
				{
					using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
					{
						body = reader.ReadToEnd();
					}
				}
				int apiIndex = path.IndexOf("api/", StringComparison.Ordinal);
				if (apiIndex >= 0 && (apiIndex == 0 || path[apiIndex - 1] == '/'))
				{
					string form = body.Length > 0 ? body : request.Url.Query.TrimStart('?');
					string reply;
					string contentType;
					lock (Sync)
					{
						reply = HandleApi(request.HttpMethod, path.Substring(apiIndex + 4).TrimEnd('/'), form, out contentType);
					}
					Send(context, 200, contentType, Encoding.UTF8.GetBytes(reply));
				}
				else
				{
					ServeFile(context, path);
				}
			}
			catch (Exception e)
			{
				try
				{
					Send(context, 500, "text/plain", Encoding.UTF8.GetBytes("server error: " + e.Message));
				}
				catch (Exception)
				{
				}
			}
		}

		private static void Send(HttpListenerContext context, int status, string contentType, byte[] bytes)
		{
			var response = context.Response;
			response.StatusCode = status;
			response.ContentType = contentType;
			response.ContentLength64 = bytes.Length;
			if (context.Request.HttpMethod != "HEAD")
			{
				response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			response.OutputStream.Close();
			response.Close();
		}

		/// <summary>Decodes, checks and routes one API call; returns the reply body.</summary>
		public string HandleApi(string method, string name, string form, out string contentType)
		{
			var record = new ServerRequest { Time = Now, Method = method, Path = "api/" + name };
			var fields = ParseQuery(form);
			bool direct = _directRoutes.ContainsKey(name);
			var reply = new JObject();
			Player player = null;
			try
			{
				if (!direct)
				{
					player = CheckToken(name, fields);
					record.Uid = player.Id;
				}
				string data;
				if (fields.TryGetValue("data", out data) && data.Length > 0)
				{
					string plain;
					try
					{
						plain = AES.Decrypt(data);
					}
					catch (Exception)
					{
						throw new ServerFailure("wrong data");
					}
					foreach (var pair in ParseQuery(plain))
					{
						record.Args[pair.Key] = pair.Value;
					}
				}
				foreach (var pair in fields)
				{
					if (pair.Key != "data" && pair.Key != "token")
					{
						record.Args[pair.Key] = pair.Value;
					}
				}
				var call = new Call { Name = name, Args = record.Args, Player = player };
				Func<Call, JToken> handler;
				if (!(direct ? _directRoutes : _routes).TryGetValue(name, out handler))
				{
					throw new ServerFailure("unknown request " + name);
				}
				JToken result = handler(call);
				if (call.Player != null)
				{
					player = call.Player;
					record.Uid = player.Id;
				}
				reply["success"] = true;
				if (player != null && player.Nonce != null)
				{
					reply["nonce"] = player.Nonce;
				}
				reply["data"] = result ?? new JObject();
				record.Success = true;
			}
			catch (Exception e)
			{
				var failure = e as ServerFailure;
				string message = failure != null ? failure.Message : "server error: " + e.Message;
				reply["success"] = false;
				reply["message"] = message;
				if (player != null && player.Nonce != null)
				{
					reply["nonce"] = player.Nonce;
				}
				if (failure != null && failure.Data != null)
				{
					reply["data"] = failure.Data;
				}
				record.Success = false;
				record.Message = message;
			}
			string json = reply.ToString(Formatting.None);
			record.Reply = json;
			Requests.Add(record);
			if (Log != null)
			{
				Log("[server] " + record);
			}
			if (direct || EncryptReplies)
			{
				contentType = "text/plain";
				return AES.Encrypt(json);
			}
			contentType = "application/json";
			return json;
		}

		/// <summary>
		/// The token field is "uid;esc(AES(md5(controller + userHash + action) + nonce))" (server_api.md §3.2).
		/// </summary>
		private Player CheckToken(string name, Dictionary<string, string> fields)
		{
			string token;
			fields.TryGetValue("token", out token);
			token = token ?? string.Empty;
			int split = token.IndexOf(';');
			int uid;
			int.TryParse(split >= 0 ? token.Substring(0, split) : token, out uid);
			Player player = Players.Get(uid);
			if (player == null)
			{
				throw new ServerFailure("unauthorized request");
			}
			if (!CheckTokens)
			{
				return player;
			}
			string secret = split >= 0 ? token.Substring(split + 1) : string.Empty;
			string plain;
			try
			{
				plain = AES.Decrypt(secret);
			}
			catch (Exception)
			{
				throw new ServerFailure("unauthorized request");
			}
			if (plain.Length < 32 || player.Nonce == null || plain.Substring(32) != player.Nonce)
			{
				throw new ServerFailure("unauthorized request");
			}
			if (SessionSeconds > 0 && (Now - player.NonceTime).TotalSeconds > SessionSeconds)
			{
				throw new ServerFailure("unauthorized request");
			}
			string controller = name.Contains("/") ? name.Substring(0, name.IndexOf('/')) : name;
			string action = name.Contains("/") ? name.Substring(name.IndexOf('/') + 1) : "index";
			string hash = plain.Substring(0, 32);
			foreach (string userHash in player.Hashes.Concat(new[] { string.Empty }))
			{
				if (Md5(controller + userHash + action) == hash)
				{
					return player;
				}
			}
			throw new ServerFailure("unauthorized request");
		}

		public static string Md5(string text)
		{
			using (var md5 = MD5.Create())
			{
				byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
				var builder = new StringBuilder();
				foreach (byte b in bytes)
				{
					builder.Append(b.ToString("x2"));
				}
				return builder.ToString();
			}
		}

		/// <summary>Form decoding, split on '&amp;' only; '+' is a space.</summary>
		public static Dictionary<string, string> ParseQuery(string text)
		{
			var result = new Dictionary<string, string>();
			foreach (string part in (text ?? string.Empty).Split('&'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				int eq = part.IndexOf('=');
				string key = Unescape(eq < 0 ? part : part.Substring(0, eq));
				result[key] = eq < 0 ? string.Empty : Unescape(part.Substring(eq + 1));
			}
			return result;
		}

		private static string Unescape(string text)
		{
			try
			{
				return Uri.UnescapeDataString(text.Replace('+', ' '));
			}
			catch (Exception)
			{
				return text;
			}
		}

		public static string Summary(Dictionary<string, string> args)
		{
			var parts = new List<string>();
			foreach (var pair in args)
			{
				if (pair.Key == "ver")
				{
					continue;
				}
				string value = pair.Value.Replace("\n", "\\n");
				if (value.Length > 40)
				{
					value = value.Substring(0, 37) + "...";
				}
				parts.Add(pair.Key + "=" + value);
			}
			return string.Join(" ", parts);
		}

		/// <summary>From now on answers the named queued request with success false and this message (for tests of the client's error branches).</summary>
		public void Fail(string name, string message)
		{
			_routes[name] = call => { throw new ServerFailure(message); };
		}

		/// <summary>Registers a queued API handler (token-checked, reply plain or encrypted per EncryptReplies).</summary>
		private void Route(string name, Func<Call, JToken> handler)
		{
			_routes[name] = handler;
		}

		/// <summary>Registers a direct login handler (no token; the reply is always encrypted).</summary>
		private void DirectRoute(string name, Func<Call, JToken> handler)
		{
			_directRoutes[name] = handler;
		}

		private void Say(string line)
		{
			if (Log != null)
			{
				Log("[server] " + line);
			}
		}

		/// <summary>A random int in [min, max].</summary>
		public int Roll(int min, int max)
		{
			return Random.Next(min, max + 1);
		}

		public bool Chance(double p)
		{
			return Random.NextDouble() < p;
		}

		public static int Clamp(long value)
		{
			return value > int.MaxValue ? int.MaxValue : value < int.MinValue ? int.MinValue : (int)value;
		}
	}
}
