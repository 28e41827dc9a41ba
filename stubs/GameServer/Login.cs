// Game-server stand-in: static files (version file, SlotInfo.json, blank bundles and pictures, server_api.md §10)
// and the direct login calls api/login/init, api/registration and api/registration/login (§3.3, §6.1, §6.2).
using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public partial class Server
	{
		private int _slotHint;
		private int _slotHintSerial;

		/// <summary>The slot the client last asked files for (SlotInfo.json or a slot bundle), 0 if none.</summary>
		public int LastSlotHint { get { return _slotHint; } }

		private void RegisterLogin()
		{
			DirectRoute("login/init", LoginInit);
			DirectRoute("registration", Registration);
			DirectRoute("registration/login", RegistrationLogin);
		}

		private void ServeFile(HttpListenerContext context, string path)
		{
			string file = path.Substring(path.LastIndexOf('/') + 1);
			string body = null;
			string type = "application/json";
			if (path.StartsWith("BuildVersions/", StringComparison.OrdinalIgnoreCase) && file.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
			{
				body = VersionFile().ToString(Formatting.None);
			}
			else if (file.Equals("SlotInfo.json", StringComparison.OrdinalIgnoreCase))
			{
				string[] parts = path.Split('/');
				string level = parts.Length >= 2 ? parts[parts.Length - 2] : string.Empty;
				int slot = Levels.SlotId(level);
				HintSlot(slot);
				int stages = slot > 0 ? Levels.BonusStages[slot - 1] : 1;
				var versions = new JArray();
				for (int i = 0; i < stages; i++)
				{
					versions.Add(1);
				}
				body = new JObject { { "Level", level }, { "BGCount", stages }, { "SlotVersion", 1 }, { "BGVersion", versions } }.ToString(Formatting.None);
			}
			else if (path.IndexOf("Bundles/", StringComparison.OrdinalIgnoreCase) >= 0 || file.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase))
			{
				// A blank bundle; a slot scene or bonus bundle also tells which slot is being opened.
				int cut = file.IndexOf("_scene_", StringComparison.Ordinal);
				if (cut < 0)
				{
					cut = file.IndexOf("_bonus_game_", StringComparison.Ordinal);
				}
				if (cut > 0)
				{
					HintSlot(Levels.SlotId(file.Substring(0, cut)));
				}
				body = "UnityFS blank bundle";
				type = "application/octet-stream";
			}
			else if (file.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
			{
				// A blank picture, e.g. a Facebook avatar when GAME_HOST sends every URL here.
				body = "JFIF blank picture";
				type = "image/jpeg";
			}
			else if (path.Length == 0)
			{
				body = "ok";
				type = "text/plain";
			}
			var log = new ServerRequest { Time = Now, Method = context.Request.HttpMethod, Path = path, Success = body != null, Message = body != null ? null : "not found" };
			Requests.Add(log);
			Say((path.Length > 0 ? path : "/") + " -> " + (body != null ? "success" : "not found"));
			if (body == null)
			{
				Send(context, 404, "application/json", Encoding.UTF8.GetBytes("{\"success\":false,\"message\":\"not found\"}"));
				return;
			}
			Send(context, 200, type, Encoding.UTF8.GetBytes(body));
		}

		private void HintSlot(int slot)
		{
			if (slot > 0)
			{
				lock (Sync)
				{
					_slotHint = slot;
					_slotHintSerial++;
				}
			}
		}

		/// <summary>Moves the player to the slot the client loaded last, if that happened since the last look.</summary>
		private void FollowSlotHint(Player p)
		{
			if (_slotHintSerial > p.SlotHintSeen)
			{
				p.SlotHintSeen = _slotHintSerial;
				if (p.Slot != _slotHint)
				{
					p.Slot = _slotHint;
					p.Bonus = null;
					p.Risk = null;
					p.SpecialIcons = 0;
				}
			}
		}

		public JObject VersionFile()
		{
			var json = new JObject
			{
				{ "instance", BaseUrl },
				{ "overrideBuildVersion", BuildVersion },
				{ "slotId", FirstSlot },
				{ "nflopen", ShowNfl },
				{ "bundlesURL", BaseUrl + "Bundles/LevelsAndroidV10/" },
				{ "mustUpdate", MustUpdate },
				{ "maintenance", Maintenance },
				{ "christmas", Christmas }
			};
			if (Maintenance)
			{
				json["maintenanceTime"] = Clamp(MaintenanceTime > 0 ? MaintenanceTime : Epoch + 3600);
			}
			return json;
		}

		private Player NewPlayer()
		{
			var p = Players.Create();
			var now = Now;
			p.Created = now;
			p.PeriodicNextAt = now;
			p.DailyNextAt = DailyReadyForNewPlayers ? now : now.AddDays(1);
			return p;
		}

		private void StartSession(Player p)
		{
			const string letters = "abcdefghijklmnopqrstuvwxyz0123456789";
			var builder = new StringBuilder();
			for (int i = 0; i < 12; i++)
			{
				builder.Append(letters[Random.Next(letters.Length)]);
			}
			p.Nonce = builder.ToString();
			p.NonceTime = Now;
			p.Bonus = null;
			p.Risk = null;
			p.SpecialIcons = 0;
			p.SlotHintSeen = _slotHintSerial;
			// Gifts sent to this Facebook id before the player existed.
			if (p.FacebookId != null)
			{
				foreach (var sender in TakePendingGifts(p.FacebookId))
				{
					p.Gifts[p.NextGiftId++] = sender;
				}
			}
		}

		private JObject LoginInit(Call call)
		{
			string accType = call.Arg("acc_type", string.Empty);
			Player p;
			bool created = false;
			if (accType == "fb")
			{
				string extId = call.Arg("ext_id", string.Empty);
				if (extId.Length == 0)
				{
					throw new ServerFailure("empty ext_id");
				}
				p = Players.ByFacebook(extId);
				if (p == null)
				{
					p = NewPlayer();
					p.FacebookId = extId;
					created = true;
				}
				p.Hashes.Add(Md5(extId));
			}
			else
			{
				string udid = call.Arg("udid", string.Empty);
				if (udid.Length == 0)
				{
					throw new ServerFailure("empty udid");
				}
				p = Players.ByUdid(udid);
				if (p == null)
				{
					p = NewPlayer();
					p.Udid = udid;
					created = true;
				}
				p.Hashes.Add(udid);
			}
			p.AccountType = accType;
			p.IsNew = created;
			p.Locale = call.Arg("locale", p.Locale);
			p.DeviceToken = call.Arg("device_token", p.DeviceToken);
			StartSession(p);
			call.Player = p;
			// offers first: the client tests data[0]/finish_at to tell the offer layouts apart.
			var data = new JObject
			{
				{ "offers", OffersObject() },
				{ "id", p.Id },
				{ "is_new", created },
				{ "time", Epoch },
				{ "version", new JObject { { "current", BuildVersion } } },
				{ "user_status", UserStatus(p, false) },
				{ "statistics", new JObject { { "split", 1 } } },
				{ "achievments", new JObject { { "data", Achievements.List(p) } } },
				{ "showcase", Showcase() }
			};
			if (AllSlotsFinish != null)
			{
				data["allslots"] = new JObject { { "start_at", Stamp(Now.AddDays(-1)) }, { "finish_at", Stamp(AllSlotsFinish.Value) } };
			}
			return data;
		}

		/// <summary>Legacy: creates the player; an existing udid fails so the client falls back to registration/login.</summary>
		private JObject Registration(Call call)
		{
			string udid = call.Arg("udid", string.Empty);
			string fbId = call.Arg("fb_id");
			if (udid.Length == 0)
			{
				throw new ServerFailure("empty udid");
			}
			if ((fbId != null && Players.ByFacebook(fbId) != null) || Players.ByUdid(udid) != null)
			{
				throw new ServerFailure("user already registered");
			}
			var p = NewPlayer();
			p.Udid = udid;
			p.Hashes.Add(udid);
			if (fbId != null)
			{
				p.FacebookId = fbId;
				p.Hashes.Add(Md5(fbId));
			}
			p.AccountType = call.Arg("acc_type", "guest");
			StartSession(p);
			call.Player = p;
			return new JObject { { "id", p.Id } };
		}

		private JObject RegistrationLogin(Call call)
		{
			string udid = call.Arg("udid", string.Empty);
			Player p = Players.ByUdid(udid);
			if (p == null)
			{
				foreach (var candidate in Players.All)
				{
					if (candidate.FacebookId != null && Md5(candidate.FacebookId) == udid)
					{
						p = candidate;
					}
				}
			}
			if (p == null)
			{
				throw new ServerFailure("user not found");
			}
			p.Hashes.Add(udid);
			p.IsNew = false;
			StartSession(p);
			call.Player = p;
			return new JObject { { "id", p.Id } };
		}
	}
}
