// Stand-in for UnityEngine.SceneManagement: a scene's content comes from a builder the host registered under the
// scene's name; loads (Single or Additive) and unloads happen at the start of the next frame, as in Unity, and the
// objects not kept by DontDestroyOnLoad go with their scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	sealed class SceneData
	{
		internal string name;
		internal int buildIndex = -1;
		internal bool loaded = true;

		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<string> buildOrder = new List<string>();
		internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
		internal static SceneData active;
		internal static SceneData building;
		internal static SceneData DontDestroy;

		internal static SceneData placing { get { return building ?? active; } }

		internal static void Reset()
		{
			builders.Clear();
			buildOrder.Clear();
			loadedScenes.Clear();
			building = null;
			DontDestroy = new SceneData { name = "DontDestroyOnLoad" };
			active = new SceneData { name = "" };
			loadedScenes.Add(active);
		}

		static SceneData()
		{
			Reset();
		}

		internal void Unload()
		{
			loaded = true;
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.scene == this && go.transform.parentValue == null && !go.destroyed)
					Engine.DestroyNow(go);
			loaded = false;
			loadedScenes.Remove(this);
			if (active == this)
				active = loadedScenes.FirstOrDefault() ?? new SceneData { name = "" };
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		internal SceneData data;

		public string name { get { return data == null ? null : data.name; } }
		internal int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
	}

	public static class SceneManager
	{
		sealed class Pending
		{
			internal string name;
			internal LoadSceneMode mode;
			internal bool unload;
			internal AsyncOperation operation;
		}

		static readonly List<Pending> pending = new List<Pending>();

		public static Scene GetActiveScene()
		{
			return new Scene { data = SceneData.active };
		}

		public static void LoadScene(string sceneName)
		{
			LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		internal static void LoadScene(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= SceneData.buildOrder.Count)
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
			else
				LoadScene(SceneData.buildOrder[sceneBuildIndex]);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (sceneName == null || !SceneData.builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var op = new AsyncOperation();
			pending.Add(new Pending { name = sceneName, mode = mode, operation = op });
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			if (!SceneData.loadedScenes.Any(s => s.name == sceneName))
			{
				Debug.LogError("Scene to unload is invalid");
				return null;
			}
			if (SceneData.loadedScenes.Count == 1)
			{
				Debug.LogError("Unloading the last loaded scene " + sceneName + " is not supported.");
				return null;
			}
			var op = new AsyncOperation();
			pending.Add(new Pending { name = sceneName, unload = true, operation = op });
			return op;
		}

		internal static void Reset()
		{
			pending.Clear();
		}

		// At the start of a frame: carry out the loads and unloads asked for before it.
		internal static void LoadPending()
		{
			foreach (Pending p in pending.ToArray())
			{
				if (!p.operation.allowSceneActivation)
					continue;
				pending.Remove(p);
				if (p.unload)
				{
					SceneData scene = SceneData.loadedScenes.FirstOrDefault(s => s.name == p.name);
					if (scene != null)
						scene.Unload();
				}
				else
					Load(p.name, p.mode);
				p.operation.isDoneValue = true;
			}
		}

		internal static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (SceneData s in SceneData.loadedScenes.ToArray())
					s.Unload();
			var scene = new SceneData { name = sceneName, buildIndex = SceneData.buildOrder.IndexOf(sceneName) };
			SceneData.loadedScenes.Add(scene);
			if (mode == LoadSceneMode.Single || SceneData.active == null || !SceneData.active.loaded)
				SceneData.active = scene;
			SceneData.building = scene;
			Engine.holdLifecycle++;
			try
			{
				SceneData.builders[sceneName]();
			}
			finally
			{
				Engine.holdLifecycle--;
				SceneData.building = null;
			}
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.scene == scene && go.transform.parentValue == null && !go.destroyed)
					Cloner.Normalize(go);
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.scene == scene && go.transform.parentValue == null && go.activeSelf && !go.destroyed)
					Engine.Activate(go);
		}
	}
}
