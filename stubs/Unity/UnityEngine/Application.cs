// Stand-in for UnityEngine.Application (Unity 4 API). LoadLevel and Quit take effect at the end of the
// frame (EngineLoop); the platform is a desktop player; persistentDataPath is the folder that the
// environment variable GAME_DATA_PATH names, else a folder "Game" under the user's local data.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_LogCallback;
		internal static bool s_QuitRequested;

		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get; internal set; }

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			s_LogCallback = handler;
		}

		public static void LoadLevel(string name)
		{
			EngineLoop.RequestLevel(name);
		}

		public static void Quit()
		{
			s_QuitRequested = true;
		}
	}
}
