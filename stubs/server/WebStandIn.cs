// Stands in for the game's web servers (school.example, levels.example, studentdata.example, licence.example and the
// ES2Web endpoint): one in-memory HTTP server. The engine stand-in's WWW sends every request of the game here, with the
// original host name in the header X-Original-Host. Tests start it in-process: WebStandIn.Start(), AddAccount, the
// stored data (Progress, Screenshots, Students, Es2Files), Dispose.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Server
{
	public sealed record ProgressEntry(string Username, string Level, int Percent, int SessionId, int SessionLength);

	public sealed record Screenshot(int Id, string Username, string Kind, string Level, string Title, string Description, string SaveSlot, byte[] Png);

	public sealed record Student(int Id, string Name, string Initial, string Password);

	public sealed partial class WebStandIn : IDisposable
	{
		sealed class Account
		{
			public string Name;
			public string Password;
			public int LoginID;
		}

		readonly object gate = new object();
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
		readonly List<ProgressEntry> progress = new List<ProgressEntry>();
		readonly List<Screenshot> screenshots = new List<Screenshot>();
		readonly List<Student> students = new List<Student>();
		readonly Dictionary<(string User, string File, string Tag), string> es2 = new Dictionary<(string User, string File, string Tag), string>();
		int lastScreenshotId;
		WebApplication app;

		/// <summary>The address the server listens on, e.g. http://127.0.0.1:5080 (the value for PROGRAM_WEB_STANDIN).</summary>
		public string BaseUrl { get; private set; }

		/// <summary>Starts the server; the default binds 127.0.0.1 on a free port.</summary>
		public static WebStandIn Start(string urls = "http://127.0.0.1:0")
		{
			var server = new WebStandIn();
			WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls(urls);
			server.app = builder.Build();
			server.app.Run(server.Handle);
			server.app.Start();
			server.BaseUrl = server.app.Urls.First().TrimEnd('/');
			return server;
		}

		/// <summary>A school account that can log in; each account gets its own integer loginID.</summary>
		public void AddAccount(string username, string password)
		{
			lock (gate)
			{
				if (accounts.TryGetValue(username, out Account account))
					account.Password = password;
				else
					accounts[username] = new Account { Name = username, Password = password, LoginID = accounts.Count + 1 };
			}
		}

		public IReadOnlyList<ProgressEntry> Progress { get { lock (gate) return progress.ToArray(); } }

		public IReadOnlyList<Screenshot> Screenshots { get { lock (gate) return screenshots.ToArray(); } }

		public IReadOnlyList<Student> Students { get { lock (gate) return students.ToArray(); } }

		/// <summary>The ES2Web data: (webusername, webfilename, tag) to the base64 text uploaded.</summary>
		public IReadOnlyDictionary<(string User, string File, string Tag), string> Es2Files
		{
			get { lock (gate) return new Dictionary<(string User, string File, string Tag), string>(es2); }
		}

		internal void WaitForShutdown()
		{
			app.WaitForShutdown();
		}

		public void Dispose()
		{
			app.StopAsync().GetAwaiter().GetResult();
			app.DisposeAsync().AsTask().GetAwaiter().GetResult();
		}
	}
}
