// Stand-in for UnityEngine.SystemInfo: device facts; deviceUniqueIdentifier is a GUID kept in persistentDataPath (stable per machine).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		private static string s_DeviceId;

		private static string s_DeviceIdPath;

		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Engine.PersistentDataPath, "device_id.txt");
				if (s_DeviceId != null && s_DeviceIdPath == path)
				{
					return s_DeviceId;
				}
				string id = null;
				try
				{
					if (File.Exists(path))
					{
						id = File.ReadAllText(path).Trim();
					}
					if (string.IsNullOrEmpty(id))
					{
						id = Guid.NewGuid().ToString("N");
						File.WriteAllText(path, id);
					}
				}
				catch (Exception)
				{
					if (string.IsNullOrEmpty(id))
					{
						id = Guid.NewGuid().ToString("N");
					}
				}
				s_DeviceId = id;
				s_DeviceIdPath = path;
				return id;
			}
		}

		/// <summary>
		/// Fixed values here and below, unlike Unity, which reports the actual device; deviceName
		/// and processorCount do come from the host.
		/// </summary>
		public static string deviceModel
		{
			get
			{
				return "Stand-in Device";
			}
		}

		public static string deviceName
		{
			get
			{
				return Environment.MachineName;
			}
		}

		public static string operatingSystem
		{
			get
			{
				return "Android OS 7.0 / API-24";
			}
		}

		public static int systemMemorySize
		{
			get
			{
				return 4096;
			}
		}

		public static int graphicsMemorySize
		{
			get
			{
				return 1024;
			}
		}

		public static int processorCount
		{
			get
			{
				return Environment.ProcessorCount;
			}
		}

		public static string processorType
		{
			get
			{
				return "ARMv7";
			}
		}

		public static string graphicsDeviceName
		{
			get
			{
				return "Stand-in GPU";
			}
		}

		public static bool supportsVibration
		{
			get
			{
				return true;
			}
		}
	}

	public sealed class Caching
	{
		public static long maximumAvailableDiskSpace { get; set; }

		public static long spaceOccupied
		{
			get
			{
				return 0L;
			}
		}

		public static bool ready
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Reports success without removing anything.
		/// </summary>
		public static bool CleanCache()
		{
			return true;
		}

		public static bool IsVersionCached(string url, int version)
		{
			return false;
		}
	}
}
