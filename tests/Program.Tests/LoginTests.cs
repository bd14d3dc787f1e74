// J3 school login and logout, J4 the licence check of the home version, J21 student data and the website, against
// the web stand-in.
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class LoginTests : WebTest
	{
		// The main menu as the scene holds it: GameManager, the user button, the login (or validate) box and the logout box.
		static void Menu(bool schoolsVersion)
		{
			var gm = Make<GameManager>("GameManager");
			gm.playerID = "Player1";
			gm.schoolID = "school1";
			gm.schoolUrl = "https://school.example/es2";
			Make<MeshRenderer>("Loop");
			var canvas = Make<Canvas>("Canvas");
			var user = Make<Button>("UserButton", canvas.transform);
			user.gameObject.AddComponent<Image>();
			var btn = user.gameObject.AddComponent<LoginBtn>();
			btn.schoolsVersion = schoolsVersion;
			btn.loggedIn = Host.MakeSprite("loggedIn");
			btn.loggedOut = Host.MakeSprite("loggedOut");
			Host.Wire(user.onClick, btn, "ShowLogin");
			var box = Make("LoginBox", canvas.transform, false).AddComponent<LoginBox>();
			box.iAmValidate = !schoolsVersion;
			box.Loop = GameObject.Find("Loop");
			box.loginBtn = user.gameObject;
			box.userField = Make<InputField>("UserField", box.transform).gameObject;
			if (schoolsVersion)
				box.passField = Make<InputField>("PassField", box.transform).gameObject;
			Host.Wire(Make<Button>("LoginButton", box.transform).onClick, box, "BeginLogin");
			box.logInfo = Make("LogInfo", box.transform);
			box.logInfoText = Make<Text>("LogInfoText", box.logInfo.transform).gameObject;
			box.loginColor = Make("LoginColor", box.logInfo.transform);
			box.loginFailColor = Make("LoginFailColor", box.logInfo.transform);
			var logout = Make("LogOutBox", canvas.transform, false).AddComponent<logoutScript>();
			logout.logoutBox = logout.gameObject;
			logout.userBtn = user.gameObject;
			Host.Wire(Make<Button>("LogOutButton", logout.transform).onClick, logout, "DoLogOut");
			if (schoolsVersion)
				btn.loginBox = box.gameObject;
			else
				btn.validateBox = box.gameObject;
			btn.logOutBox = logout.gameObject;
		}

		static GameManager Start(bool schoolsVersion)
		{
			PlayerPrefs.SetString("updated", "yesUpdated");
			Host.RegisterScene("MainMenu", () => Menu(schoolsVersion));
			Host.LoadFirstScene("MainMenu");
			Host.RunFrames(2);
			return GameObject.Find("GameManager").GetComponent<GameManager>();
		}

		static GameObject Box { get { return GameObject.Find("Canvas").transform.Find("LoginBox").gameObject; } }

		// Opens the box with the user button and types into its fields (no password field in the validate box).
		static void Type(string user, string password = null)
		{
			Host.Click("UserButton");
			Host.RunFrames(1);
			GameObject.Find("UserField").GetComponent<InputField>().text = user;
			if (password != null)
				GameObject.Find("PassField").GetComponent<InputField>().text = password;
		}

		static string Info { get { return GameObject.Find("LogInfoText").GetComponent<Text>().text; } }

		static Sprite UserSprite { get { return GameObject.Find("UserButton").GetComponent<Image>().sprite; } }

		[Fact]
		public void LoginLoadsTheOnlineDataAndLogoutGoesBackToTheLocalPlayer()
		{
			server.AddAccount("ann", "secret");
			ES2.Save(3, "Player1violumPurse.txt?tag=violumPurse");
			GameManager gm = Start(true);
			Assert.Equal(3, gm.violumPurse);

			Type("ann", "secret");
			Host.Click("LoginButton");
			Assert.True(Host.RunUntil(() => !Box.activeSelf, 2f));
			Assert.True(gm.onlineAccount);
			Assert.Equal("ann", gm.username);
			Assert.Equal("1", gm.loginID);
			Assert.NotEmpty(gm.playerAuthToken);
			Assert.Equal(0, gm.violumPurse);
			Assert.Equal("loggedIn", UserSprite.name);

			gm.violumPurse = 9;
			gm.StartCoroutine(gm.SaveViolumPurse());
			Assert.True(Host.RunUntil(() => server.Es2Files.ContainsKey(("school1", "violumPurseann", gm.playerAuthToken)), 1f));

			Host.Click("UserButton");
			Host.Click("LogOutButton");
			Assert.True(Host.RunUntil(() => !GameObject.Find("Canvas").transform.Find("LogOutBox").gameObject.activeSelf, 1f));
			Assert.False(gm.onlineAccount);
			Assert.Equal(new[] { "", "", "" }, new[] { gm.playerAuthToken, gm.username, gm.loginID });
			Assert.Equal(3, gm.violumPurse);
			Assert.Equal("loggedOut", UserSprite.name);

			Type("ann", "secret");
			Host.PressKey(KeyCode.Return);
			Assert.True(Host.RunUntil(() => !Box.activeSelf, 2f));
			Assert.Equal(9, gm.violumPurse);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void WrongPasswordOrEmptyFieldsShowTheFailureAndStayOffline()
		{
			server.AddAccount("ann", "secret");
			GameManager gm = Start(true);

			Type("ann", "wrong");
			Host.Click("LoginButton");
			Assert.True(Host.RunUntil(() => GameObject.Find("LogInfo") != null, 1f));
			Assert.Equal("Login failed", Info);
			Assert.NotNull(GameObject.Find("LoginFailColor"));
			Assert.Null(GameObject.Find("LoginColor"));
			Assert.True(Box.activeSelf);
			Assert.False(gm.onlineAccount);
			Assert.Empty(gm.playerAuthToken);

			GameObject.Find("UserField").GetComponent<InputField>().text = "";
			GameObject.Find("PassField").GetComponent<InputField>().text = "";
			GameObject.Find("LogInfo").SetActive(false);
			Host.PressKey(KeyCode.KeypadEnter);
			Assert.True(Host.RunUntil(() => GameObject.Find("LogInfo") != null, 1f));
			Assert.Equal("Login failed", Info);
			Assert.False(gm.onlineAccount);
			Assert.Equal("loggedOut", UserSprite.name);
			Assert.Empty(Host.Errors);
		}

		// Levels 1-4 are free tiles; 5 and 6 need the licence.
		static readonly string[] Levels = { "LevelOne", "LevelTwo", "LevelThree", "LevelFour", "LevelFive", "LevelSix" };

		static void LevelMenu()
		{
			var canvas = GameObject.Find("Canvas").transform;
			var pane = Make<LevelSingleClick>("LevelPane", canvas);
			GameObject buy = Make("BuyPanel", canvas, false);
			var hider = Make("LevelsHider", canvas, false).AddComponent<LevelsHider>();
			for (int i = 0; i < Levels.Length; i++)
			{
				var tile = Make<Button>(Levels[i], pane.transform);
				var box = tile.gameObject.AddComponent<LevelBox>();
				box.levelNumber = i + 1;
				box.locked = Make("Locked", tile.transform);
				box.complete = Make("Complete", tile.transform, false);
				var sector = tile.gameObject.AddComponent<LevelSector>();
				sector.gManager = GameObject.Find("GameManager");
				sector.levelPane = pane.gameObject;
				sector.buyPanel = buy;
				sector.freeLevel = i < 4;
				Host.Wire(tile.onClick, sector, "LevelClicked");
				hider.levelsBoxes.Add(tile.gameObject);
			}
			var ring = Make<LoadingDoor>("LoadingCircle");
			ring.ring = ring.gameObject;
			Make<Text>("Number", ring.transform);
			foreach (string half in new[] { "TopHalf", "BottomHalf" })
			{
				var door = Make<LoadDoorOpen>(half);
				door.text = Make<Text>("Text", door.transform).gameObject;
				door.doorOpenPos = door.doorClosedPos = door.transform;
			}
			hider.gameObject.SetActive(true);
		}

		[Fact]
		public void TheLicenceStandInRefusesSoOnlyLevelsOneToFourOpen()
		{
			GameManager gm = Start(false);

			Type("ORDER-1234");
			Host.PressKey(KeyCode.Return);
			Host.RunFrames(3);
			Assert.Null(GameObject.Find("LogInfo"));
			Host.Click("LoginButton");
			Assert.True(Host.RunUntil(() => GameObject.Find("LogInfo") != null, 1f));
			Assert.Equal("That order number could not be validated", Info);
			Assert.NotNull(GameObject.Find("LoginFailColor"));
			Assert.False(gm.validated);
			Assert.DoesNotContain("Validation", System.IO.File.ReadAllText(System.IO.Path.Combine(dataPath, "PlayerPrefs.json")));
			Assert.NotNull(GameObject.Find("UserButton"));

			Host.Click("UserButton");
			Assert.False(Box.activeSelf);
			LevelMenu();
			Host.RegisterScene("LevelOne", () => { });
			Host.RunFrames(2);
			Assert.All(Levels.Take(4), l => Assert.NotNull(GameObject.Find(l)));
			Assert.All(Levels.Skip(4), l => Assert.Null(GameObject.Find(l)));
			GameObject.Find("LevelPane").transform.Find("LevelFive").GetComponent<LevelSector>().LevelClicked();
			Assert.NotNull(GameObject.Find("BuyPanel"));
			Assert.Empty(gm.sceneToStart);
			Host.Click("LevelOne");
			Assert.Equal("LevelOne", gm.sceneToStart);
			Assert.True(Host.RunUntil(() => Host.LoadedScenes.Contains("LevelOne"), 4f));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void StudentsAreCreatedAndListedAndTheWebsiteOpens()
		{
			Host.RegisterScene("Students", () =>
			{
				Make<DataInsert>("DataInsert");
				Host.Wire(Make<Button>("WebsiteButton").onClick, Make<GoToWebsite>("Website"), "GoToWeb");
			});
			Host.LoadFirstScene("Students");
			Host.RunFrames(1);
			var insert = GameObject.Find("DataInsert").GetComponent<DataInsert>();
			insert.CreateStudent("ann", "A", "pw1");
			Assert.True(SpinWait.SpinUntil(() => server.Students.Count == 1, 5000));
			insert.CreateStudent("bob", "B", "pw2");
			Assert.True(SpinWait.SpinUntil(() => server.Students.Count == 2, 5000));
			Assert.Equal(("bob", "B", "pw2"), (server.Students[1].Name, server.Students[1].Initial, server.Students[1].Password));

			var loader = Make<DataLoader>("DataLoader");
			Host.RunFrames(3);
			Assert.Contains("ID:2|Username:bob|Initial:B", loader.students);
			Assert.Contains("ID:1|Username:ann|Initial:A;ID:2|Username:bob|Initial:B;", Host.Log);
			Assert.Contains("ann", Host.Log);

			Host.Click("WebsiteButton");
			Assert.Equal(new[] { "http://www.studio.example/" }, Host.OpenedUrls);
			Assert.Empty(Host.Errors);
		}
	}
}
