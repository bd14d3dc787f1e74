using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class HelpAndTutorialTests : GameTest
	{
		[Fact]
		public void EasyTutorialAdvancesByClickKeyDelayAndInvoke()
		{
			EasyTutorial tutorial = null;
			Host.RegisterScene("Lesson", () =>
			{
				var target = Make<Image>("Target", Make<Canvas>("Canvas").transform);
				target.transform.position = new Vector3(300, 200, 0);
				tutorial = EasyTutorial("Tutorial",
					new TutorialStep { message = "click", usePointer = true, pointObject = target.gameObject, waitForClick = true },
					new TutorialStep { message = "key", aligned = Alignment.MiddleCenter, waitForKey = true, key = KeyCode.Space },
					new TutorialStep { message = "wait", aligned = Alignment.MiddleCenter, delay = 2f },
					new TutorialStep { message = "invoke", aligned = Alignment.MiddleCenter, waitForInvoke = true },
					new TutorialStep { message = "end", aligned = Alignment.MiddleCenter, waitForClick = true });
			});
			Host.LoadFirstScene("Lesson");
			Text text = tutorial.text;

			Host.RunSeconds(1f);
			Assert.Equal(0, tutorial.GetCurrentStepId());
			Assert.Equal(new Vector3(300, 200, 0), tutorial.pointer.transform.position);
			Assert.True(tutorial.textPanel.gameObject.activeSelf);
			Assert.Equal("click", text.text);
			Host.PressKey(KeyCode.Space);
			Host.RunFrames(2);
			Host.ReleaseKey(KeyCode.Space);
			Assert.Equal(0, tutorial.GetCurrentStepId());
			Host.Click("Target");
			Assert.Equal(1, tutorial.GetCurrentStepId());
			Assert.False(tutorial.pointer.gameObject.activeSelf);
			Host.RunSeconds(1f);
			Assert.Equal("key", text.text);
			Host.Click("Target");
			Assert.Equal(1, tutorial.GetCurrentStepId());
			Host.PressKey(KeyCode.Space);
			Host.RunFrames(1);
			Host.ReleaseKey(KeyCode.Space);
			Assert.Equal(2, tutorial.GetCurrentStepId());
			Host.RunSeconds(1.5f);
			Assert.Equal(2, tutorial.GetCurrentStepId());
			Assert.Equal("wait", text.text);
			Host.RunSeconds(0.6f);
			Assert.Equal(3, tutorial.GetCurrentStepId());
			Host.RunSeconds(3f);
			Assert.Equal(3, tutorial.GetCurrentStepId());
			tutorial.InvokeStep(3);
			Host.RunFrames(1);
			Assert.Equal(4, tutorial.GetCurrentStepId());
			Host.RunSeconds(1f);
			Assert.Equal("end", text.text);
			Host.Click("Target");
			Host.RunFrames(2);
			Assert.False(tutorial.enabled);
			Assert.False(tutorial.textPanel.gameObject.activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void EasyTutorialClickAreaAnyKeyAndSkippableDelay()
		{
			EasyTutorial tutorial = null;
			Host.RegisterScene("Lesson", () => tutorial = EasyTutorial("Tutorial",
				new TutorialStep { aligned = Alignment.TopLeft, waitForClick = true, clickArea = new Rect(0, 0, 0.5f, 0.5f) },
				new TutorialStep { aligned = Alignment.TopLeft, waitForKey = true },
				new TutorialStep { aligned = Alignment.TopLeft, delay = 5f, skippableDelay = true },
				new TutorialStep { aligned = Alignment.TopLeft, waitForClick = true }));
			Host.LoadFirstScene("Lesson");

			Host.RunFrames(2);
			MouseClick(new Vector3(900, 100, 0));
			Assert.Equal(0, tutorial.GetCurrentStepId());
			MouseClick(new Vector3(100, 700, 0));
			Assert.Equal(1, tutorial.GetCurrentStepId());
			Host.PressKey(KeyCode.A);
			Host.RunFrames(1);
			Host.ReleaseKey(KeyCode.A);
			Assert.Equal(2, tutorial.GetCurrentStepId());
			Host.RunSeconds(1f);
			Host.PressKey(KeyCode.A);
			Host.RunFrames(1);
			Host.ReleaseKey(KeyCode.A);
			Assert.Equal(3, tutorial.GetCurrentStepId());
		}

		[Fact]
		public void EasyTutorialEndsWhenItsLastStepIsInvokedOrSkippedAndOnAReplay()
		{
			EasyTutorial invoked = null, skipped = null;
			Host.RegisterScene("Lesson", () =>
			{
				invoked = EasyTutorial("Invoked", new TutorialStep { waitForInvoke = true }, new TutorialStep { waitForInvoke = true });
				skipped = EasyTutorial("Skipped", new TutorialStep { waitForInvoke = true }, new TutorialStep { waitForInvoke = true });
			});
			Host.LoadFirstScene("Lesson");

			Host.RunFrames(2);
			invoked.InvokeStep(0);
			skipped.InvokeStep(0);
			Host.RunFrames(1);
			invoked.InvokeStep(1);
			skipped.SkipCurrentStep();
			Host.RunFrames(2);
			Assert.False(invoked.enabled);
			Assert.False(skipped.enabled);
			// a replay finds every step skipped and ends again
			skipped.enabled = true;
			Host.RunFrames(3);
			Assert.False(skipped.enabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DemoButtonsDriveTheTutorial()
		{
			Host.RegisterScene("Demo", () =>
			{
				var steps = new TutorialStep[16];
				for (int i = 0; i < steps.Length; i++)
					steps[i] = new TutorialStep { message = "step " + i, aligned = Alignment.MiddleCenter, delay = 0.5f };
				steps[4] = new TutorialStep { message = "add cargo", aligned = Alignment.MiddleCenter, waitForInvoke = true };
				steps[5] = new TutorialStep { message = "look", aligned = Alignment.MiddleCenter, waitForKey = true, key = KeyCode.Return };
				steps[6] = new TutorialStep { message = "press red", aligned = Alignment.MiddleCenter, waitForInvoke = true };
				steps[11] = new TutorialStep { message = "press green", aligned = Alignment.MiddleCenter, waitForInvoke = true };
				steps[15].waitForClick = true;
				var camera = Make<Camera>("Main Camera");
				camera.tag = "MainCamera";
				camera.transform.position = new Vector3(0, 0, -10);
				var demo = Make<Demo>("Demo");
				demo.tutorial = EasyTutorial("Tutorial", steps);
				demo.mouseLook = Make<MouseLook>("MouseLook");
				demo.redButton = Button3D("RedButton", -2f, true);
				demo.greenButton = Button3D("GreenButton", 2f, false);
				demo.alarm = Make("Alarm", null, false);
				demo.door = Make("Door");
				demo.door.AddComponent<Animation>().clip = Host.MakeAnimationClip("Open", 1f);
				demo.door.AddComponent<AudioSource>().enabled = false;
				demo.hatch = Make("Hatch");
				demo.cargoHolder = Make("CargoHolder");
				Cargo(demo.cargoHolder.transform);
				demo.cargoPrefab = Host.Asset(() => Cargo(null));
				var canvas = Make<Canvas>("DemoCanvas");
				demo.text = Make<Text>("CargoText", canvas.transform);
				Host.Wire(Make<Button>("AddCargo", canvas.transform).onClick, demo, "GenerateCargo");
				demo.buttonRestart = Make<Button>("Restart", canvas.transform);
				demo.buttonRestart.gameObject.SetActive(false);
				Host.Wire(demo.buttonRestart.onClick, demo, "Restart");
			});
			Host.LoadFirstScene("Demo");
			Demo demo = GameObject.Find("Demo").GetComponent<Demo>();
			EasyTutorial tutorial = demo.tutorial;

			Host.RunSeconds(3f);
			Assert.Equal(4, tutorial.GetCurrentStepId());
			Assert.False(demo.mouseLook.enabled);
			for (int i = 0; i < 5; i++)
				Host.Click("AddCargo");
			Assert.Equal("Added cargo amount:  5", demo.text.text);
			Assert.Equal(6, demo.cargoHolder.transform.childCount);
			Assert.Equal(5, tutorial.GetCurrentStepId());
			Host.RunFrames(1);
			Assert.True(demo.mouseLook.enabled);
			Host.PressKey(KeyCode.Return);
			Host.RunFrames(1);
			Host.ReleaseKey(KeyCode.Return);
			Assert.Equal(6, tutorial.GetCurrentStepId());
			Host.RunSeconds(2f);
			Assert.Equal(6, tutorial.GetCurrentStepId());
			ClickWorld(demo.redButton);
			Assert.True(demo.alarm.activeSelf);
			Assert.True(demo.cargoHolder.transform.GetChild(5).GetComponent<ConstantForce>().enabled);
			Assert.False(demo.cargoHolder.transform.GetChild(5).GetComponent<Rigidbody>().useGravity);
			Assert.True(Host.RunUntil(() => tutorial.GetCurrentStepId() == 11, 5f));
			Host.RunFrames(1);
			Assert.True(demo.greenButton.activeSelf);
			Host.RunSeconds(2f);
			Assert.Equal(11, tutorial.GetCurrentStepId());
			ClickWorld(demo.greenButton);
			Assert.Equal(12, tutorial.GetCurrentStepId());
			Assert.False(demo.alarm.activeSelf);
			Assert.Equal(-1f, demo.door.GetComponent<Animation>()["Open"].speed);
			Assert.True(Host.RunUntil(() => demo.buttonRestart.gameObject.activeSelf, 3f));
			Host.Click("Restart");
			Host.RunFrames(1);
			Assert.NotSame(demo, GameObject.Find("Demo").GetComponent<Demo>());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LessonTriggerAndNextButtonStepThroughTheLesson()
		{
			Host.RegisterAsset("Prefabs/Pointer2", Host.Asset(() =>
			{
				GameObject pointer = Make<Image>("Pointer2").gameObject;
				pointer.AddComponent<CanvasGroup>();
				pointer.AddComponent<MoveTutPointer>().lerpTime = 1f;
				return pointer;
			}));
			foreach (string sprite in new[] { "KeyPress", "KeyPressDropDown", "KeyPressRight" })
				Host.RegisterAsset("UIElements/CodeBlocks/" + sprite, Host.MakeSprite(sprite));
			Host.RegisterScene("LevelOne", () =>
			{
				SceneManagement scene = Level();
				var steps = new TutorialStep[8];
				for (int i = 0; i < steps.Length; i++)
					steps[i] = new TutorialStep { message = "step " + i, aligned = Alignment.MiddleCenter, waitForInvoke = true };
				scene.Tutorial = EasyTutorial("Tutorial", steps).gameObject;
				var trigger = scene.Tutorial.AddComponent<TutorialTrigger>();
				trigger.sceneManager = scene.gameObject;
				scene.activeCodePanel = Make("LoopCodePanel");
				scene.activePanel = Make("MotionPanel");
				Make("ControlPanel");
				var canvas = Make<Canvas>("LessonCanvas");
				var next = Make<Button>("NextBtn", canvas.transform);
				Make<Text>("Label", next.transform);
				next.gameObject.AddComponent<TutButton>().sceneManager = scene.gameObject;
				Host.Wire(next.onClick, next.GetComponent<TutButton>(), "Next");
				trigger.nextBtn = next.gameObject;
				Host.Wire(Make<Button>("ControlTab", canvas.transform).onClick, trigger, "TriggerAnimation");
			});
			Host.LoadFirstScene("LevelOne");
			var tutorial = GameObject.Find("Tutorial").GetComponent<EasyTutorial>();
			var next = GameObject.Find("NextBtn").GetComponent<Button>();
			Text label = next.GetComponentInChildren<Text>();

			Host.RunFrames(2);
			Assert.Equal(0, tutorial.GetCurrentStepId());
			Assert.Equal("waiting", label.text);
			Assert.False(next.interactable);
			Host.Click("ControlTab");
			Assert.Equal(1, tutorial.GetCurrentStepId());
			GameObject.Find("SceneManagment").GetComponent<SceneManagement>().activePanel = GameObject.Find("ControlPanel");
			Host.Click("ControlTab");
			Assert.Equal(2, tutorial.GetCurrentStepId());
			Assert.Null(GameObject.Find("Pointer2(Clone)"));
			Host.RunSeconds(2f);
			GameObject block = GameObject.Find("Pointer2(Clone)");
			Assert.Equal("KeyPress", block.GetComponent<Image>().sprite.name);
			Assert.True(block.GetComponent<MoveTutPointer>().canMove);
			Assert.Equal("Next", label.text);
			Host.Click("NextBtn");
			Host.Click("NextBtn");
			Assert.Equal(4, tutorial.GetCurrentStepId());
			Assert.Equal("step 4", tutorial.text.text);
			Assert.False(block.GetComponent<MoveTutPointer>().canMove);
			Assert.Equal("KeyPressDropDown", block.GetComponent<Image>().sprite.name);
			Host.Click("NextBtn");
			Assert.Equal("KeyPressRight", block.GetComponent<Image>().sprite.name);
			Assert.Equal("Waiting", label.text);
			Host.Click("NextBtn");
			Assert.Equal(5, tutorial.GetCurrentStepId());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void CodyThenABlockOrIconOpensItsHelpPanel()
		{
			GameObject prefab = Host.Asset(() => Make<Image>("MoveX").gameObject);
			prefab.AddComponent<DragAndSnap>().blockType = "MoveX";
			Host.RegisterScene("LevelTwo", () =>
			{
				SceneManagement scene = Level();
				var canvas = Make<Canvas>("GameCanvas");
				Make<Image>("Cody", canvas.transform).gameObject.AddComponent<CodyHelpScript>();
				var codeArea = Make<Image>("CodeArea", canvas.transform);
				Make("HelpPanelOnPos", codeArea.transform);
				Make("HelpPanelOffPos", canvas.transform).transform.position = new Vector3(-500, 0, 0);
				foreach (string help in new[] { "AMoveXHelp", "MoveXHelp" })
				{
					var panel = Make<Image>(help, canvas.transform).gameObject.AddComponent<HelpPanelScript>();
					Host.Wire(Make<Button>("Close", panel.transform).onClick, panel, "OnClose");
				}
				var icon = Make<Image>("MoveXIcon", canvas.transform).gameObject.AddComponent<PrefabClick>();
				icon.codeBlockPrefab = prefab;
				icon.myCounter = Make<Text>("Count", icon.transform).gameObject;
				Make("Find", icon.transform).AddComponent<FindBlock>();
				Make<Image>("MoveX", codeArea.transform).gameObject.AddComponent<BlockDraggable>();
			});
			Host.LoadFirstScene("LevelTwo");
			var scene = GameObject.Find("SceneManagment").GetComponent<SceneManagement>();
			var zoom = GameObject.Find("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom>();
			Transform onPosition = GameObject.Find("HelpPanelOnPos").transform;
			Transform iconHelp = GameObject.Find("AMoveXHelp").transform, blockHelp = GameObject.Find("MoveXHelp").transform;

			Host.RunSeconds(1.1f);
			Assert.Same(scene.transform, iconHelp.parent);
			Assert.Equal(new Vector3(-500, 0, 0), blockHelp.position);
			Host.Click("MoveX");
			Assert.Same(scene.transform, blockHelp.parent);
			Host.Click("Cody");
			Assert.True(scene.helpModeActive);
			Host.Click("MoveXIcon");
			Assert.False(scene.helpModeActive);
			Assert.Same(onPosition, iconHelp.parent);
			Assert.Equal(onPosition.position, iconHelp.position);
			Assert.False(zoom.AllowZoom);
			Assert.Null(GameObject.Find("MoveX(Clone)"));
			Host.Click("Cody");
			Host.Click("MoveX");
			Assert.Same(onPosition, blockHelp.parent);
			Assert.Same(scene.transform, iconHelp.parent);
			Assert.Equal(new Vector3(-500, 0, 0), iconHelp.position);
			Host.Click(blockHelp.Find("Close").gameObject);
			Assert.Same(scene.transform, blockHelp.parent);
			Assert.True(zoom.AllowZoom);
			Host.RunSeconds(0.3f);
			Host.Click("Cody");
			Host.Click("CodeArea");
			Assert.True(scene.helpModeActive);
			Host.RunSeconds(0.3f);
			Assert.False(scene.helpModeActive);
			Assert.Same(scene.transform, iconHelp.parent);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void StationEnteringASegmentTurnsThePanelToItAndShowsItsMessage()
		{
			Host.RegisterScene("Station", () =>
			{
				var panel = Make<TutorialPanel>("TutorialPanel");
				panel.messageText = Make<Text>("Message", Make<Canvas>("PanelCanvas", panel.transform).transform);
				panel.hideTextOnGazeAway = true;
				GameObject station = Make("Station");
				station.tag = "LocalPlayerStation";
				station.AddComponent<CharacterController>();
				station.AddComponent<PlayerBehaviour>().tutorial = panel;
				Segment<TriggerATutorial>("Welcome", new Vector3(5, 0, 0), 90f);
				TutorialSegment segment = Segment<TutorialSegment>("Segment", new Vector3(10, 0, 0), 180f);
				segment.pointAtTutorial = segment.shouldHideTextOnComplete = true;
				segment.gameObject.AddComponent<PresentTutorial>().tutorialSegmentNumber = 3;
			});
			Host.LoadFirstScene("Station");
			var panel = GameObject.Find("TutorialPanel").GetComponent<TutorialPanel>();
			var station = PlayerBehaviour.Player.GetComponent<CharacterController>();
			Text text = panel.messageText;

			Host.RunFrames(2);
			Assert.Equal(Vector3.zero, panel.transform.position);
			station.Move(new Vector3(5, 0, 0));
			Host.RunFrames(2);
			Assert.Equal(new Vector3(5, 0, 0), panel.transform.position);
			Assert.Equal(90f, panel.transform.eulerAngles.y, 3);
			Assert.StartsWith("This is the personal side of the CHRISLS System.", text.text);
			Assert.Equal(0, panel.segmentNumber);
			Assert.False(panel.complete);
			station.Move(new Vector3(5, 0, 0));
			Host.RunFrames(2);
			Assert.Equal(new Vector3(10, 0, 0), panel.transform.position);
			Assert.Equal(180f, panel.transform.eulerAngles.y, 3);
			Assert.Equal(3, panel.segmentNumber);
			Assert.True(panel.complete);
			Assert.False(panel.hideTextOnGazeAway);
			Assert.Empty(Host.Errors);
		}

		// A segment of the station tutorial: a 3D trigger box turned to face the station; its script answers only the
		// station's entry (a level tutorial's own start does not run here).
		static T Segment<T>(string name, Vector3 position, float yaw) where T : MonoBehaviour
		{
			GameObject segment = Make(name, null, false);
			segment.transform.position = position;
			segment.transform.eulerAngles = new Vector3(0, yaw, 0);
			segment.AddComponent<BoxCollider>().isTrigger = true;
			T script = segment.AddComponent<T>();
			script.enabled = false;
			segment.SetActive(true);
			return script;
		}

		// A level's managers as the menu and the level scene leave them (the level's start is not run past its first
		// seconds here): the game manager, the camera, the scene manager with its counters.
		static SceneManagement Level()
		{
			PlayerPrefs.SetString("updated", "yesUpdated");
			Make<GameManager>("GameManager");
			var camera = Make<Camera>("MainCamera");
			camera.tag = "MainCamera";
			camera.gameObject.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
			camera.gameObject.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom>();
			var scene = Make<SceneManagement>("SceneManagment");
			scene.activePlayer = Make("Loop");
			scene.teleportPanel = Make<Text>("TeleportCount").gameObject;
			scene.violumPanel = Make<Text>("ViolumCount").gameObject;
			scene.requiredBlock = "";
			return scene;
		}

		class MouseLook : MonoBehaviour { }

		static GameObject Button3D(string name, float x, bool active)
		{
			GameObject button = Make(name);
			button.transform.position = new Vector3(x, 0, 0);
			button.AddComponent<BoxCollider>().enabled = false;
			button.AddComponent<Animation>().enabled = false;
			button.SetActive(active);
			return button;
		}

		static GameObject Cargo(Transform holder)
		{
			GameObject cargo = Make("Cargo", holder);
			cargo.AddComponent<ConstantForce>().enabled = false;
			cargo.AddComponent<Rigidbody>().isKinematic = true;
			return cargo;
		}

		// A click of mouse button 0 on a world object, through the main camera.
		static void ClickWorld(GameObject target)
		{
			MouseClick(Camera.main.WorldToScreenPoint(target.transform.position));
		}

		static void MouseClick(Vector3 position)
		{
			Host.SetMousePosition(position);
			Host.MouseButton(0, true);
			Host.RunFrames(1);
			Host.MouseButton(0, false);
			Host.RunFrames(1);
		}

		// The tutorial asset's object: a pointer image, a text panel with its text, the steps.
		static EasyTutorial EasyTutorial(string name, params TutorialStep[] steps)
		{
			var canvas = Make<Canvas>(name + "Canvas");
			var tutorial = Make<EasyTutorial>(name);
			tutorial.pointer = Make<Image>("Pointer", canvas.transform);
			tutorial.textPanel = Make<Image>("TextPanel", canvas.transform);
			tutorial.text = Make<Text>("Text", tutorial.textPanel.transform);
			tutorial.steps = steps;
			return tutorial;
		}
	}
}
