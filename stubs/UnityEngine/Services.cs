// Stand-in for Unity's Time, Debug, Application, Screen, QualitySettings, SystemInfo, Input and the
// inspector attributes: plain values, a console log and input the host feeds in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static float scaledDelta, unscaledDelta;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float fixedTime { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static int frameCount { get; private set; }
		internal static bool inFixedStep;

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		/// <summary>
		/// This advances only when the host begins a frame, by the frame time fed in. Unity reads a
		/// real clock that also moves within a frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDelta = dt;
			unscaledTime += dt;
			scaledDelta = Math.Min(dt, maximumDeltaTime) * timeScale;
			time += scaledDelta;
		}

		internal static void Reset()
		{
			time = unscaledTime = fixedTime = 0f;
			scaledDelta = unscaledDelta = 0f;
			timeScale = 1f;
			frameCount = 0;
			inFixedStep = false;
		}
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		/// <summary>Raised for every line logged; the host prints them, tests read them.</summary>
		public static event Action<LogType, string> onLog;
		public static bool printToConsole = true;

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (printToConsole) Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
			if (onLog != null) onLog(type, text);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
		Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public static class Application
	{
		static string dataPath;

		/// <summary>The desktop unless the host plays as a phone.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isQuitting;
		public static readonly List<string> openedUrls = new List<string>();

		public static bool isMobilePlatform {
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}

		/// <summary>Where PlayerPrefs keeps its file: UNITY_PERSISTENT_DATA_PATH, else a folder in the user's data.</summary>
		public static string persistentDataPath {
			get {
				if (dataPath == null) {
					dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(dataPath))
						dataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AnimalSurvival");
				}
				return dataPath;
			}
		}

		/// <summary>Points persistentDataPath elsewhere and reloads PlayerPrefs from there.</summary>
		public static void SetPersistentDataPath(string path)
		{
			dataPath = path;
			PlayerPrefs.Reload();
		}

		public static void OpenURL(string url)
		{
			// The address is only recorded and logged; Unity hands it to the system to open.
			openedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			// Only isQuitting is set and PlayerPrefs saved; nothing stops running, whereas Unity's
			// player closes.
			isQuitting = true;
			PlayerPrefs.Save();
			Debug.Log("Application.Quit");
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class QualitySettings
	{
		public static int masterTextureLimit;
		public static float shadowDistance = 50f;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Application.platform == RuntimePlatform.IPhonePlayer ? "iPhone OS 10.3" : Environment.OSVersion.ToString(); } }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51,
		A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		LeftShift = 304, Mouse0 = 323, Mouse1 = 324
	}

	/// <summary>Input as the host feeds it: keys, mouse, touches and axes; a key press lasts one frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> queuedDown = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touchList = new List<Touch>();

		public static Vector3 mousePosition;

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) { if (!held.Contains(key)) queuedDown.Add(key); held.Add(key); }
			else held.Remove(key);
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static void SetTouches(params Touch[] touches)
		{
			touchList.Clear();
			touchList.AddRange(touches);
		}

		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(queuedDown);
			queuedDown.Clear();
		}

		internal static void Reset()
		{
			held.Clear(); down.Clear(); queuedDown.Clear();
			axes.Clear(); touchList.Clear();
			mousePosition = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			float v;
			// An axis never set gives 0 here. Unity throws an ArgumentException for an axis not
			// set up in its input settings.
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
