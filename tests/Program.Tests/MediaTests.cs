// Media and web through the game: DataLoader fetches the student list over WWW from a local web stand-in.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Program.Tests
{
	public class MediaTests : GameTest
	{
		[Fact]
		public void DataLoaderReadsStudentsFromTheStandIn()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			var seen = new List<string>();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext ctx;
					try { ctx = listener.GetContext(); } catch (Exception) { return; }
					lock (seen) seen.Add(ctx.Request.Headers["X-Original-Host"] + ctx.Request.RawUrl);
					byte[] body = Encoding.UTF8.GetBytes("Username:ann|Initial:A;Username:bob|Initial:B");
					ctx.Response.OutputStream.Write(body, 0, body.Length);
					ctx.Response.Close();
				}
			}) { IsBackground = true }.Start();
			string saved = Environment.GetEnvironmentVariable("PROGRAM_WEB_STANDIN");
			Environment.SetEnvironmentVariable("PROGRAM_WEB_STANDIN", "http://127.0.0.1:" + port);
			try
			{
				Host.RegisterScene("Students", () => Make<DataLoader>("DataLoader"));
				Host.LoadFirstScene("Students");
				Host.RunFrames(3);
			}
			finally
			{
				Environment.SetEnvironmentVariable("PROGRAM_WEB_STANDIN", saved);
				listener.Stop();
			}
			Assert.Equal(new[] { "studentdata.example/saveme/StudentData.php" }, seen);
			Assert.Equal(2, GameObject.Find("DataLoader").GetComponent<DataLoader>().students.Length);
			Assert.Contains("ann", Host.Log);
			Assert.Empty(Host.Errors);
		}
	}
}
