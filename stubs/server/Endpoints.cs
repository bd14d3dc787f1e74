// Stands in for the game's servers' endpoints: the school API (login, progress, screenshots), the level thumbnail
// upload, the student-data PHP pages, the ES2Web endpoint (ES2.php) and the licence check, which always refuses.
// Requests are told apart by the header X-Original-Host plus the path; anything else answers 404.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Server
{
	public sealed partial class WebStandIn
	{
		readonly record struct Reply(int Status, string Type, byte[] Body);

		const string ImagePath = "/api/screenshot-image/";

		async Task Handle(HttpContext context)
		{
			HttpRequest request = context.Request;
			string host = request.Headers["X-Original-Host"].ToString().ToLowerInvariant().Split(':')[0];
			if (host.StartsWith("www."))
				host = host.Substring(4);
			string path = request.Path.Value;
			bool post = HttpMethods.IsPost(request.Method);
			IFormCollection form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
			byte[] capture = null;
			if (form.Files["capture"] is IFormFile file)
			{
				var bytes = new MemoryStream();
				await file.CopyToAsync(bytes);
				capture = bytes.ToArray();
			}
			Reply reply = (host, path) switch
			{
				("school.example", "/api/login") when post => Login(form),
				("school.example", "/api/progress") when post => SaveProgress(form),
				("school.example", "/api/screenshots.json") when !post => ListScreenshots(request.Query),
				("school.example", "/api/screenshot") when post => SaveScreenshot(form, capture, false),
				("levels.example", "/api/screenshot") when post => SaveScreenshot(form, capture, true),
				("school.example", "/api/delete-screenshot") when post => DeleteScreenshot(form),
				("school.example", _) when !post && path.StartsWith(ImagePath) => ScreenshotImage(path.Substring(ImagePath.Length)),
				("school.example", "/es2") => Es2(request.Query, form),
				("studentdata.example", "/saveme/StudentData.php") when !post => ListStudents(),
				("studentdata.example", "/saveme/InsertStudent.php") when post => InsertStudent(form),
				("licence.example", "/api/validate") => Json(403, new { error = "licence refused" }),
				_ => Text(404, "not found"),
			};
			context.Response.StatusCode = reply.Status;
			context.Response.ContentType = reply.Type;
			await context.Response.Body.WriteAsync(reply.Body);
		}

		static Reply Json(int status, object value)
		{
			return new Reply(status, "application/json", JsonSerializer.SerializeToUtf8Bytes(value));
		}

		static Reply Text(int status, string text)
		{
			return new Reply(status, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text));
		}

		static Reply Refused()
		{
			return Json(401, new { status = "failed", error = "unknown auth_token" });
		}

		// The account an auth token from /api/login belongs to, or null (callers hold the lock).
		Account Owner(string token)
		{
			return tokens.TryGetValue(token ?? "", out Account account) ? account : null;
		}

		static string ImageUrl(int id)
		{
			return "http://school.example" + ImagePath + id + ".png";
		}

		// LoginBox.parseJSON: status, authToken, loginID (an integer, LevelProgressTracker int.Parses it). An account keeps
		// its token from login to login: GameManager tags the player's ES2Web saves with it.
		Reply Login(IFormCollection form)
		{
			lock (gate)
			{
				if (accounts.TryGetValue(form["username"].ToString(), out Account account) && account.Password == form["password"].ToString())
				{
					string token = tokens.FirstOrDefault(t => t.Value == account).Key ?? Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
					tokens[token] = account;
					return Json(200, new { status = "success", authToken = token, loginID = account.LoginID.ToString() });
				}
			}
			return Json(200, new { status = "failed", authToken = "", loginID = "" });
		}

		// LevelProgressTracker.UploadProgress: auth_token, level, progress, session_id, session_length.
		Reply SaveProgress(IFormCollection form)
		{
			lock (gate)
			{
				Account account = Owner(form["auth_token"]);
				if (account == null)
					return Refused();
				if (!int.TryParse(form["progress"], out int percent) || !int.TryParse(form["session_id"], out int session) || !int.TryParse(form["session_length"], out int minutes))
					return Json(400, new { status = "failed", error = "progress, session_id and session_length must be integers" });
				progress.Add(new ProgressEntry(account.Name, form["level"].ToString(), percent, session, minutes));
				return Json(200, new { status = "success" });
			}
		}

		// The parseJSON classes of ScreenShot and LoadLevelBoxes read parallel lists screenshot_id, screenshot_url,
		// captionTitle, captionDesc; ScreenshotsPanel's reads screenshot_id, screenshot_url, caption (the title).
		Reply ListScreenshots(IQueryCollection query)
		{
			string kind = query["kind"].ToString(), level = query["level"].ToString();
			lock (gate)
			{
				Account account = Owner(query["auth_token"]);
				if (account == null)
					return Refused();
				Screenshot[] shots = screenshots.Where(s => s.Username == account.Name && s.Kind == kind && s.Level == level).ToArray();
				return Json(200, new
				{
					screenshot_id = shots.Select(s => s.Id),
					screenshot_url = shots.Select(s => ImageUrl(s.Id)),
					captionTitle = shots.Select(s => s.Title),
					captionDesc = shots.Select(s => s.Description),
					caption = shots.Select(s => s.Title),
				});
			}
		}

		// ScreenShot.ForSave: auth_token, kind, level, caption_title, caption_description, save_slot, file "capture";
		// LevelObjects.SaveLevelThumbnail (levels.example): auth_token, kind, level, file "capture" - one per level.
		// A shot with the same kind, level and slot as an earlier one of the player replaces it (keeping its id).
		Reply SaveScreenshot(IFormCollection form, byte[] png, bool thumbnail)
		{
			string kind = form["kind"].ToString(), level = form["level"].ToString();
			string slot = thumbnail ? "thumbnail" : form["save_slot"].ToString();
			lock (gate)
			{
				Account account = Owner(form["auth_token"]);
				if (account == null)
					return Refused();
				if (png == null)
					return Json(400, new { status = "failed", error = "no capture file" });
				// an edited shot comes back with its id as its save slot
				int i = slot == "" ? -1 : screenshots.FindIndex(s => s.Username == account.Name && s.Kind == kind && s.Level == level && (s.SaveSlot == slot || s.Id.ToString() == slot));
				var shot = new Screenshot(i < 0 ? ++lastScreenshotId : screenshots[i].Id, account.Name, kind, level,
					form["caption_title"].ToString(), form["caption_description"].ToString(), slot, png);
				if (i < 0)
					screenshots.Add(shot);
				else
					screenshots[i] = shot;
				return Json(200, new { status = "success", screenshot_id = shot.Id, screenshot_url = ImageUrl(shot.Id) });
			}
		}

		// EditDeleteScreenshot.OnlineDelete: auth_token, id.
		Reply DeleteScreenshot(IFormCollection form)
		{
			lock (gate)
			{
				Account account = Owner(form["auth_token"]);
				if (account == null)
					return Refused();
				int removed = int.TryParse(form["id"], out int id) ? screenshots.RemoveAll(s => s.Id == id && s.Username == account.Name) : 0;
				return removed > 0 ? Json(200, new { status = "success" }) : Json(404, new { status = "failed", error = "no such screenshot" });
			}
		}

		Reply ScreenshotImage(string name)
		{
			lock (gate)
			{
				Screenshot shot = name.EndsWith(".png") && int.TryParse(name.Substring(0, name.Length - 4), out int id) ? screenshots.Find(s => s.Id == id) : null;
				return shot == null ? Text(404, "not found") : new Reply(200, "image/png", shot.Png);
			}
		}

		// ES2Web: webfilename, webusername, tag, mode in the query (webpassword is not checked); upload posts "data".
		Reply Es2(IQueryCollection query, IFormCollection form)
		{
			var key = (User: query["webusername"].ToString(), File: query["webfilename"].ToString(), Tag: query["tag"].ToString());
			lock (gate)
			{
				switch (query["mode"].ToString())
				{
					case "upload":
						if (!form.ContainsKey("data"))
							return Text(400, "no data");
						es2[key] = form["data"].ToString();
						return Text(200, "ok");
					case "download":
						return Text(200, es2.TryGetValue(key, out string data) ? data : "ES2ERROR:05:data does not exist");
					case "delete":
						foreach (var stored in es2.Keys.Where(k => k == key || key.Tag == "" && k.User == key.User && k.File == key.File).ToArray())
							es2.Remove(stored);
						return Text(200, "ok");
				}
				return Text(400, "unknown mode");
			}
		}

		// DataLoader splits the text at ';' into students and reads the value after "Username:" up to the next '|'.
		Reply ListStudents()
		{
			lock (gate)
				return Text(200, string.Concat(students.Select(s => "ID:" + s.Id + "|Username:" + s.Name + "|Initial:" + s.Initial + ";")));
		}

		// DataInsert.CreateStudent: namePost, initialPost, passwordPost.
		Reply InsertStudent(IFormCollection form)
		{
			string name = form["namePost"].ToString();
			if (name == "")
				return Text(400, "no namePost");
			lock (gate)
				students.Add(new Student(students.Count + 1, name, form["initialPost"].ToString(), form["passwordPost"].ToString()));
			return Text(200, "ok");
		}
	}
}
