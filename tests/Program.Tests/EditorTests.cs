// J14 the level editor, opened from the main menu: the build bar places Loop with its checkpoint, violum, the
// teleporter, platforms (grown and shrunk), MiniBots with rock and spawn, switches with their door; play mode needs a
// player, violum and the teleporter; objects move, and go to the recycle bin with all they brought. J15 own levels:
// saved under a name with their thumbnail, listed beside the earlier ones, paged, reopened with their objects; online
// the names and thumbnails come from the server.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class EditorTests : WebTest
	{
		public EditorTests()
		{
			PlayerPrefs.SetString("updated", "yesUpdated");
		}

		[Fact]
		public void PlacedObjectsAreRegisteredSavedPlayedAndRecycled()
		{
			SceneManagement scene = OpenEditor();
			LevelObjects level = scene.userLevelSaveHandler.GetComponent<LevelObjects>();
			Host.Click("EditorBtn");
			Assert.True(scene.editorModeActive);
			Assert.True(GameObject.Find("NeedPlayer") && GameObject.Find("NeedViolum") && GameObject.Find("NeedTeleporter"));

			GameObject loop = Place("LoopIcon", 600, 500);
			Place("LoopIcon", 650, 500);
			GameObject violum = Place("ViolumIcon", 800, 500);
			GameObject teleporter = Place("TeleporterIcon", 900, 500);
			GameObject platform = Place("PlatformIcon", 700, 650);
			Assert.Equal(new[] { "RespawnPoint(Clone)", "Loop(Clone)", "Violum(Clone)", "Teleporter(Clone)", "Platform(Clone)" }, level.levelObjects.Select(o => o.name));
			Assert.Equal(new[] { loop }, scene.players);
			Assert.Same(loop.GetComponent<ProgrammableObject>().originalRespawn, scene.respawns.Single());
			Assert.Equal(violum, scene.collectViolumSaveHandler.GetComponent<ViolumSave>().collectViolum.Single());
			Assert.Equal(1, scene.violumNeeded);
			Assert.Equal(0, GameObject.Find("LoopIcon").GetComponent<BuildPrefabClick>().counter);

			Host.Click("EditorBtn");
			Assert.False(scene.editorModeActive);
			Assert.Same(loop, scene.activePlayer);
			Assert.True(loop.GetComponent<PlayerInput>().enabled);
			Assert.False(loop.GetComponent<ObjectDraggable>().enabled);
			Assert.False(platform.transform.Find("AddButton").gameObject.activeSelf || platform.transform.Find("EditButton").GetComponent<Image>().enabled);
			Assert.Equal(3f, teleporter.GetComponent<BoxCollider>().size.z);
			Host.Click("DragBtn");
			Assert.True(loop.GetComponent<ObjectDraggable>().enabled);
			Host.Click("DragBtn");
			Host.Click("EditorBtn");
			Assert.True(scene.editorModeActive);
			Assert.False(loop.GetComponent<PlayerInput>().enabled);
			Assert.True(platform.transform.Find("AddButton").gameObject.activeSelf && platform.transform.Find("EditButton").GetComponent<Image>().enabled);

			SaveAs("Castle");
			var saved = ES2.LoadList<LevelObjectSaveValues>("Player1CustomLevelsCastlelevelObjectData.txt?tag=levelObjectDataCastle");
			Assert.Equal(new[] { "RespawnPoint", "Loop", "Violum", "Teleporter", "Platform" }, saved.Select(o => o.objectName));

			Recycle(loop);
			Assert.Empty(scene.players);
			Assert.Empty(scene.respawns);
			Assert.Empty(scene.allCodePanels);
			Assert.Null(GameObject.Find("Loop(Clone)CodePanel"));
			Assert.False(GameObject.Find("Slot (0)").GetComponent<ObjectHolder>().iconOver);
			Assert.Equal(new[] { "Violum(Clone)", "Teleporter(Clone)", "Platform(Clone)" }, level.levelObjects.Select(o => o.name));
			Assert.Equal(1, GameObject.Find("LoopIcon").GetComponent<BuildPrefabClick>().counter);
			Recycle(violum);
			Assert.Empty(scene.collectViolumSaveHandler.GetComponent<ViolumSave>().collectViolum);
			Assert.Equal(0, scene.violumNeeded);
			Assert.Equal("0", GameObject.Find("ViolumNeeded").GetComponent<Text>().text);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SavedLevelsAreListedWithThumbnailsAndReopenWithTheirObjects()
		{
			OpenEditor();
			Place("LoopIcon", 600, 500);
			Place("ViolumIcon", 800, 500);
			// both menus up while the thumbnail is taken: both show again after it
			GameObject testMenu = GameObject.Find("EditorBtn").GetComponent<TriggerEditorMode>().testMenu;
			testMenu.SetActive(true);
			SaveAs("Castle");
			Assert.True(GameObject.Find("MenuPanel").GetComponent<Image>().enabled && testMenu.GetComponent<Image>().enabled);
			testMenu.SetActive(false);
			Host.Click("EditorBtn");
			Assert.True(GameObject.Find("NeedTeleporter") && !GameObject.Find("NeedPlayer") && !GameObject.Find("NeedViolum"));
			GameObject platform = Place("PlatformIcon", 700, 600);
			foreach (string button in new[] { "AddButton", "AddButton", "RemoveButton" })
				Host.Click(platform.transform.Find(button).gameObject);
			Assert.Equal(2, platform.GetComponentsInChildren<SpriteRenderer>().Length);
			SaveAs("Tower");
			Assert.Equal(new[] { "Tower", "Castle" }, ES2.LoadList<string>("Player1CustomLevelscustomLevelNames.txt?tag=customLevelNames"));
			Assert.True(System.IO.File.Exists(dataPath + "/Player1/CustomLevels/Castle/thumbnail.png"));

			SaveAs("Tower!");
			Assert.True(GameObject.Find("OnlyLetters"));
			Type("A long level name", "SaveNameButton");
			Assert.True(GameObject.Find("TooLong"));
			Host.Click(Tiles("GameThumbnailList").Single(t => Name(t) == "Castle"));
			Assert.Equal("Castle", GameObject.Find("gameNameText").GetComponent<InputField>().text);
			Host.Click("SaveNameButton");
			Host.RunSeconds(0.5f);
			Host.Click("YesButton");
			Host.RunSeconds(1f);
			Assert.False(GameObject.Find("SaveLevelPanel"));
			Assert.Equal(2, ES2.LoadList<string>("Player1CustomLevelscustomLevelNames.txt?tag=customLevelNames").Count);

			Host.Click("HomeBtn");
			Host.RunSeconds(1f);
			Host.Click("MyLevelsBtn");
			Host.RunSeconds(1f);
			Assert.Equal(new[] { "Tower" }, Tiles("OwnLevelBoxList").Select(Name));
			Host.Click("OwnLevelBoxMore");
			Host.RunSeconds(0.5f);
			Assert.Equal(new[] { "Tower", "Castle" }, Tiles("OwnLevelBoxList").Select(Name));
			Assert.All(Tiles("OwnLevelBoxList"), t => Assert.Equal(new Vector2(1024, 768), t.GetComponent<LevelBox>().thumbnail.GetComponent<RectTransform>().sizeDelta));
			Host.Click(Tiles("OwnLevelBoxList").Last());
			Host.RunUntil(() => SceneManager.GetActiveScene().name == "LevelBuilder", 10f);
			Host.RunSeconds(5f);
			SceneManagement scene = GameObject.Find("SceneManagment").GetComponent<SceneManagement>();
			Assert.Equal(new[] { "RespawnPoint(Clone)", "Loop(Clone)", "Violum(Clone)", "Platform(Clone)" }, scene.userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects.Select(o => o.name));
			Assert.Equal("Loop(Clone)", scene.players.Single().name);
			Assert.Equal(1, scene.violumNeeded);
			Assert.Equal(2, GameObject.Find("Platform(Clone)").GetComponentsInChildren<SpriteRenderer>().Length);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LevelsOpenedFromTheirTilesComeUpAloneAndRestartAsThemselves()
		{
			Host.RegisterScene("LoadingScene", Scenes.LoadingScene);
			Host.RegisterScene("PublishedScene", LevelBuilder);
			OpenEditor();
			foreach (string icon in new[] { "LoopIcon", "ViolumIcon", "TeleporterIcon" })
				Place(icon, 500 + 100 * icon.Length, 500);
			Host.Click("EditorBtn");
			SaveAs("Castle");
			Host.Click("EditorBtn");
			Place("PlatformIcon", 700, 650);

			// inside the editor: the level comes back with its characters, without the objects placed since
			Host.Click("OpenBtn");
			Host.RunSeconds(1f);
			Host.Click(Tiles("OpenList").Single());
			Assert.True(Host.RunUntil(() => Host.LoadedScenes.SequenceEqual(new[] { "LevelBuilder" }), 10f));
			Host.RunSeconds(5f);
			SceneManagement scene = GameObject.Find("SceneManagment").GetComponent<SceneManagement>();
			Assert.Equal("LevelBuilder", SceneManager.GetActiveScene().name);
			Assert.Equal("Loop(Clone)", scene.players.Single().name);
			Assert.Equal(new[] { "RespawnPoint(Clone)", "Loop(Clone)", "Violum(Clone)", "Teleporter(Clone)" }, scene.userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects.Select(o => o.name));
			Assert.Null(GameObject.Find("Platform(Clone)"));
			Host.Click("OpenBtn");
			Host.RunSeconds(1f);
			Host.Click(Tiles("OpenList").Single());
			Host.RunSeconds(6f);
			Assert.Single(Host.FindAll<Transform>(), t => t.name == "Teleporter(Clone)");

			// from the main menu it opens to play, and its restart button starts it again
			Host.RegisterScene("MainMenu", PlayMenu);
			Host.Click("HomeBtn");
			Host.RunSeconds(1f);
			Host.Click("MyGamesBtn");
			Host.RunSeconds(1f);
			Host.Click(Tiles("GameThumbnailList").Single());
			Assert.True(Host.RunUntil(() => Host.LoadedScenes.SequenceEqual(new[] { "PublishedScene" }), 10f));
			Host.RunSeconds(5f);
			Assert.Equal("PublishedScene", SceneManager.GetActiveScene().name);
			Host.Click("RestartBtn");
			GameManager manager = GameObject.Find("GameManager").GetComponent<GameManager>();
			Assert.Equal(("PublishedScene", "PublishedLevelsPlay"), (manager.sceneToStart, manager.saveFolder));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void OnlineLevelsAreListedWithTheirThumbnailsFromTheServer()
		{
			OpenEditor();
			GameManager manager = GameObject.Find("GameManager").GetComponent<GameManager>();
			manager.onlineAccount = true;
			manager.username = "ann";
			manager.playerAuthToken = Login("ann", "secret");
			Place("LoopIcon", 600, 500);
			SaveAs("Castle");
			Host.RunSeconds(1f);
			Server.Screenshot thumbnail = server.Screenshots.Single();
			Assert.Equal(("draft_customlevel", "Castle", (byte)0x89), (thumbnail.Kind, thumbnail.Level, thumbnail.Png[0]));

			Place("ViolumIcon", 800, 500);
			SaveAs("Tower");
			Host.RunSeconds(1f);
			// a level saved while the stored names can't be had leaves them as they are
			string url = manager.schoolUrl;
			manager.schoolUrl = url + "/down";
			Host.Click("Save Button");
			Host.RunSeconds(1f);
			manager.schoolUrl = url;
			Type("Moat", "SaveNameButton");
			GameObject.Find("Save Button").GetComponent<SaveAll>().levelEditSave.GetComponentInChildren<LoadLevelBoxes>(true).itemsToLoad = 1;
			Host.Click("Save Button");
			Host.RunSeconds(1f);
			Host.Click("GameThumbnailMore");
			Host.Click("GameThumbnailMore"); // again while the page still loads
			Host.RunSeconds(1f);
			Assert.Equal(new[] { "Tower", "Castle" }, Tiles("GameThumbnailList").Select(Name));
			Assert.All(Tiles("GameThumbnailList"), t => Assert.Equal(new Vector2(1024, 768), t.GetComponent<LevelBox>().thumbnail.GetComponent<RectTransform>().sizeDelta));

			// a level whose thumbnail is gone from the server is listed all the same
			var form = new WWWForm();
			form.AddField("auth_token", manager.playerAuthToken);
			form.AddField("id", thumbnail.Id);
			Assert.Null(new WWW("http://school.example/api/delete-screenshot", form).error);
			GameObject.Find("SaveOwnLevel").GetComponent<SaveOwnLevel>().CloseWindow();
			Host.Click("Save Button");
			Host.RunSeconds(1f);
			Host.Click("GameThumbnailMore");
			Host.RunSeconds(1f);
			Assert.Equal(new[] { "Tower", "Castle" }, Tiles("GameThumbnailList").Select(Name));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BarDropsMovesMenusAndBlocksDroppedOnPlacedCharacters()
		{
			OpenEditor();
			Assert.Null(Place("LoopIcon", 600, 80));
			Assert.Null(GameObject.Find("LoopUI(Clone)"));
			Assert.Equal(1, GameObject.Find("LoopIcon").GetComponent<BuildPrefabClick>().counter);
			GameObject loop = Place("LoopIcon", 600, 500);
			Place("ViolumIcon", 800, 500);
			Place("TeleporterIcon", 900, 500);
			Host.Drag(loop, OnScreen(loop), new Vector2(300, 500), 20);
			Host.RunFrames(2);
			Assert.InRange(loop.transform.position.x, -2.8f, -2.4f);

			Host.Click("ScrollRight");
			Assert.Equal(0.2f, GameObject.Find("BuildScroll").GetComponent<ScrollRect>().horizontalScrollbar.value, 3);
			GameObject menu = GameObject.Find("MenuPanel");
			Host.Click("Burger");
			Host.RunSeconds(1f);
			Assert.Equal(GameObject.Find("MenuPanelOn").transform.position, menu.transform.position);
			Host.RunSeconds(5f);
			Assert.Equal(GameObject.Find("MenuPanelOff").transform.position, menu.transform.position);

			Host.Click("EditorBtn");
			Host.RunSeconds(1f);
			GameObject block = GameObject.Find("ChangeX");
			Host.Drag(block, block.transform.position, OnScreen(loop));
			Host.RunFrames(2);
			GameObject panel = loop.GetComponent<ProgrammableObject>().myCodeArea;
			Assert.Same(panel.transform, block.transform.parent);
			Assert.Equal(panel.GetComponent<CodePanelPrefabSetUp>().dropMarker.transform.position.x, block.transform.position.x);
			Assert.Empty(Host.Errors);
		}

		// The menu closes by itself only after the pointer has left it open: a pointer leaving it closed, or a tutorial
		// closing it, leaves it closed.
		[Fact]
		public void MenuStaysClosedWhenThePointerLeavesItClosed()
		{
			OpenEditor();
			GameMenuPanel menu = GameObject.Find("MenuPanel").GetComponent<GameMenuPanel>();
			Vector3 off = GameObject.Find("MenuPanelOff").transform.position;
			menu.PointerLeaves();
			Host.RunSeconds(6f);
			Assert.Equal(off, menu.transform.position);
			Host.Click("Burger");
			Host.RunSeconds(1f);
			menu.DisplayMenuTutorial(false);
			Host.RunSeconds(6f);
			Assert.Equal(off, menu.transform.position);
			Assert.Empty(Host.Errors);
		}

		// In the editor the game's control tab stays off, also when its delayed set-up runs after the build tab's.
		[Fact]
		public void ControlTabStaysOffWhenItSetsUpAfterTheBuildTab()
		{
			SceneManagement scene = OpenEditor();
			GameObject.Find("PanelOff").transform.position = new Vector3(-1000, 0, 0);
			CodePanelCode control = GameObject.Find("ControlPanel").GetComponent<CodePanelCode>();
			control.enabled = false;
			control.enabled = true;
			Host.RunSeconds(4f);
			Assert.Equal(new Vector3(-1000, 0, 0), control.transform.position);
			Assert.Equal("BuildPanel", scene.activePanel.name);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void EditorModeComesBackWithoutATestMenu()
		{
			SceneManagement scene = OpenEditor();
			foreach (string icon in new[] { "LoopIcon", "ViolumIcon", "TeleporterIcon" })
				Place(icon, 500 + 100 * icon.Length, 500);
			GameObject.Find("EditorBtn").GetComponent<TriggerEditorMode>().testMenu = null;
			Host.Click("EditorBtn");
			Assert.False(scene.editorModeActive);
			Host.Click("EditorBtn");
			Assert.True(scene.editorModeActive);
			Assert.True(GameObject.Find("TabletBtn"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void MiniBotsAndSwitchesComeWithTheirPartsAndTakeThemAlong()
		{
			SceneManagement scene = OpenEditor();
			GameObject bot = Place("MiniBotIcon", 400, 500);
			GameObject power = Place("PowerSwitchIcon", 500, 300);
			Host.RunSeconds(3.5f);
			ProgrammableObject programmable = bot.GetComponent<ProgrammableObject>();
			Assert.Equal(bot.transform.position + new Vector3(10, 0, 0), programmable.myRock.transform.position);
			Assert.Equal(bot.transform.position + new Vector3(0, 8, 0), programmable.respawnPoint.transform.position);
			Assert.Equal(new[] { bot }, scene.botSaveHandler.GetComponent<BotsSave>().allBots);
			GameObject door = power.GetComponent<PowerScript>().mySwitchObjects.Single();
			Assert.True(door.GetComponent<MetalDoor>().editorDragger.activeSelf);
			Assert.Equal(new[] { power }, scene.switchSaveHandler.GetComponent<SwitchSave>().allSwitches);
			Assert.Equal(2, scene.allCodePanels.Count);
			Host.Click("EditorBtn");
			Assert.True(GameObject.Find("NeedPlayer"));

			Recycle(bot);
			Recycle(power);
			Assert.False(programmable.myRock || programmable.respawnPoint || door);
			Assert.Empty(scene.botSaveHandler.GetComponent<BotsSave>().allBots);
			Assert.Empty(scene.switchSaveHandler.GetComponent<SwitchSave>().allSwitches);
			Assert.Empty(scene.allCodePanels);
			Assert.Empty(scene.userLevelSaveHandler.GetComponent<LevelObjects>().levelObjects);
			SaveAs("Empty");
			Assert.Empty(Host.Errors);
		}

		string Login(string user, string password)
		{
			server.AddAccount(user, password);
			using var client = new HttpClient();
			using var request = new HttpRequestMessage(HttpMethod.Post, server.BaseUrl + "/api/login");
			request.Headers.Add("X-Original-Host", "school.example");
			request.Content = new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = user, ["password"] = password });
			string reply = client.Send(request).Content.ReadAsStringAsync().Result;
			return JsonDocument.Parse(reply).RootElement.GetProperty("authToken").GetString();
		}

		// ---- the scenes ----

		// From the main menu's make button into the empty editor, its start-up done.
		static SceneManagement OpenEditor()
		{
			Prefabs();
			Host.RegisterScene("MainMenu", MainMenu);
			Host.RegisterScene("LevelBuilder", LevelBuilder);
			Host.LoadFirstScene("MainMenu");
			Host.RunFrames(2);
			Host.Click("makeBtn");
			Host.RunUntil(() => SceneManager.GetActiveScene().name == "LevelBuilder", 10f);
			Host.RunSeconds(4f);
			return GameObject.Find("SceneManagment").GetComponent<SceneManagement>();
		}

		static void MainMenu()
		{
			Scenes.MainMenu();
			StartLevelBuilder make = Scenes.Add<StartLevelBuilder>("makeBtn");
			Host.Wire(make.gameObject.AddComponent<Button>().onClick, make, "BeginLevelEditor");
			GameObject ownLevels = Scenes.Make("OwnLevels", null, null, false);
			LevelList(ownLevels.transform, "OwnLevelBox", true);
			Host.Wire(Scenes.Add<Button>("MyLevelsBtn").onClick, ownLevels, "SetActive", true);
		}

		// The menu's level select, whose "my games" view lists the published levels to play.
		static void PlayMenu()
		{
			MainMenu();
			levelSelectMenu select = Scenes.Add<levelSelectMenu>("LevelSelect");
			select.mainGameBtn = Scenes.Add<Animator>("MainGamesBtn").gameObject;
			select.myGameBtn = Scenes.Add<Animator>("MyGamesBtn").gameObject;
			Host.Wire(select.myGameBtn.AddComponent<Button>().onClick, select, "GameBtnPressed");
			select.ScrollView = Scenes.Add<ScrollRect>("ScrollView").gameObject;
			select.MainGamesView = Scenes.Rect("MainGames", null, 0, 0, 600, 600);
			select.MyGamesView = Scenes.Rect("MyGames", null, 0, 0, 600, 600);
			LevelList(select.MyGamesView, "GameThumbnail", true);
			select.MyGamesView.gameObject.SetActive(false);
		}

		// A list of own levels (LoadLevelBoxes) with its load-more button; its tiles are the prefab boxName.
		static LoadLevelBoxes LevelList(Transform parent, string boxName, bool forLoad)
		{
			LoadLevelBoxes list = Scenes.Rect(boxName + "List", parent, 500, 400, 600, 600).gameObject.AddComponent<LoadLevelBoxes>();
			list.gameObject.AddComponent<GridLayoutGroup>();
			list.boxName = boxName;
			list.loadingPanel = forLoad;
			list.needImageResize = true;
			list.itemsToLoad = 1;
			list.levelsScrollRect = Scenes.Add<ScrollRect>(boxName + "Scroll", parent);
			LoadMoreLevelsBtn more = Scenes.Add<LoadMoreLevelsBtn>(boxName + "More", parent);
			more.panel = list.gameObject;
			Host.Wire(more.gameObject.AddComponent<Button>().onClick, more, "LoadMore");
			Scenes.Label("Text", more.transform, "more");
			list.loadMoreBtn = more.gameObject;
			return list;
		}

		static void LevelBuilder()
		{
			SceneManagement scene = Scenes.Level("LevelBuilder");
			foreach (string name in new[] { "Loop", "Violum", "Teleporter", "LoopCodePanel", "Respawn0" })
				Object.DestroyImmediate(GameObject.Find(name));
			scene.players.Clear();
			scene.respawns.Clear();
			scene.activePlayer = null;
			scene.collectViolumSaveHandler.GetComponent<ViolumSave>().collectViolum.Clear();
			scene.violumNeeded = 0;
			scene.isUserMadeLevel = true;
			scene.userLevelSaveHandler = Scenes.Add<LevelObjects>("LevelObjects", scene.transform).gameObject;
			scene.tabPanel.transform.position = new Vector3(0, 100, 0);
			Scenes.Make("BlockHolder");
			Scenes.Make("PlayersHolder");
			Scenes.Make("ViolumHolder");
			foreach (string name in new[] { "MiniBot", "PowerSwitch" })
				Scenes.Rect(name + "CodePos", null, 2000, 400, 10, 10);
			MainMenuButton home = Scenes.Add<MainMenuButton>("HomeBtn");
			Host.Wire(home.gameObject.AddComponent<Button>().onClick, home, "GoToMain");
			LoadLevel restart = Scenes.Add<LoadLevel>("RestartBtn");
			restart.gameObject.AddComponent<AudioSource>();
			Host.Wire(restart.gameObject.AddComponent<Button>().onClick, restart, "ReloadCurrentLevel");
			GameObject open = Scenes.Make("OpenLevelPanel", null, null, false);
			LevelList(open.transform, "GameThumbnail", true).name = "OpenList";
			Host.Wire(Scenes.Add<Button>("OpenBtn").onClick, open, "SetActive", true);

			Transform bar = Scenes.Make("BuildBar").transform;
			string[] items = { "Loop", "Violum", "Teleporter", "Platform", "MiniBot", "PowerSwitch" };
			for (int i = 0; i < items.Length; i++)
			{
				RectTransform button = Scenes.Rect("B" + items[i], bar, 100 + 100 * i, 50, 80, 80);
				BuildPrefabClick click = Scenes.Rect(items[i] + "Icon", button, 100 + 100 * i, 50, 80, 80).gameObject.AddComponent<BuildPrefabClick>();
				click.gameObject.AddComponent<Image>();
				click.prefabName = items[i];
				click.counter = i % 2 == 0 ? 1 : 99;
			}
			GameObject bin = Scenes.Make("Recycle");
			bin.transform.position = new Vector3(-4, -3, 0);
			bin.AddComponent<Image>();
			bin.AddComponent<Recycle2D>();
			bin.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
			bin.GetComponent<BoxCollider2D>().isTrigger = true;

			BuildScroll scroll = Scenes.Add<BuildScroll>("BuildScroll", bar);
			scroll.gameObject.AddComponent<ScrollRect>().horizontalScrollbar = Scenes.Add<Scrollbar>("Scrollbar", scroll.transform);
			Host.Wire(Scenes.Add<Button>("ScrollRight", bar).onClick, scroll, "ScrollRight");

			// the palette's tabs, the build bar's tab among them, and the character slots
			Transform main = Scenes.Make("PanelMain").transform, off = Scenes.Make("PanelOff").transform;
			var panels = new Dictionary<string, CodePanelCode>();
			foreach (string name in new[] { "ControlPanel", "MotionPanel", "LooksPanel", "SensingPanel", "ObjectsPanel", "BuildPanel" })
			{
				CodePanelCode panel = (GameObject.Find(name) ?? Scenes.Make(name)).AddComponent<CodePanelCode>();
				panel.panelMainPosition = main;
				panel.offPosition = off;
				panel.myTab = Scenes.Make(name.Replace("Panel", "Tab"));
				panel.myTab.AddComponent<Animator>();
				panels[name] = panel;
			}
			GameObject slot = Scenes.Make("Slot (0)", panels["ObjectsPanel"].transform);
			slot.AddComponent<Image>();
			slot.AddComponent<ObjectHolder>();
			panels["ObjectsPanel"].GetComponent<ObjectPanelScript>().slotList.Add(slot);
			// a block of the palette's motion tab, and one lying loose in the code area
			PrefabClick icon = Scenes.Add<PrefabClick>("ChangeXIcon", panels["MotionPanel"].transform);
			icon.codeBlockPrefab = Host.Asset(() => Block(null));
			icon.myCounter = Scenes.Label("Count", Scenes.Add<FindBlock>("Find", icon.transform).transform, "").gameObject;
			Block(GameObject.Find("CodeArea").transform);

			// the Edit/Play button, its notice, the menus and the drag button
			TriggerEditorMode mode = Scenes.Add<TriggerEditorMode>("EditorBtn");
			mode.gameObject.AddComponent<Image>();
			Host.Wire(mode.gameObject.AddComponent<Button>().onClick, mode, "BtnClick");
			mode.sceneManager = scene.gameObject;
			mode.notificationPanel = Scenes.Make("Notification", null, null, false);
			mode.playerText = Scenes.Make("NeedPlayer", mode.notificationPanel.transform, null, false);
			mode.violumText = Scenes.Make("NeedViolum", mode.notificationPanel.transform, null, false);
			mode.teleporterText = Scenes.Make("NeedTeleporter", mode.notificationPanel.transform, null, false);
			mode.gameObjectsTab = panels["ControlPanel"].myTab;
			mode.gameObjectsPanel = panels["ControlPanel"].gameObject;
			mode.editorObjectsTab = panels["BuildPanel"].myTab;
			mode.editorObjectsPanel = panels["BuildPanel"].gameObject;
			mode.tabletBtn = Scenes.Make("TabletBtn");
			mode.editorMenu = Menu("MenuPanel");
			mode.testMenu = Menu("TestMenuPanel");
			mode.testMenu.SetActive(false);
			BurgerClick burger = Scenes.Add<BurgerClick>("Burger");
			burger.editorMenu = mode.editorMenu;
			burger.testMenu = mode.testMenu;
			Host.Wire(burger.gameObject.AddComponent<Button>().onClick, burger, "BurgerClicked");
			DragBtn drag = Scenes.Add<DragBtn>("DragBtn");
			Host.Wire(drag.gameObject.AddComponent<Button>().onClick, drag, "DragMode");
			drag.gameObject.SetActive(false);
			mode.dragBtn = drag.gameObject;

			// the save-name dialog the Save button opens, with the list of the levels saved before
			GameObject dialog = Scenes.Make("SaveLevelPanel", null, null, false);
			GameObject.Find("Save Button").GetComponent<SaveAll>().levelEditSave = dialog;
			SaveOwnLevel save = Scenes.Add<SaveOwnLevel>("SaveOwnLevel", dialog.transform);
			save.inputFieldText = Scenes.Add<InputField>("gameNameText", dialog.transform).gameObject;
			Host.Wire(Scenes.Add<Button>("SaveNameButton", dialog.transform).onClick, save, "BeginOwnLevelSave");
			save.overWritePanel = Scenes.Make("OverwritePanel", dialog.transform, null, false);
			Host.Wire(Scenes.Add<Button>("YesButton", save.overWritePanel.transform).onClick, save, "SaveOver");
			save.tooLongNote = Scenes.Make("TooLong", dialog.transform, null, false);
			save.onlyLettersNote = Scenes.Make("OnlyLetters", dialog.transform, null, false);
			LevelList(dialog.transform, "GameThumbnail", false).itemsToLoad = 6;
		}

		// A move block as its prefab holds it; its parts that are no blocks carry the tag drops step over.
		static GameObject Block(Transform parent)
		{
			GameObject block = Scenes.Block("ChangeX", parent, "Action", "changeX", 400, 300, "5", "10", "15");
			block.AddComponent<ChangeXBlock>().action = "MoveX";
			foreach (Transform part in block.GetComponentsInChildren<Transform>())
				if (part != block.transform)
					part.tag = "ControlSide";
			return block;
		}

		static GameObject Menu(string name)
		{
			GameMenuPanel menu = Scenes.Add<GameMenuPanel>(name);
			menu.gameObject.AddComponent<Image>();
			menu.panelOffPos = Scenes.Make(name + "Off").transform;
			menu.panelOnPos = Scenes.Make(name + "On").transform;
			menu.panelOnPos.position = new Vector3(0, 300, 0);
			return menu.gameObject;
		}

		// ---- the prefabs the build bar and the level lists load ----

		static void Prefabs()
		{
			foreach (string item in new[] { "Loop", "Violum", "Teleporter", "Platform", "MiniBot", "PowerSwitch" })
				Host.RegisterAsset("Prefabs/UIPrefabs/" + item + "UI", Host.Asset(() => Scenes.Rect(item + "UI", null, 0, 0, 80, 80).gameObject));
			Host.RegisterAsset("Prefabs/LoopGIcon", Host.Asset(() =>
			{
				var icon = Scenes.Rect("LoopGIcon", null, 0, 0, 40, 40).gameObject;
				icon.AddComponent<Image>();
				icon.AddComponent<IconDraggable>();
				return icon;
			}));
			GameObject codePanel = Host.Asset(() =>
			{
				RectTransform panel = Scenes.Rect("CodePanel", null, 800, 400, 400, 600);
				CodePanelPrefabSetUp setUp = panel.gameObject.AddComponent<CodePanelPrefabSetUp>();
				setUp.dropMarker = Scenes.Rect("DropMarker", panel, 800, 600, 10, 10).gameObject;
				setUp.codePanelImage = Scenes.Add<Image>("Image", panel).gameObject;
				CodeBlockLoad loader = Scenes.Add<CodeBlockLoad>("CodeBlockLoader", panel, "MySaveBlock");
				loader.myCodePanel = panel.gameObject;
				setUp.myInstMe = loader.gameObject;
				return panel.gameObject;
			});
			Host.RegisterAsset("Prefabs/Loop", Host.Asset(() =>
			{
				ProgrammableObject loop = Scenes.Character("Loop", Vector3.zero);
				loop.gameObject.AddComponent<ObjectGrabber>();
				loop.gameObject.AddComponent<PlayerEditorMode>();
				loop.gameObject.AddComponent<CharacterIconGenerate>();
				loop.iconPrefab = (GameObject)Resources.Load("Prefabs/LoopGIcon");
				loop.gameObject.AddComponent<GenerateCodePanel>().myCodePanelPrefab = codePanel;
				return Editable(loop.gameObject, "Loop");
			}));
			Host.RegisterAsset("Prefabs/MiniBot", Host.Asset(() =>
			{
				ProgrammableObject bot = Scenes.Character("MiniBot", Vector3.zero);
				bot.tag = "MiniBot";
				bot.gameObject.AddComponent<BotEditorMode>();
				bot.gameObject.AddComponent<GenerateCodePanel>().myCodePanelPrefab = codePanel;
				return Editable(bot.gameObject, "MiniBot");
			}));
			Host.RegisterAsset("Prefabs/CodeRockEd", Host.Asset(() =>
			{
				CodeRock rock = Scenes.Add<CodeRock>("CodeRockEd");
				rock.myCode = "000";
				rock.numberImages = Enumerable.Range(0, 10).Select(n => Host.MakeSprite("Number" + n)).ToArray();
				rock.number1 = Scenes.Add<SpriteRenderer>("Number1", rock.transform).gameObject;
				rock.number2 = Scenes.Add<SpriteRenderer>("Number2", rock.transform).gameObject;
				rock.number3 = Scenes.Add<SpriteRenderer>("Number3", rock.transform).gameObject;
				return rock.gameObject;
			}));
			Host.RegisterAsset("Prefabs/BotSpawn", Host.Asset(() => Scenes.Make("BotSpawn")));
			Host.RegisterAsset("Prefabs/PowerSwitch", Host.Asset(() =>
			{
				GameObject power = Scenes.Make("PowerSwitch", null, "PowerSwitch");
				power.AddComponent<SpriteRenderer>();
				power.AddComponent<BoxCollider2D>();
				power.AddComponent<ProgrammableObject>();
				PowerScript script = power.AddComponent<PowerScript>();
				script.objectType = "switch";
				script.objectSprite = new[] { Host.MakeSprite("Off"), Host.MakeSprite("On") };
				power.AddComponent<ObjectEditorMode>();
				power.AddComponent<GenerateCodePanel>().myCodePanelPrefab = codePanel;
				return Editable(power, "PowerSwitch");
			}));
			Host.RegisterAsset("Prefabs/MetalDoor", Host.Asset(() =>
			{
				MetalDoor door = Scenes.Add<MetalDoor>("MetalDoor", null, "MetalDoor");
				door.gameObject.AddComponent<BoxCollider>();
				door.gameObject.AddComponent<Animator>();
				door.editorDragger = Scenes.Make("Dragger", door.transform, null, false);
				return door.gameObject;
			}));
			Host.RegisterAsset("Prefabs/RespawnPoint", Host.Asset(() =>
			{
				GameObject respawn = Scenes.Make("RespawnPoint", null, "Respawn");
				respawn.AddComponent<RespawnScript>();
				respawn.AddComponent<BoxCollider2D>().isTrigger = true;
				Scenes.Add<SpawnPoint>("SpawnPoint", respawn.transform);
				Scenes.Make("Flag", respawn.transform);
				Scenes.Make("Marker", respawn.transform);
				return Editable(respawn, "RespawnPoint");
			}));
			Host.RegisterAsset("Prefabs/Violum", Host.Asset(() =>
			{
				GameObject violum = Scenes.Make("Violum", null, "Violum");
				violum.AddComponent<SpriteRenderer>();
				violum.AddComponent<BoxCollider2D>().isTrigger = true;
				violum.AddComponent<ViolumFound>();
				violum.AddComponent<ObjectEditorMode>();
				return Editable(violum, "Violum");
			}));
			Host.RegisterAsset("Prefabs/Teleporter", Host.Asset(() =>
			{
				GameObject teleporter = Scenes.Make("Teleporter");
				teleporter.AddComponent<TeleportStateSave>();
				teleporter.AddComponent<AudioSource>();
				teleporter.AddComponent<Animator>();
				teleporter.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
				teleporter.AddComponent<BoxColliderSizer>();
				Rigidbody body = teleporter.AddComponent<Rigidbody>();
				body.isKinematic = true;
				body.useGravity = false;
				TeleportCode beam = Scenes.Add<TeleportCode>("Beam", teleporter.transform);
				beam.gameObject.AddComponent<Animator>();
				beam.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
				beam.CollectAllViolumTrigger = Scenes.Make("CollectAllViolumTrigger", teleporter.transform);
				return Editable(teleporter, "Teleporter");
			}));
			Host.RegisterAsset("Prefabs/PlatformPiece", Host.Asset(() =>
			{
				SpriteRenderer piece = Scenes.Add<SpriteRenderer>("PlatformPiece");
				piece.sprite = Host.MakeSprite("Piece", 2f, 1f);
				return piece.gameObject;
			}));
			Host.RegisterAsset("Prefabs/Platform", Host.Asset(() =>
			{
				GameObject platform = Scenes.Make("Platform", null, "Ground");
				platform.AddComponent<BoxCollider>().size = new Vector3(2.5f, 0.8f, 1);
				PlatformLoader loader = platform.AddComponent<PlatformLoader>();
				SpriteRenderer piece = Scenes.Add<SpriteRenderer>("Piece", platform.transform);
				piece.sprite = Host.MakeSprite("Piece", 2f, 1f);
				AddPlatform add = Scenes.Add<AddPlatform>("AddButton", platform.transform);
				add.lastPlatform = piece.gameObject;
				add.forTrash = Scenes.Add<BoxCollider2D>("TrashDetector", platform.transform).gameObject;
				RemovePlatform remove = Scenes.Add<RemovePlatform>("RemoveButton", platform.transform);
				remove.addButton = add.gameObject;
				loader.addButton = add.gameObject;
				loader.removeButton = remove.gameObject;
				loader.myTrashDetector = add.forTrash;
				EditBtnScript edit = Scenes.Add<EditBtnScript>("EditButton", platform.transform);
				edit.gameObject.AddComponent<Image>();
				edit.addBtn = add.gameObject;
				edit.subBtn = remove.gameObject;
				Editable(platform, "Platform").GetComponent<MyPrefab>().specialValue = 1;
				return platform;
			}));
			foreach (string tile in new[] { "GameThumbnail", "OwnLevelBox" })
				Host.RegisterAsset("Prefabs/LevelMenuItems/" + tile, Host.Asset(() =>
				{
					LevelBox box = Scenes.Rect(tile, null, 0, 0, 200, 150).gameObject.AddComponent<LevelBox>();
					box.levelName = Scenes.Label("Name", box.transform, "").gameObject;
					box.thumbnail = Scenes.Rect("Thumb", box.transform, 0, 0, 200, 120).gameObject;
					box.thumbnail.AddComponent<RawImage>();
					Button button = box.gameObject.AddComponent<Button>();
					if (tile == "GameThumbnail")
						Host.Wire(button.onClick, box.gameObject.AddComponent<GameThumbnailButton>(), "ButtonAction");
					else
					{
						OwnLevelLoad load = box.gameObject.AddComponent<OwnLevelLoad>();
						load.editorLevels = true;
						Host.Wire(button.onClick, load, "LoadLevelFromMain");
					}
					return box.gameObject;
				}));
		}

		// What every placed object carries: its prefab's name for the level file and the drag that moves or recycles it.
		static GameObject Editable(GameObject item, string prefabName)
		{
			item.AddComponent<MyPrefab>().myPrefabName = prefabName;
			item.AddComponent<ObjectDraggable>();
			return item;
		}

		// ---- the child's hands ----

		// Drags the build bar's icon onto the level at the screen point; returns what it placed.
		static GameObject Place(string icon, float x, float y)
		{
			LevelObjects level = GameObject.Find("LevelObjects").GetComponent<LevelObjects>();
			int count = level.levelObjects.Count;
			Host.Drag(icon, new Vector2(x, 50), new Vector2(x, y));
			Host.RunFrames(2);
			return level.levelObjects.Count > count ? level.levelObjects.Last() : null;
		}

		static Vector2 OnScreen(GameObject item)
		{
			return Camera.main.WorldToScreenPoint(item.transform.position);
		}

		// Drags a placed object into the recycle bin.
		static void Recycle(GameObject item)
		{
			Host.Drag(item, OnScreen(item), OnScreen(GameObject.Find("Recycle")), 20);
			Host.RunSeconds(0.5f);
		}

		// The Save button, then the name typed into the dialog and its save button.
		static void SaveAs(string name)
		{
			Host.Click("Save Button");
			Host.RunSeconds(0.5f);
			Type(name, "SaveNameButton");
		}

		static void Type(string text, string button)
		{
			GameObject.Find("gameNameText").GetComponent<InputField>().text = text;
			Host.Click(button);
			Host.RunSeconds(1f);
		}

		static GameObject[] Tiles(string list)
		{
			return GameObject.Find(list).GetComponentsInChildren<LevelBox>().Select(b => b.gameObject).ToArray();
		}

		static string Name(GameObject tile)
		{
			return tile.GetComponent<LevelBox>().levelName.GetComponent<Text>().text;
		}
	}
}
