// The host's part of the start: the game's scenes built in code, as Unity's scene files would hold them - the
// main menu with the GameManager and the level tiles, and the first level with Loop, its code panel and program.
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;

public static class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("MainMenu", MainMenu);
		Host.RegisterScene("LevelOne", () => Level("LevelOne"));
		Host.RegisterScene("LoadingScene", LoadingScene);
		RegisterBlocks();
	}

	public static GameObject Make(string name, Transform parent = null, string tag = null, bool active = true)
	{
		var go = new GameObject();
		go.name = name;
		if (tag != null)
			go.tag = tag;
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, string tag = null) where T : Component
	{
		return Make(name, parent, tag).AddComponent<T>();
	}

	// A UI rectangle at a screen position (pixels).
	public static RectTransform Rect(string name, Transform parent, float x, float y, float width, float height)
	{
		var rect = Make(name, parent).AddComponent<RectTransform>();
		rect.position = new Vector3(x, y, 0f);
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	public static Text Label(string name, Transform parent, string text)
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	// The game's manager, kept across scenes; the web settings point at the school server.
	public static GameManager GameManager(string playerID = "Player1")
	{
		GameManager manager = Add<GameManager>("GameManager");
		manager.playerID = playerID;
		manager.schoolID = "school";
		manager.schoolUrl = "https://school.example/es2";
		manager.saveFolder = "MainLevels";
		manager.unlockedLevel = 1;
		return manager;
	}

	// The loading doors: open in the menu, closed when a level comes in (its start-up opens them).
	static void Doors(bool closed)
	{
		LoadingDoor circle = Add<LoadingDoor>("LoadingCircle");
		circle.ring = Make("Ring", circle.transform);
		Label("Number", circle.transform, "");
		foreach (string half in new[] { "TopHalf", "BottomHalf" })
		{
			LoadDoorOpen door = Add<LoadDoorOpen>(half);
			door.doorOpenPos = Make(half + "Open").transform;
			door.doorClosedPos = Make(half + "Closed").transform;
			door.text = Label(half + "Text", door.transform, "").gameObject;
			door.isShowing = closed;
		}
	}

	// The loading scene: its bar loads the level over it, and the level removes the loading scene.
	public static void LoadingScene()
	{
		LoadingProgressBar bar = Add<LoadingProgressBar>("LoadingBar");
		bar.loadingBar = Add<Image>("Fill", bar.transform).transform;
		bar.loadingBar1 = Add<Image>("Bar1", bar.transform);
		bar.loadingBar2 = Add<Image>("Bar2", bar.transform);
		bar.speed = 10f;
		Make("Canvas").AddComponent<MainMenuCanvasTrigger>().gManager = GameObject.Find("GameManager");
	}

	public static void MainMenu()
	{
		GameManager();
		Doors(false);
		CurrentUserPanel user = Add<CurrentUserPanel>("CurrentUserPanel");
		user.currenText = Label("CurrentUserName", user.transform, "").gameObject;
		user.currentImage = Add<Image>("CurrentUserImage", user.transform).gameObject;
		user.updateNote = Make("UpdateNote", user.transform, null, false);
		user.userPics.Add(Host.MakeSprite("Avatar0"));

		GameObject buyPanel = Make("BuyPanel", null, null, false);
		LevelsHider levels = Add<LevelsHider>("LevelsPanel");
		levels.gameObject.AddComponent<LevelSingleClick>();
		string[] names = { "LevelOne", "LevelTwo", "LevelThree", "LevelFour", "LevelFive", "LevelSix" };
		for (int i = 0; i < names.Length; i++)
		{
			RectTransform tile = Rect(names[i], levels.transform, 100 + 150 * i, 400, 120, 120);
			LevelBox box = tile.gameObject.AddComponent<LevelBox>();
			box.levelNumber = i + 1;
			box.locked = Make("Locked", tile);
			box.complete = Make("Complete", tile, null, false);
			LevelSector sector = tile.gameObject.AddComponent<LevelSector>();
			sector.levelPane = levels.gameObject;
			sector.freeLevel = i < 4;
			sector.buyPanel = buyPanel;
			Host.Wire(tile.gameObject.AddComponent<Button>().onClick, sector, "LevelClicked");
			levels.levelsBoxes.Add(tile.gameObject);
		}
	}

	// A character: the root carries its program's target, the "Body" child its 2D collider for triggers.
	public static ProgrammableObject Character(string name, Vector3 position)
	{
		GameObject character = Make(name, null, "Player");
		character.layer = LayerMask.NameToLayer("Player");
		character.transform.position = position;
		character.AddComponent<AudioSource>();
		character.AddComponent<SpriteRenderer>();
		character.AddComponent<Rigidbody2D>().isKinematic = true;
		PlayerInput input = character.AddComponent<PlayerInput>();
		input.enabled = false;
		input.runSpeed = 0f;
		input.isJumper = true;
		input.canMoveHorizontally = true;
		input.canMoveVertically = true;
		input.jumpHeight = 0f;
		ProgrammableObject programmable = character.GetComponent<ProgrammableObject>();
		if (programmable == null)
			programmable = character.AddComponent<ProgrammableObject>();
		programmable.originalLayer = "Player";
		programmable.speedDelay = new float[] { 10f, 20f, 30f };
		programmable.myHighlight = Make("Highlight", character.transform, null, false);
		programmable.noRoom = Host.MakeAudioClip("NoRoom", 1f);
		programmable.invisible = Host.MakeAudioClip("Invisible", 1f);
		GameObject body = Make("Body", character.transform);
		body.layer = character.layer;
		body.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		body.AddComponent<MyCollisions>().myCollidingObject = character;
		body.AddComponent<ObjectTutorialCollider>().sceneManager = GameObject.Find("SceneManagment");
		programmable.myBody = body;
		return programmable;
	}

	// A code block as its prefab holds it: a UI box with a 2D collider, its SnapPos below, and a dropdown.
	public static GameObject Block(string name, Transform parent, string tag, string blockType, float x, float y, params string[] options)
	{
		RectTransform rect = Rect(name, parent, x, y, 160, 40);
		GameObject block = rect.gameObject;
		block.tag = tag;
		block.AddComponent<Image>();
		block.AddComponent<BlockFollow>();
		block.AddComponent<CodeBlockStateChange>();
		block.AddComponent<BoxCollider2D>().size = new Vector2(160, 40);
		block.AddComponent<AudioSource>();
		DragAndSnap snap = block.AddComponent<DragAndSnap>();
		snap.blockType = blockType;
		snap.mask = Host.Mask("Default");
		block.AddComponent<BlockDraggable>().overThisPanel = parent == null ? null : parent.gameObject;
		Rect("SnapPos", rect, x, y - 40, 10, 10).tag = "ControlSide";
		if (options.Length > 0)
		{
			Dropdown dropdown = Rect("Dropdown", rect, x + 40, y, 60, 30).gameObject.AddComponent<Dropdown>();
			dropdown.tag = "ControlSide";
			dropdown.captionText = Label("Caption", dropdown.transform, options[0]);
			dropdown.captionText.tag = "ControlSide";
			foreach (string option in options)
				dropdown.options.Add(new Dropdown.OptionData(option));
		}
		return block;
	}

	// The key-press controller: its program runs while the key of its dropdown is held.
	public static CodeBlockDrag KeyPress(Transform parent, float x, float y, string key)
	{
		GameObject control = Block("KeyPress", parent, "MainControl", "keyPress", x, y, "Left", "Right", "Up", "Down");
		control.AddComponent<CodeBlockCodeHolder>();
		CodeBlockDrag drag = control.AddComponent<CodeBlockDrag>();
		Dropdown keys = control.GetComponentInChildren<Dropdown>();
		keys.value = keys.options.FindIndex(option => option.text == key);
		Host.Wire(keys.onValueChanged, drag, "SetKeyControl", keys);
		drag.setKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), key + "Arrow");
		return drag;
	}

	// The move block: MoveX by the amount of its dropdown.
	public static ChangeXBlock ChangeX(Transform parent, float x, float y, string amount)
	{
		GameObject move = Block("ChangeX", parent, "Action", "changeX", x, y, "5", "10", "15");
		ChangeXBlock change = move.AddComponent<ChangeXBlock>();
		change.action = "MoveX";
		Dropdown amounts = move.GetComponentInChildren<Dropdown>();
		amounts.value = amounts.options.FindIndex(option => option.text == amount);
		change.value = float.Parse(amount);
		Host.Wire(amounts.onValueChanged, change, "DropDownUpdate", amounts);
		return change;
	}

	// The blocks' prefabs, which saved programs are rebuilt from.
	public static void RegisterBlocks()
	{
		Host.RegisterAsset("Prefabs/KeyPress", Host.Asset(() => KeyPress(null, 0, 0, "Right").gameObject));
		Host.RegisterAsset("Prefabs/ChangeX", Host.Asset(() => ChangeX(null, 0, 0, "5").gameObject));
	}

	// The character's code panel, with its loader and a program already in it: on the key, move by the amount.
	public static GameObject CodePanel(string character, string key, string amount)
	{
		Transform codeArea = GameObject.Find("CodeArea").transform;
		RectTransform panel = Rect(character + "CodePanel", codeArea, 800, 400, 400, 600);
		BoxCollider panelBox = panel.gameObject.AddComponent<BoxCollider>();
		panelBox.size = new Vector3(400, 600, 10);
		panelBox.center = new Vector3(0, 0, 10);
		panel.tag = "NotObjectCodePanel";
		CodePanelSetUp setUp = panel.gameObject.AddComponent<CodePanelSetUp>();
		setUp.panelType = character;
		setUp.dropMarker = Rect("DropMarker", panel, 700, 200, 10, 10).gameObject;
		setUp.dropMarker.AddComponent<TargetCollideCheck>();
		CodeBlockLoad loader = Add<CodeBlockLoad>("CodeBlockLoader", panel, "MySaveBlock");
		loader.myCodePanel = panel.gameObject;
		loader.hasPreloadedBlocks = true;
		setUp.myInstMe = loader.gameObject;
		Rect(character + "CodePos", null, 2000, 400, 10, 10);
		KeyPress(panel, 800, 600, key).codedObject = GameObject.Find(character);
		ChangeX(panel, 800, 560, amount);
		return panel.gameObject;
	}

	static T Handler<T>(string name, SceneManagement scene) where T : Component
	{
		return Add<T>(name, scene.transform);
	}

	// A level of the main game: its manager with the savers, the camera, Loop and its program, a checkpoint, a
	// violum to collect and the teleporter out.
	public static SceneManagement Level(string levelName)
	{
		Doors(true);
		Camera camera = Add<Camera>("MainCamera", null, "MainCamera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.gameObject.AddComponent<ProCamera2D>();
		camera.gameObject.AddComponent<ProCamera2DPanAndZoom>();
		camera.gameObject.AddComponent<ProCamera2DShake>();
		Add<CanvasScaler>("CodeArea").referenceResolution = new Vector2(Screen.width, Screen.height);
		Make("TempPanelHolder");
		Rect("CodePanelPosition", null, 800, 400, 10, 10);
		Add<WayPointSend>("WaypointHolder");
		AudioHubHolder hub = Add<AudioHubHolder>("AudioHub");
		hub.gameObject.AddComponent<AudioSource>();
		hub.errorBuzz = Host.MakeAudioClip("ErrorBuzz", 1f);
		hub.loopAllViolum = Host.MakeAudioClip("LoopAllViolum", 1f);
		hub.switchAllViolum = Host.MakeAudioClip("SwitchAllViolum", 1f);
		Add<Image>("BlockMouse").gameObject.AddComponent<BlockClick>().notActive();
		Rect("BurgerMenu", null, 40, 740, 40, 40).gameObject.AddComponent<Button>();

		SceneManagement scene = Add<SceneManagement>("SceneManagment");
		scene.playerSaveHandler = Handler<PlayerSave>("PlayerSave", scene).gameObject;
		scene.playerSaveHandler.GetComponent<PlayerSave>().sceneManager = scene.gameObject;
		scene.collectViolumSaveHandler = Handler<ViolumSave>("ViolumSave", scene).gameObject;
		scene.movingPlatformSaveHandler = Handler<MovingPlatformsSave>("MovingPlatformsSave", scene).gameObject;
		scene.movingPlatformSaveHandler.GetComponent<MovingPlatformsSave>().allMovingPlatforms = new List<GameObject>();
		scene.simpleActiveSaveHandler = Handler<SimpleActiveSave>("SimpleActiveSave", scene).gameObject;
		scene.botSaveHandler = Handler<BotsSave>("BotsSave", scene).gameObject;
		scene.botSaveHandler.GetComponent<BotsSave>().allBots = new List<GameObject>();
		scene.collectBlockSaveHandler = Handler<CollectBlockSave>("CollectBlockSave", scene).gameObject;
		scene.blockIconSaveHandler = Handler<BlockIconSave>("BlockIconSave", scene).gameObject;
		scene.switchSaveHandler = Handler<SwitchSave>("SwitchSave", scene).gameObject;
		scene.objectSlotSaveHandler = Handler<SlotSave>("SlotSave", scene).gameObject;
		scene.violumPanel = Make("ViolumPanel");
		Label("ViolumCount", scene.violumPanel.transform, "0");
		scene.teleportPanel = Make("TeleportPanel");
		Label("ViolumNeeded", scene.teleportPanel.transform, "0");
		Add<ObjectPanelScript>("ObjectsPanel");
		scene.tabPanel = Make("TabPanel");
		scene.controlPanel = Make("ControlPanel");
		scene.topDoor = GameObject.Find("TopHalf");
		scene.bottomDoor = GameObject.Find("BottomHalf");
		scene.levelCompPanel = Make("LevelCompletePanel", null, null, false);
		SaveProgressDisplay progress = Add<SaveProgressDisplay>("SaveProgress");
		Label("Percent", progress.transform, "0%");
		progress.gameObject.SetActive(false);
		scene.saveProgress = progress.gameObject;
		SaveAll save = Add<SaveAll>("Save Button", Make("SaveMenu").transform);
		save.gameObject.AddComponent<AudioSource>().clip = Host.MakeAudioClip("SaveDone", 1f);
		Host.Wire(save.gameObject.AddComponent<Button>().onClick, save, "SaveClick");

		Make("Floor").AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 1f);
		GameObject.Find("Floor").transform.position = new Vector3(0f, -0.5f, 0f);

		GameObject respawn = Make("Respawn0", null, "Respawn");
		respawn.transform.position = new Vector3(0f, 1.1f, 0f);
		respawn.AddComponent<RespawnScript>();
		respawn.AddComponent<BoxCollider2D>().isTrigger = true;
		Add<SpawnPoint>("SpawnPoint", respawn.transform);
		scene.respawns.Add(respawn);

		ProgrammableObject loop = Character("Loop", new Vector3(0f, 1.1f, 0f));
		scene.players.Add(loop.gameObject);
		scene.activePlayer = loop.gameObject;
		scene.playerSaveHandler.GetComponent<PlayerSave>().savedPlayerList.Clear();

		GameObject violum = Make("Violum");
		violum.transform.position = new Vector3(20f, 1f, 0f);
		violum.AddComponent<SpriteRenderer>();
		violum.AddComponent<BoxCollider2D>().isTrigger = true;
		violum.AddComponent<ViolumFound>();
		scene.collectViolumSaveHandler.GetComponent<ViolumSave>().collectViolum.Add(violum);
		scene.violumNeeded = 1;

		GameObject teleporter = Make("Teleporter");
		teleporter.transform.position = new Vector3(40f, 1f, 0f);
		teleporter.AddComponent<TeleportStateSave>();
		teleporter.AddComponent<AudioSource>();
		teleporter.AddComponent<Animator>();
		teleporter.AddComponent<Rigidbody>().isKinematic = true;
		TeleportCode beam = Add<TeleportCode>("Beam", teleporter.transform);
		beam.gameObject.AddComponent<Animator>();
		beam.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		beam.CollectAllViolumTrigger = Make("CollectAllViolumTrigger");

		CodePanel("Loop", "Right", "10");
		return scene;
	}
}
