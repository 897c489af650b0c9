// Stand-in for the engine's Application, Debug, Screen, SystemInfo and Handheld: scene loads go to
// Host, OpenURL records and prints the address, logs print and reach the registered callbacks.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Japanese = 22, Unknown = 42 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallbacks;

		/// <summary>
		/// Fixed at LinuxPlayer in this stub, while Unity reports the platform it actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return Host.systemLanguage; } }
		public static bool isLoadingLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		public static string persistentDataPath
		{
			get
			{
				string path = System.Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Host.RequestLoad(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Host.RequestLoad(name, true); }

		public static void OpenURL(string url)
		{
			Host.openedUrls.Add(url);
			Console.WriteLine("[open url] " + url);
		}

		public static void Quit()
		{
			Host.quitRequested = true;
			foreach (GameObject go in Host.SceneObjects()) go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
		}

		public static void RegisterLogCallback(LogCallback handler) { logCallbacks = handler; }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
		/// <summary>
		/// Both DrawLine overloads draw nothing here, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
			// The stack trace is always empty here, while Unity passes the trace of the log call.
			Application.logCallbacks?.Invoke(text, "", type);
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is fixed text here, while Unity reports the real operating system.
		/// </summary>
		public static string operatingSystem { get { return "Linux 6.1 Debian 64bit"; } }
		public static string deviceModel { get { return "PC"; } }
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}
}
