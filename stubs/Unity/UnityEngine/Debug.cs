// Stand-in for UnityEngine.Debug (Unity 4 API): writes each message to standard output (warnings and
// errors with their kind in front) and hands it to the callback that Application.RegisterLogCallback
// set, once: a message logged from inside that callback is written but not handed back to it.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object s_Lock = new object();
		[ThreadStatic]
		static bool s_InCallback;

		public static void Log(object message)
		{
			Write(LogType.Log, message, null);
		}

		public static void Log(object message, Object context)
		{
			Write(LogType.Log, message, null);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message, null);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message, null);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
		}

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			string line;
			switch (type)
			{
				case LogType.Warning:
					line = "Warning: " + text;
					break;
				case LogType.Error:
				case LogType.Assert:
					line = "Error: " + text;
					break;
				case LogType.Exception:
					line = "Exception: " + text + (stackTrace == null ? "" : Environment.NewLine + stackTrace);
					break;
				default:
					line = text;
					break;
			}
			lock (s_Lock)
				Console.Out.WriteLine(line);
			EngineLoop.Log(type, line);

			Application.LogCallback callback = Application.s_LogCallback;
			if (callback == null || s_InCallback)
				return;
			s_InCallback = true;
			try
			{
				callback(text, stackTrace ?? "", type);
			}
			finally
			{
				s_InCallback = false;
			}
		}
	}
}
