// J6 a saved level comes back when it starts, J7 the Save button, J13 finishing a level in the teleporter: offline
// (ES2 files) and for a logged-in player online (ES2Web through the web stand-in).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class SaveTests : WebTest
	{
		static GameManager Manager { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }
		static SceneManagement Level { get { return GameObject.Find("SceneManagment").GetComponent<SceneManagement>(); } }
		static Transform Loop { get { return GameObject.Find("Loop").transform; } }

		// LevelOne as the scene holds it: Loop's panel comes with its program (a save replaces it), a second violum
		// beyond the one needed, Switch with its panel, the progress holder; the blocks' prefabs; the game started.
		static void Boot()
		{
			PlayerPrefs.SetString("updated", "yesUpdated");
			Host.RegisterScene("Boot", () => Scenes.GameManager());
			Host.RegisterScene("LevelOne", () =>
			{
				SceneManagement scene = Scenes.Level("LevelOne");
				GameObject violum = Object.Instantiate(GameObject.Find("Violum"), new Vector3(25f, 1f, 0f), Quaternion.identity);
				violum.name = "Violum2";
				scene.collectViolumSaveHandler.GetComponent<ViolumSave>().collectViolum.Add(violum);
				ProgrammableObject sw = Scenes.Character("Switch", new Vector3(-5f, 1.1f, 0f));
				scene.players.Add(sw.gameObject);
				Scenes.CodePanel("Switch", "Left", "10");
				Scenes.Add<LevelProgressTracker>("LevelProgressHolder");
				LevelCompleteCode complete = scene.levelCompPanel.AddComponent<LevelCompleteCode>();
				complete.gameObject.AddComponent<AudioSource>();
				complete.violumColor = Host.MakeSprite("ViolumColor");
				for (int i = 0; i < 3; i++)
					complete.violumIcons.Add(Scenes.Make("ViolumIcon" + i, complete.transform, null, false).AddComponent<Image>().gameObject);
				Scenes.Add<Text>("Purse", complete.transform).gameObject.AddComponent<ViolumCounter>();
			});
			Scenes.RegisterBlocks();
			Host.LoadFirstScene("Boot");
			Host.RunFrames(2);
		}

		// Starts LevelOne as a level tile (or the load button, with shouldLoadLevel) does, up to the doors opening.
		static void Open(bool load)
		{
			Manager.levelToStart = Manager.sceneToStart = "LevelOne";
			Manager.saveFolder = "MainLevels";
			Manager.shouldLoadLevel = load;
			SceneManager.LoadScene("LevelOne");
			Host.RunSeconds(5f);
		}

		// A login as the login box does it: the school API's reply sets the player's online fields.
		void LogIn()
		{
			server.AddAccount("amy", "secret");
			var form = new WWWForm();
			form.AddField("username", "amy");
			form.AddField("password", "secret");
			LoginBox.parseJSON reply = JsonUtility.FromJson<LoginBox.parseJSON>(new WWW("http://school.example/api/login", form).text);
			Manager.onlineAccount = true;
			Manager.playerAuthToken = reply.authToken;
			Manager.loginID = reply.loginID;
			Manager.username = "amy";
		}

		static void Press(KeyCode key)
		{
			Host.PressKey(key);
			Host.RunFrames(3);
			Host.ReleaseKey(key);
			Host.RunSeconds(2f);
		}

		static string Percent { get { return Level.saveProgress.transform.Find("Percent").GetComponent<Text>().text; } }

		static void Save()
		{
			Host.Click("Save Button");
			Assert.True(Host.RunUntil(() => Percent == "100%", 10f));
		}

		static void Touch(Transform character, string target)
		{
			character.position = GameObject.Find(target).transform.position;
			Host.RunFrames(3);
		}

		static CodeBlockCodeHolder Program { get { return GameObject.Find("LoopCodePanel").GetComponentInChildren<CodeBlockCodeHolder>(); } }

		// Saved with the Save button (Loop moved, the violum picked up, its move block set to 15), the level comes back
		// as it was when it starts with shouldLoadLevel, and saves again.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SavedLevelComesBackWhenItStartsWithShouldLoadLevel(bool online)
		{
			Boot();
			if (online)
				LogIn();
			Open(false);
			Press(KeyCode.RightArrow);
			Touch(Loop, "Violum");
			Loop.position = new Vector3(7f, 1f, 0f);
			GameObject.Find("ChangeX").GetComponentInChildren<Dropdown>().value = 2;
			GameObject.Find("Switch").SetActive(false);
			Save();
			Assert.True(GameObject.Find("Save Button").GetComponent<AudioSource>().isPlaying);
			Assert.Equal("LevelOne", PlayerPrefs.GetString("MainSavedLevel"));
			foreach (string file in new[] { "sceneManager", "playerData", "collectViolumData", "teleportData", "blockIconData", "objectSlotsData", "LoopCodePanelCodePanels" })
				Assert.Equal(!online, File.Exists(Path.Combine(dataPath, "Player1MainLevelsLevelOne" + file + ".txt")));
			if (online)
			{
				Assert.Contains(("school", "sceneManagerMainLevelsLevelOneamy", Manager.playerAuthToken), server.Es2Files.Keys);
				Assert.Contains(("school", "CodePanelsMainLevelsLoopCodePanelLevelOneamy", Manager.playerAuthToken), server.Es2Files.Keys);
				Assert.Contains(server.Progress, p => p.Username == "amy" && p.Level == "LevelOne");
			}

			Open(true);
			Assert.Equal(new Vector3(7f, 1f, 0f), Loop.position);
			Assert.Equal(1, Level.violumCollected);
			Assert.Equal("1", Level.violumPanel.GetComponentInChildren<Text>().text);
			Assert.Null(GameObject.Find("Violum"));
			Assert.NotNull(GameObject.Find("Violum2"));
			Assert.Equal(new[] { 15f }, Program.actions.Select(a => a.value));
			Assert.False(Level.players[1].activeSelf);
			Save();
			if (online)
			{
				// a save the server can't take counts only the five savers that had nothing to send, not the code panels
				string url = Manager.schoolUrl;
				Manager.schoolUrl = url + "/down";
				Host.RunUntil(() => !Level.saveProgress.activeSelf, 5f);
				Host.Click("Save Button");
				Host.RunSeconds(3f);
				Assert.Equal(5, Level.saveProgress.GetComponent<SaveProgressDisplay>().stepCount);
				Manager.schoolUrl = url;
			}

			// a saved active player not in the level yet (as an own level's, made by its loader) is waited for
			Loop.name = "NotYetLoop";
			Level.StartCoroutine(Level.SceneManagerLoad());
			Host.RunFrames(5);
			Assert.Equal("Loop", Level.waitForActivePlayer);
			Assert.Empty(Host.Errors);
		}

		// A panel cleared after a save and saved again starts empty, not with the blocks of the earlier save.
		[Fact]
		public void ClearedPanelStaysClear()
		{
			Boot();
			Open(false);
			Save();
			Object.Destroy(GameObject.Find("LoopCodePanel").GetComponentInChildren<CodeBlockDrag>().gameObject);
			Host.RunFrames(1);
			Save();
			Open(true);
			Assert.Null(GameObject.Find("LoopCodePanel").GetComponentInChildren<DragAndSnap>());
			Assert.NotNull(GameObject.Find("SwitchCodePanel").GetComponentInChildren<CodeBlockCodeHolder>());
			Assert.Empty(Host.Errors);
		}

		// Both characters beam up in the open teleporter: the spare violum goes to the purse, the level is completed,
		// the next unlocked, all saved; online the progress and the waypoints reach the server.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void BothCharactersBeamUpAndTheLevelIsComplete(bool online)
		{
			Boot();
			if (online)
				LogIn();
			Manager.violumPurse = 3;
			Open(false);
			Press(KeyCode.RightArrow);
			Touch(Loop, "Beam");
			Host.RunSeconds(1.5f);
			Assert.True(Loop.gameObject.activeSelf);
			Touch(Loop, "Violum");
			Touch(Loop, "Violum2");
			Assert.Equal(2, Level.violumCollected);
			Save();
			Touch(Loop, "Beam");
			Host.RunSeconds(6f);
			Assert.False(GameObject.Find("Loop"));
			Assert.Equal("Switch", Level.activePlayer.name);
			Touch(GameObject.Find("Switch").transform, "Beam");
			Host.RunSeconds(6f);

			Assert.Equal(4, Manager.violumPurse);
			Assert.Equal(new[] { "LevelOne" }, Manager.completedLevels);
			Assert.Equal(2, Manager.unlockedLevel);
			Assert.True(Level.levelCompPanel.activeSelf);
			Assert.Equal("4", GameObject.Find("Purse").GetComponent<Text>().text);
			Host.RunSeconds(3f);
			Assert.Equal(new[] { true, true, false }, Level.levelCompPanel.GetComponent<LevelCompleteCode>().violumIcons.Select(i => i.activeSelf && i.GetComponent<Image>().sprite.name == "ViolumColor"));
			string token = Manager.playerAuthToken;
			List<string> waypoints = GameObject.Find("WaypointHolder").GetComponent<WayPointSend>().wayPointList;
			if (online)
			{
				Assert.Contains("change_x_plus", waypoints);
				Assert.Contains(server.Progress, p => p.Username == "amy" && p.Level == "LevelOne" && p.Percent == 100);
				Assert.Contains(("school", "wayPointsLevelOneamy", token), server.Es2Files.Keys);
				Assert.Contains(("school", "violumPurseamy", token), server.Es2Files.Keys);
				Assert.Contains(("school", "completedLevelsamy", token), server.Es2Files.Keys);
				Assert.Contains(("school", "collectViolumDataCompletedLevelsLevelOneamy", token), server.Es2Files.Keys);
			}
			else
			{
				Assert.Empty(waypoints);
				Assert.Equal(4, ES2.Load<int>("Player1violumPurse.txt?tag=violumPurse"));
				Assert.Equal(new[] { "LevelOne" }, ES2.LoadList<string>("Player1completedLevels.txt?tag=completedLevels"));
				Assert.True(File.Exists(Path.Combine(dataPath, "Player1CompletedLevelsLevelOnecollectViolumData.txt")));
			}

			// continued later from its save, the level starts as completed
			Open(true);
			Assert.Equal(0, Level.violumNeeded);
			Assert.Equal("MainLevels", Manager.saveFolder);
			Assert.Null(GameObject.Find("Violum2"));
			Assert.Empty(Host.Errors);
		}
	}
}
