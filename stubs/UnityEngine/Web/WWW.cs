// Setting: PROGRAM_WEB_STANDIN (e.g. http://127.0.0.1:5080) is the only address reached: http(s) requests go there with their path and query and the URL's host in the header X-Original-Host; unset, no request is made and the host is unreachable.
// Stand-in for UnityEngine.WWW and WWWForm: GET, or POST of a form (url-encoded fields, multipart with binary data),
// over real HTTP; "file://" URLs read the local file. A coroutine that yields a WWW resumes once the reply is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable, IYieldWait
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
		const string Unresolved = "Cannot resolve destination host";
		readonly Task<(byte[] body, string error)> reply;
		readonly int startFrame = Time.frameCount;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			reply = Fetch(url, form);
		}

		static Task<(byte[], string)> Fetch(string url, WWWForm form)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring("file://".Length);
				return Task.FromResult(File.Exists(path) ? (File.ReadAllBytes(path), (string)null) : (new byte[0], "Couldn't open file " + path));
			}
			string standIn = Environment.GetEnvironmentVariable("PROGRAM_WEB_STANDIN");
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https") || string.IsNullOrEmpty(standIn))
				return Task.FromResult((new byte[0], Unresolved));
			var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, standIn.TrimEnd('/') + uri.PathAndQuery);
			request.Headers.Add("X-Original-Host", uri.Host);
			if (form != null)
				request.Content = form.Content();
			return Send(request);
		}

		static async Task<(byte[], string)> Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (TaskCanceledException)
			{
				return (new byte[0], "Request timeout");
			}
			catch (HttpRequestException)
			{
				return (new byte[0], "Cannot connect to destination host");
			}
		}

		// A request takes at least a frame; then the reply is awaited here (at most the client's 30 s), so a yielding
		// coroutine resumes on the next frame.
		bool IYieldWait.keepWaiting
		{
			get
			{
				if (Time.frameCount == startFrame)
					return true;
				reply.Wait();
				return false;
			}
		}

		public string error { get { return reply.Result.error; } }
		public string text { get { return Encoding.UTF8.GetString(reply.Result.body); } }
		public Texture2D texture { get { return Texture2D.FromImage(reply.Result.body); } }

		void IDisposable.Dispose()
		{
		}
	}

	public class WWWForm
	{
		readonly List<(string name, string value)> fields = new List<(string, string)>();
		readonly List<(string name, byte[] data, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

		public WWWForm() { }

		public void AddField(string fieldName, string value)
		{
			fields.Add((fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		// x-www-form-urlencoded fields, or multipart/form-data once binary data was added.
		internal HttpContent Content()
		{
			if (files.Count == 0)
			{
				var pairs = new List<KeyValuePair<string, string>>();
				foreach (var f in fields)
					pairs.Add(new KeyValuePair<string, string>(f.name, f.value));
				return new FormUrlEncodedContent(pairs);
			}
			var multipart = new MultipartFormDataContent();
			foreach (var f in fields)
				multipart.Add(new StringContent(f.value, Encoding.UTF8), f.name);
			foreach (var f in files)
			{
				var part = new ByteArrayContent(f.data);
				part.Headers.ContentType = new MediaTypeHeaderValue(f.mimeType);
				multipart.Add(part, f.name, f.fileName);
			}
			return multipart;
		}
	}
}
