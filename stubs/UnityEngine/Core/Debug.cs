// Stand-in for UnityEngine.Debug: Log/LogWarning/LogError print `[log]`/`[warning]`/`[error]` lines to the console.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			get
			{
				return Engine.IsDebugBuild;
			}
		}

		public static bool developerConsoleVisible { get; set; }

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Engine.Print(LogType.Log, Text(message));
		}

		public static void Log(object message, Object context)
		{
			Engine.Print(LogType.Log, Text(message));
		}

		public static void LogFormat(string format, params object[] args)
		{
			Engine.Print(LogType.Log, string.Format(format, args));
		}

		public static void LogFormat(Object context, string format, params object[] args)
		{
			Engine.Print(LogType.Log, string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Engine.Print(LogType.Warning, Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			Engine.Print(LogType.Warning, Text(message));
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Engine.Print(LogType.Warning, string.Format(format, args));
		}

		public static void LogError(object message)
		{
			Engine.Print(LogType.Error, Text(message));
		}

		public static void LogError(object message, Object context)
		{
			Engine.Print(LogType.Error, Text(message));
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Engine.Print(LogType.Error, string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			Engine.Print(LogType.Exception, Engine.DescribeException(exception));
		}

		public static void LogException(Exception exception, Object context)
		{
			Engine.Print(LogType.Exception, Engine.DescribeException(exception));
		}

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				Engine.Print(LogType.Assert, "Assertion failed");
			}
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				Engine.Print(LogType.Assert, Text(message));
			}
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}

		public static void Break()
		{
		}
	}
}
