// The host's part of the engine stand-in, used only by the example and the tests (Unity's editor and player do this
// in a real build): register scene builders and Resources assets, build prefab assets, load the first scene, run
// frames or seconds of game time, set input for the next frame, and read back what the game logged.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.Hosting
{
	public static partial class Host
	{
		// Starts afresh: no objects, scenes, assets or input; the clock at zero; the data folder given (or the setting's).
		public static void Reset(string persistentDataPath = null)
		{
			Engine.Reset();
			SceneData.Reset();
			SceneManager.Reset();
			Resources.assets.Clear();
			Time.Reset();
			Input.Reset();
			Debug.lines.Clear();
			Application.openedUrls.Clear();
			Application.quitRequested = false;
			Application.dataPath = persistentDataPath;
			ResetPhysics();
			ResetUI();
			ResetMedia();
			ResetWeb();
		}

		// Each part of the stand-in that keeps state of its own clears it here (Physics/, UI/, Media/, Web/).
		static partial void ResetPhysics();
		static partial void ResetUI();
		static partial void ResetMedia();
		static partial void ResetWeb();

		public static bool Quiet
		{
			get { return Debug.quiet; }
			set { Debug.quiet = value; }
		}

		public static void RegisterScene(string name, Action build)
		{
			SceneData.builders[name] = build;
			if (!SceneData.buildOrder.Contains(name))
				SceneData.buildOrder.Add(name);
		}

		public static void RegisterAsset(string path, Object asset)
		{
			Resources.assets[path] = asset;
		}

		// Builds objects that belong to no scene (a prefab asset): they never run and are never found.
		public static T Asset<T>(Func<T> build)
		{
			SceneData saved = SceneData.building;
			SceneData.building = new SceneData { name = "(asset)", loaded = false };
			Engine.holdLifecycle++;
			try
			{
				T asset = build();
				GameObject root = asset as GameObject ?? (asset as Component)?.gameObject;
				if (root != null)
					Cloner.Normalize(root);
				return asset;
			}
			finally
			{
				Engine.holdLifecycle--;
				SceneData.building = saved;
			}
		}

		// Loads the first scene as the player does before its first frame.
		public static void LoadFirstScene(string name)
		{
			SceneManager.Load(name, LoadSceneMode.Single);
		}

		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames; i++)
				Engine.Frame();
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)Math.Ceiling(seconds / Time.frameStep / Math.Max(Time.timeScale, 1e-3f)));
		}

		// Runs frames until the condition holds (at most the given seconds of game time); tells whether it held.
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Time.frameStep);
			for (int i = 0; i < frames && !condition(); i++)
				Engine.Frame();
			return condition();
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void ReleaseKey(KeyCode key) { Input.Release(key); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
		public static void MouseButton(int button, bool pressed) { Input.MouseButton(button, pressed); }

		public static LayerMask Mask(params string[] layerNames)
		{
			var mask = new LayerMask();
			foreach (string layer in layerNames)
				mask.mask |= 1 << LayerMask.NameToLayer(layer);
			return mask;
		}

		// Every live component of that type in the loaded scenes, active or not.
		public static List<T> FindAll<T>()
		{
			var found = new List<T>();
			foreach (GameObject go in Engine.LiveObjects())
				foreach (Component c in go.components)
					if (c is T && !c.destroyed)
						found.Add((T)(object)c);
			return found;
		}

		public static IReadOnlyList<string> Log { get { return Debug.lines; } }
		public static IReadOnlyList<Exception> Errors { get { return Engine.errors; } }
		public static IReadOnlyList<string> OpenedUrls { get { return Application.openedUrls; } }
		public static bool QuitRequested { get { return Application.quitRequested; } }
		public static bool IsActiveInHierarchy(GameObject go) { return go.activeInHierarchy; }
		public static string SceneOf(GameObject go) { return go.scene == null ? null : go.scene.name; }

		public static IEnumerable<string> LoadedScenes
		{
			get
			{
				foreach (SceneData s in SceneData.loadedScenes)
					yield return s.name;
			}
		}
	}
}
