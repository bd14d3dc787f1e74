// The tablet: screenshots taken in a level, captioned and listed in the gallery, offline (ES2 files) and online
// (the school API); songs bought with violum, then played and repeated.
using System.IO;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class TabletTests : WebTest
	{
		[Fact]
		public void ShotIsSavedListedEditedAndDeletedOffline()
		{
			Level();
			ScreenShot shot = TakeAndSave("Tower", "my tower");
			string png = dataPath + "/Player1/Main/LevelOne/screenshots/a/capture.png";
			Assert.Equal(0x89, File.ReadAllBytes(png)[0]);
			Assert.Equal(new[] { "a" }, ES2.LoadList<string>("Player1MainLevelOnescreenshots_screenshotOrder.txt?tag=screenshotOrderLevelOne"));

			Host.Click("TabletButton");
			GameObject thumb = Thumbs().Single();
			Assert.Equal("Tower", thumb.GetComponent<LevelBox>().levelName.GetComponent<Text>().text);
			Assert.Equal(new Vector2(1024, 768), thumb.GetComponent<LevelBox>().thumbnail.GetComponent<RectTransform>().sizeDelta);

			Host.Click(thumb.transform.Find("Edit").gameObject);
			Host.RunSeconds(0.3f);
			Assert.Equal("my tower", shot.descriptionField.GetComponentInParent<InputField>().text);
			Assert.False(Host.IsActiveInHierarchy(thumb));
			Type(shot.titleField, "Castle");
			Host.Click("Save");
			Host.RunSeconds(0.3f);
			thumb = Thumbs().Single();
			Assert.Equal("Castle", thumb.GetComponent<LevelBox>().levelName.GetComponent<Text>().text);

			Host.Click(thumb.transform.Find("Delete").gameObject);
			Host.RunSeconds(0.3f);
			Assert.Empty(Thumbs());
			Assert.False(File.Exists(png));
			Assert.Empty(ES2.LoadList<string>("Player1MainLevelOnescreenshots_screenshotOrder.txt?tag=screenshotOrderLevelOne"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DiscardedShotFreesItsSlotAndTheCameraHoldsSix()
		{
			Level();
			Host.Click("CameraButton");
			Host.RunFrames(3);
			Host.Click("Discard");
			Host.RunSeconds(0.3f);
			Assert.False(File.Exists(dataPath + "/Player1/Main/LevelOne/screenshots/a/capture.png"));
			Assert.Null(GameObject.Find("CameraPanel"));
			for (int i = 0; i < 6; i++)
				TakeAndSave("Shot" + i, "");
			Assert.Equal(new[] { "a", "b", "c", "d", "e", "f" }, ES2.LoadList<string>("Player1MainLevelOnescreenshots_screenshotOrder.txt?tag=screenshotOrderLevelOne"));
			Host.Click("CameraButton");
			Assert.NotNull(GameObject.Find("FullText"));
			Assert.Null(GameObject.Find("CameraPanel"));
			Host.RunSeconds(5.1f);
			Assert.Null(GameObject.Find("FullText"));
			Host.Click("TabletButton");
			Host.RunFrames(6);
			Assert.Equal(6, Thumbs().Length);
		}

		[Fact]
		public void WithoutCameraTheTabletOpensOnMusic()
		{
			Level(noCamera: true);
			Assert.Null(GameObject.Find("CameraButton"));
			Host.Click("TabletButton");
			Assert.Null(GameObject.Find("ScreenShotsBtn"));
			Assert.NotNull(GameObject.Find("MusicPanel"));
			Assert.Null(GameObject.Find("ScreenshotsPanel"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void OnlineShotGoesToTheServerAndTheGalleryComesFromIt()
		{
			GameManager gm = Level();
			LogIn(gm);
			// a shot the server refuses (the login ran out after it was taken) stays open to be saved again
			Host.Click("CameraButton");
			Host.RunFrames(3);
			string token = gm.playerAuthToken;
			gm.playerAuthToken = "expired";
			Host.Click("Save");
			Host.RunSeconds(0.3f);
			Assert.True(GameObject.Find("CameraButton").GetComponent<ScreenShot>().cameraPanel.activeSelf);
			gm.playerAuthToken = token;
			TakeAndSave("Bridge", "over lava");
			Server.Screenshot stored = server.Screenshots.Single();
			Assert.Equal(("Bridge", "over lava", "LevelOne", "gameplay"), (stored.Title, stored.Description, stored.Level, stored.Kind));
			Assert.Equal(0x89, stored.Png[0]);
			Assert.False(File.Exists(dataPath + "/Player1/Main/LevelOne/screenshots/a/capture.png"));

			Host.Click("TabletButton");
			Host.RunFrames(2);
			GameObject thumb = Thumbs().Single();
			Assert.Equal("Bridge", thumb.GetComponent<LevelBox>().levelName.GetComponent<Text>().text);
			Assert.Equal(stored.Id, thumb.GetComponent<LevelBox>().ID);
			Assert.Equal(new Vector2(1024, 768), thumb.GetComponent<LevelBox>().thumbnail.GetComponent<RectTransform>().sizeDelta);

			Host.Click(thumb.transform.Find("Edit").gameObject);
			Host.RunSeconds(0.3f);
			ScreenShot shot = GameObject.Find("CameraButton").GetComponent<ScreenShot>();
			Assert.Equal("over lava", shot.descriptionField.GetComponentInParent<InputField>().text);
			Host.Click("Discard");
			Host.RunSeconds(0.3f);
			Host.Click(Thumbs().Single().transform.Find("Delete").gameObject);
			Host.RunSeconds(0.3f);
			Assert.Empty(server.Screenshots);
			Assert.Empty(Thumbs());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SongIsBoughtWithViolumThenPlaysAndRepeats()
		{
			ES2.Save(10, "Player1violumPurse.txt?tag=violumPurse");
			PlayerPrefs.SetString("updated", "yesUpdated");
			Host.RegisterAsset("music/Lava-Song", Host.MakeAudioClip("Lava-Song", 30f));
			Host.RegisterAsset("Prefabs/LevelMenuItems/SongIcon", Host.Asset(() =>
			{
				var icon = Make<LevelBox>("SongIcon");
				icon.levelName = Make<Text>("Name", icon.transform).gameObject;
				Host.Wire(icon.gameObject.AddComponent<Button>().onClick, icon.gameObject.AddComponent<MusicButton>(), "PlaySong");
				return icon.gameObject;
			}));
			Host.RegisterScene("MainMenu", () =>
			{
				Make<GameManager>("GameManager").playerID = "Player1";
				var canvas = Make<Canvas>("Canvas");
				var buy = Make<BuyButton>("BuyButton", canvas.transform);
				Host.Wire(buy.gameObject.AddComponent<Button>().onClick, buy, "TryBuy");
				buy.violumCounter = Make<Text>("Violum", canvas.transform).gameObject;
				buy.violumCounter.AddComponent<ViolumCounter>();
				var preview = Make<AudioSource>("Preview");
				Song("Lava Song", 4, canvas.transform, preview);
				Song("Sky Song", 7, canvas.transform, preview);
				Make<MusicPlayer>("MusicPlayer").gameObject.AddComponent<AudioSource>();
				var panel = Make<MusicPanel>("MusicPanel", canvas.transform);
				panel.imagesPanel = Make("Songs", panel.transform);
				panel.gameObject.SetActive(false);
				var tab = Make<TabletButtons>("MusicBtn", canvas.transform);
				tab.panelToOpen = panel.gameObject;
				Host.Wire(tab.gameObject.AddComponent<Button>().onClick, tab, "OpenScreenShots");
			});
			Host.LoadFirstScene("MainMenu");
			Host.RunFrames(2);
			var gm = GameObject.Find("GameManager").GetComponent<GameManager>();

			Host.Click("Lava Song");
			Host.Click("BuyButton");
			Host.Click("Sky Song");
			Host.Click("BuyButton");
			Assert.Equal(6, gm.violumPurse);
			Assert.Equal("6", GameObject.Find("Violum").GetComponent<Text>().text);
			Assert.Equal(new[] { "Lava-Song" }, gm.songsList);
			Assert.Equal(new[] { "Lava-Song" }, ES2.LoadList<string>("Player1songsList.txt?tag=songsList"));
			Assert.Equal(6, ES2.Load<int>("Player1violumPurse.txt?tag=violumPurse"));
			Assert.False(GameObject.Find("Lava Song").GetComponent<Button>().interactable);
			Assert.Equal((true, false), (Shown("Lava Song/Purchased"), Shown("Lava Song/Cost0")));
			Assert.Equal((false, true), (Shown("Sky Song/Purchased"), Shown("Sky Song/Cost6")));

			Host.Click("Sky SongPlay");
			AudioSource source = GameObject.Find("Preview").GetComponent<AudioSource>();
			Assert.Equal(("Sky Song", true), (source.clip.name, source.isPlaying));
			Assert.InRange(source.time, 12f, 12.1f);
			Host.RunSeconds(6.1f);
			Assert.False(source.isPlaying);

			Host.Click("MusicBtn");
			Host.Click("SongIcon(Clone)");
			Assert.Equal("Lava Song", GameObject.Find("Canvas/MusicPanel/Songs/SongIcon(Clone)/Name").GetComponent<Text>().text);
			source = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
			Assert.Equal(("Lava-Song", true), (source.clip.name, source.isPlaying));
			Host.RunSeconds(31f);
			Assert.True(source.isPlaying);
			Assert.InRange(source.time, 0f, 1.1f);
			Assert.Empty(Host.Errors);
		}

		static bool Shown(string path)
		{
			return GameObject.Find("Canvas/" + path) != null;
		}

		static void Song(string name, int cost, Transform parent, AudioSource preview)
		{
			var box = Make<Image>(name, parent).gameObject.AddComponent<SongBuyBox>();
			box.songName = name;
			box.violumCost = cost;
			Host.Wire(box.gameObject.AddComponent<Button>().onClick, box, "Highlight");
			Host.Wire(Make<Button>(name + "Play", box.transform).onClick, box, "PlayClip");
			box.nameField = Make<Text>("Label", box.transform).gameObject;
			box.purchased = Make("Purchased", box.transform, false);
			for (int i = 0; i < cost; i++)
				box.violumBoxes.Add(Make("Cost" + i, box.transform, false));
			box.clipPlayer = preview;
			box.myClip = Host.MakeAudioClip(name, 30f);
		}

		// The state after a school login: the account's token from the server, the manager's online fields set.
		void LogIn(GameManager gm)
		{
			server.AddAccount("ann", "secret");
			var form = new WWWForm();
			form.AddField("username", "ann");
			form.AddField("password", "secret");
			var reply = JsonUtility.FromJson<LoginBox.parseJSON>(new WWW("http://school.example/api/login", form).text);
			gm.onlineAccount = true;
			gm.playerAuthToken = reply.authToken;
			gm.username = "ann";
			gm.loginID = reply.loginID;
		}

		static GameObject[] Thumbs()
		{
			return GameObject.Find("Images").GetComponentsInChildren<LevelBox>().Select(b => b.gameObject).ToArray();
		}

		static ScreenShot TakeAndSave(string title, string description)
		{
			Host.Click("CameraButton");
			Host.RunFrames(3);
			ScreenShot shot = GameObject.Find("CameraButton").GetComponent<ScreenShot>();
			Type(shot.titleField, title);
			Type(shot.descriptionField, description);
			Host.Click("Save");
			Host.RunSeconds(0.3f);
			return shot;
		}

		static void Type(GameObject text, string value)
		{
			text.GetComponentInParent<InputField>().text = value;
			text.GetComponent<Text>().text = value;
		}

		static GameObject Field(string name, Transform parent)
		{
			return Make<Text>(name + "Text", Make<InputField>(name, parent).transform).gameObject;
		}

		// The level: GameManager (already started), its camera, the tablet with its gallery, the camera button with its panel.
		static GameManager Level(bool noCamera = false)
		{
			PlayerPrefs.SetString("updated", "yesUpdated");
			Host.RegisterAsset("Prefabs/LevelMenuItems/screenshotThumbnail", Host.Asset(() =>
			{
				var box = Make<LevelBox>("screenshotThumbnail");
				box.thumbnail = Make<RawImage>("Thumb", box.transform).gameObject;
				box.levelName = Make<Text>("Title", box.transform).gameObject;
				var edit = box.gameObject.AddComponent<EditDeleteScreenshot>();
				Host.Wire(Make<Button>("Edit", box.transform).onClick, edit, "EditShot");
				Host.Wire(Make<Button>("Delete", box.transform).onClick, edit, "DeleteShot");
				return box.gameObject;
			}));
			Host.RegisterScene("LevelOne", () =>
			{
				var gm = Make<GameManager>("GameManager");
				gm.playerID = "Player1";
				gm.saveFolder = "Main";
				gm.levelToStart = "LevelOne";
				gm.noCamera = noCamera;
				Make<ProCamera2D>("MainCamera").gameObject.AddComponent<ProCamera2DPanAndZoom>();
				var canvas = Make<Canvas>("Canvas");
				var tablet = Make<OpenTablet>("TabletButton", canvas.transform);
				Host.Wire(tablet.gameObject.AddComponent<Button>().onClick, tablet, "OpenCloseTablet");
				tablet.tabletPanel = Make("Tablet", canvas.transform, false);
				tablet.tabletPanel.AddComponent<MainTabletCode>();
				var shots = Make<ScreenshotsPanel>("ScreenshotsPanel", tablet.tabletPanel.transform);
				shots.imagesPanel = Make("Images", shots.transform);
				var music = Make<TabletButtons>("MusicBtn", tablet.tabletPanel.transform);
				music.panelToOpen = Make("MusicPanel", tablet.tabletPanel.transform, false);
				music.otherPanel1 = shots.gameObject;
				Make<TabletButtons>("ScreenShotsBtn", tablet.tabletPanel.transform).panelToOpen = shots.gameObject;
				var shot = Make<ScreenShot>("CameraButton", canvas.transform);
				shot.gameObject.AddComponent<AudioSource>();
				Host.Wire(shot.gameObject.AddComponent<Button>().onClick, shot, "TakeScreenshot");
				shot.cameraFx = Host.MakeAudioClip("shutter", 0.5f);
				shot.fullWarning = Host.MakeAudioClip("full", 0.5f);
				shot.fullText = Make("FullText", canvas.transform, false);
				shot.cameraPanel = Make("CameraPanel", canvas.transform, false);
				shot.cameraPanel.AddComponent<CamerScreenCode>();
				shot.cameraShot = Make<RawImage>("Shot", shot.cameraPanel.transform).gameObject;
				shot.titleField = Field("Title", shot.cameraPanel.transform);
				shot.descriptionField = Field("Description", shot.cameraPanel.transform);
				Host.Wire(Make<Button>("Save", shot.cameraPanel.transform).onClick, shot, "SaveAndClose");
				Host.Wire(Make<Button>("Discard", shot.cameraPanel.transform).onClick, shot, "CloseAndDelete");
			});
			Host.LoadFirstScene("LevelOne");
			Host.RunFrames(2);
			return GameObject.Find("GameManager").GetComponent<GameManager>();
		}
	}
}
