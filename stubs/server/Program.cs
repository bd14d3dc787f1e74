// Stands in for the game's servers when started on their own:
//   dotnet run --project stubs/server -- --urls http://127.0.0.1:5080 [--account name:password ...]
using System;
using System.Collections.Generic;

namespace Server
{
	static class Program
	{
		static int Main(string[] args)
		{
			string urls = "http://127.0.0.1:5080";
			var accounts = new List<string[]>();
			for (int i = 0; i < args.Length; i += 2)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				if (args[i] == "--urls" && value != null)
					urls = value;
				else if (args[i] == "--account" && value != null && value.IndexOf(':') > 0)
					accounts.Add(value.Split(':', 2));
				else
				{
					Console.Error.WriteLine("usage: Server [--urls http://127.0.0.1:5080] [--account name:password ...]");
					return 2;
				}
			}
			using (WebStandIn server = WebStandIn.Start(urls))
			{
				foreach (string[] account in accounts)
					server.AddAccount(account[0], account[1]);
				Console.WriteLine("Web stand-in listening on " + server.BaseUrl + " (set PROGRAM_WEB_STANDIN=" + server.BaseUrl + "); Ctrl+C stops it");
				server.WaitForShutdown();
			}
			return 0;
		}
	}
}
