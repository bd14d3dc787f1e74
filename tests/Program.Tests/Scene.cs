// Test helpers: a fresh engine per test (its own data folder), and objects built as a scene or prefab would hold them.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Hosting;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly string dataPath;

		protected GameTest()
		{
			dataPath = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataPath);
			Host.Reset(dataPath);
			Host.Quiet = true;
		}

		public virtual void Dispose()
		{
			try { Directory.Delete(dataPath, true); } catch (IOException) { }
		}

		protected static GameObject Make(string name, Transform parent = null, bool active = true)
		{
			var go = new GameObject();
			go.name = name;
			if (parent != null)
				go.transform.SetParent(parent, false);
			if (!active)
				go.SetActive(false);
			return go;
		}

		protected static T Make<T>(string name, Transform parent = null) where T : Component
		{
			return Make(name, parent).AddComponent<T>();
		}
	}

	// A test whose game talks to the web stand-in: the server runs on a free loopback port and the setting points
	// the game's requests at it.
	public abstract class WebTest : GameTest
	{
		protected readonly Server.WebStandIn server;
		readonly string savedSetting;

		protected WebTest()
		{
			server = Server.WebStandIn.Start();
			savedSetting = Environment.GetEnvironmentVariable("PROGRAM_WEB_STANDIN");
			Environment.SetEnvironmentVariable("PROGRAM_WEB_STANDIN", server.BaseUrl);
		}

		public override void Dispose()
		{
			Environment.SetEnvironmentVariable("PROGRAM_WEB_STANDIN", savedSetting);
			server.Dispose();
			base.Dispose();
		}
	}
}
