// Stand-ins for Unity's Time (a simulated clock: each frame advances by a fixed step, timeScale honoured), Input
// (keys, mouse and axes the host sets), Screen (a fixed size), Application, PlayerPrefs (a file under
// persistentDataPath), Debug (prints), Resources (assets the host registered), LayerMask and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal const float frameStep = 0.02f;
		internal static double timeValue;
		internal static double fixedTimeValue = -0.02;
		internal static bool inFixedStep;
		static int frames;
		static float scale = 1f;

		public static float time { get { return (float)(inFixedStep ? fixedTimeValue : timeValue); } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameStep * scale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get { return frames; } }

		public static float timeScale
		{
			get { return scale; }
			set { scale = Math.Max(0f, value); }
		}

		internal static void BeginFrame()
		{
			if (frames > 0)
				timeValue += frameStep * scale;
			frames++;
		}

		// Fixed steps catch up with game time, one fixed step per frame at timeScale 1.
		internal static bool NextFixedStep()
		{
			if (fixedTimeValue + fixedDeltaTime > timeValue + 1e-6)
				return false;
			fixedTimeValue += fixedDeltaTime;
			return true;
		}

		internal static void Reset()
		{
			timeValue = 0;
			fixedTimeValue = -0.02;
			frames = 0;
			scale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3];
		static bool[] buttonsDown = new bool[3], buttonsUp = new bool[3];
		static bool[] nextButtonsDown = new bool[3], nextButtonsUp = new bool[3];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool anyKey { get { return held.Count > 0 || buttons[0] || buttons[1] || buttons[2]; } }
		public static bool anyKeyDown { get { return down.Count > 0 || buttonsDown[0] || buttonsDown[1] || buttonsDown[2]; } }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		internal static void Press(KeyCode key)
		{
			held.Add(key);
			nextDown.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			held.Remove(key);
			nextUp.Add(key);
		}

		internal static void MouseButton(int button, bool pressed)
		{
			buttons[button] = pressed;
			if (pressed)
				nextButtonsDown[button] = true;
			else
				nextButtonsUp[button] = true;
		}

		// What the host set since the last frame is what this frame sees as pressed or released.
		internal static void BeginFrame()
		{
			down = nextDown;
			up = nextUp;
			nextDown = new HashSet<KeyCode>();
			nextUp = new HashSet<KeyCode>();
			buttonsDown = nextButtonsDown;
			buttonsUp = nextButtonsUp;
			nextButtonsDown = new bool[3];
			nextButtonsUp = new bool[3];
		}

		internal static void Reset()
		{
			held.Clear();
			axes.Clear();
			Array.Clear(buttons, 0, 3);
			nextDown.Clear();
			nextUp.Clear();
			nextButtonsDown = new bool[3];
			nextButtonsUp = new bool[3];
			BeginFrame();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public static class Application
	{
		internal static string dataPath;
		internal static readonly List<string> openedUrls = new List<string>();
		internal static bool quitRequested;

		public static bool isEditor { get { return false; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		// A folder a setting chooses (PROGRAM_DATA_PATH), else the user's data folder; the host may set it.
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					dataPath = Environment.GetEnvironmentVariable("PROGRAM_DATA_PATH");
					if (string.IsNullOrEmpty(dataPath))
						dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
				}
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
		}

		public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

		public static void LoadLevel(int index)
		{
			SceneManagement.SceneManager.LoadScene(index);
		}

		public static void CaptureScreenshot(string filename)
		{
			ScreenImage.Capture(filename);
		}

		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != File)
				{
					loadedFrom = File;
					values = System.IO.File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(loadedFrom))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
		}

		public static int GetInt(string key)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString());
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
		}
	}

	public static class Debug
	{
		internal static readonly List<string> lines = new List<string>();
		internal static bool quiet;

		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			lines.Add(line);
			if (!quiet)
				Console.WriteLine(line);
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDoneValue = true };
		}
	}

	public class AsyncOperation : YieldInstruction, IYieldWait
	{
		internal bool isDoneValue;

		public bool allowSceneActivation { get; set; } = true;

		bool IYieldWait.keepWaiting { get { return !isDoneValue; } }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		internal int mask;

		// Unity's built-in layers, then the game's own layers numbered from 8 as they are first named.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			int i = names.IndexOf(layerName);
			if (i >= 0)
				return i;
			names.Add(layerName);
			return names.Count - 1;
		}

		internal static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names.Count ? names[layer] : "";
		}

		public static implicit operator int(LayerMask mask) { return mask.mask; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
