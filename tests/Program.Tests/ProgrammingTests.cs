// J8 programming a character (select it, palette tabs, drag blocks into its code panel, values, delete and refund),
// J9 running the program (key press, repeat, jump, size, show/hide, power), J11 hacking a MiniBot, J12 object icons
// in if-touching slots: each from its start, through the pointer events a child makes, in LevelTwo (LevelOne hides
// the palette for Loop's intro).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class ProgrammingTests : GameTest
	{
		// A block's prefab as the palette instantiates it: controllers (keyPress, ifTouching) run a program; the others
		// and a nested if-touching carry their action and dropdown value on ChangeXBlock (moves also a sign button);
		// repeat and if-touching wrap their blocks down to a footer.
		static GameObject Prefab(string name, string tag, string blockType, string action, params string[] options)
		{
			return Host.Asset(() =>
			{
				GameObject block = Scenes.Block(name, null, tag, blockType, 0, 0, options);
				Dropdown dropdown = block.GetComponentInChildren<Dropdown>();
				if (tag == "MainControl")
					block.AddComponent<CodeBlockCodeHolder>();
				if (blockType == "keyPress" || blockType == "ifTouching" || blockType == "mainLoop")
					block.AddComponent<CodeBlockDrag>().setKey = KeyCode.RightArrow;
				if (blockType == "keyPress")
					Host.Wire(dropdown.onValueChanged, block.GetComponent<CodeBlockDrag>(), "SetKeyControl", dropdown);
				if (action != null)
					block.AddComponent<ChangeXBlock>().action = action;
				if (dropdown && action != null)
				{
					float.TryParse(options[0], out block.GetComponent<ChangeXBlock>().value);
					Host.Wire(dropdown.onValueChanged, block.GetComponent<ChangeXBlock>(), "DropDownUpdate", dropdown);
				}
				if (blockType.StartsWith("change") && blockType != "changeSize")
					Host.Wire(Scenes.Rect("Sign", block.transform, -60, 0, 20, 20).gameObject.AddComponent<Button>().onClick, block.GetComponent<ChangeXBlock>(), "SignUpdate");
				if (blockType == "repeat")
					block.AddComponent<CodeBlockRepeat>();
				if (blockType == "ifTouching")
					Slot("TouchingSlot", block.transform, 60, 0);
				if (blockType == "repeat" || blockType == "ifTouching")
				{
					block.AddComponent<SetWrapSize>();
					block.GetComponent<DragAndSnap>().hasFooter = true;
					RectTransform footer = Scenes.Rect("footer", block.transform, 0, -40, 160, 20);
					footer.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(160, 20);
					footer.gameObject.AddComponent<DragAndSnap>().tag = "ControlWrap";
					Scenes.Rect("SnapPos", footer, 0, -30, 10, 10);
					Scenes.Rect("SideBar", block.transform, -85, -20, 10, 40);
				}
				ControlSides(block);
				return block;
			});
		}

		// A block's parts that are no blocks (snap point, dropdown, sign, side bar) carry the tag the drops step over.
		static void ControlSides(GameObject block)
		{
			foreach (Transform part in block.GetComponentsInChildren<Transform>())
				if (!part.GetComponent<DragAndSnap>() && part.tag != "ObjectIconSlot")
					part.tag = "ControlSide";
		}

		// An icon slot: an object slot of the objects panel, or the slot of an if-touching block.
		static ObjectHolder Slot(string name, Transform parent, float x, float y)
		{
			RectTransform slot = Scenes.Rect(name, parent, x, y, 40, 40);
			slot.tag = "ObjectIconSlot";
			slot.gameObject.layer = LayerMask.NameToLayer("UI");
			slot.gameObject.AddComponent<Image>();
			BoxCollider2D box = slot.gameObject.AddComponent<BoxCollider2D>();
			box.size = new Vector2(40, 40);
			box.isTrigger = true;
			return slot.gameObject.AddComponent<ObjectHolder>();
		}

		// A character's icon (IconDraggable prefab, kept by Resources as "Prefabs/<name>").
		static GameObject Icon(string name, Transform parent)
		{
			RectTransform icon = Scenes.Rect(name, parent, parent ? parent.position.x : 0, parent ? parent.position.y : 0, 40, 40);
			icon.tag = "ObjectIcon";
			icon.gameObject.layer = LayerMask.NameToLayer("UI");
			icon.gameObject.AddComponent<Image>();
			icon.gameObject.AddComponent<CanvasGroup>();
			icon.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
			icon.gameObject.AddComponent<IconDraggable>();
			return icon.gameObject;
		}

		static void Palette()
		{
			Tabs.Holders();
			Tabs.Tab("Control", Prefab("KeyPress", "MainControl", "keyPress", null, "Right", "Left", "Up", "Down"),
				Prefab("Repeat", "MainControl", "repeat", "Repeats", "2", "3", "4"), Prefab("IfTouching", "MainControl", "ifTouching", "IfTouching"));
			Tabs.Tab("Motion", Prefab("ChangeX", "Action", "changeX", "MoveX", "5", "10", "15"), Prefab("ChangeY", "Action", "changeY", "MoveY", "5", "10", "15"));
			Tabs.Tab("Looks", Prefab("ChangeSize", "Action", "changeSize", "ChangeSize", "0.5", "1", "2"), Prefab("ShowHide", "Action", "showHide", "ShowHide", "Hide", "Show"));
			Tabs.Tab("Sensing", Prefab("Power", "Action", "power", "Power", "On", "Off"));
			Tabs.Tab("Objects");
		}

		// A programmable character beside Loop, with its (clickable) controller box and its code panel: on Left, move 5.
		static ProgrammableObject Character(string name, string tag, float x)
		{
			ProgrammableObject character = Scenes.Character(name, new Vector3(x, 1f, 0f));
			character.tag = tag;
			Scenes.CodePanel(name, "Left", "5");
			return character;
		}

		// LevelTwo with the palette and what the test adds, started (the doors open, the players can move).
		static SceneManagement Level(Action extra = null)
		{
			PlayerPrefs.SetString("updated", "yesUpdated");
			Scenes.GameManager();
			Host.RunFrames(1);
			Host.RegisterScene("LevelTwo", () =>
			{
				Scenes.Level("LevelTwo");
				Palette();
				if (extra != null)
					extra();
			});
			Host.LoadFirstScene("LevelTwo");
			Host.RunSeconds(4f);
			return GameObject.Find("SceneManagment").GetComponent<SceneManagement>();
		}

		static void ClickWorld(GameObject target)
		{
			Host.SetMousePosition(Camera.main.WorldToScreenPoint(target.transform.position));
			Host.MouseButton(0, true);
			Host.RunFrames(1);
			Host.MouseButton(0, false);
			Host.RunFrames(1);
		}

		static Vector2 At(GameObject block, float dy = 0)
		{
			return new Vector2(block.transform.position.x, block.transform.position.y + dy);
		}

		// The child picks the tab, drags the block from its icon to the point and chooses the dropdown's option.
		static GameObject Drop(string tab, string block, Vector2 at, int option = -1)
		{
			var before = new HashSet<DragAndSnap>(Host.FindAll<DragAndSnap>());
			Host.Click(tab + "Tab");
			Host.Drag(block + "Icon", At(GameObject.Find(block + "Icon")), at);
			Host.RunFrames(3);
			GameObject dropped = Host.FindAll<DragAndSnap>().First(b => !before.Contains(b)).gameObject;
			if (option >= 0)
				dropped.GetComponentInChildren<Dropdown>().value = option;
			return dropped;
		}

		// Under the block: where a block dropped joins it.
		static GameObject Under(GameObject block, string tab, string name, int option = -1)
		{
			return Drop(tab, name, At(block, -45), option);
		}

		static GameObject InPanel(string character, string block)
		{
			return GameObject.Find(character + "CodePanel").GetComponentsInChildren<DragAndSnap>().First(b => b.name == block).gameObject;
		}

		static List<string> Program(GameObject controller)
		{
			return controller.GetComponent<CodeBlockCodeHolder>().actions.ConvertAll(a => a.action + " " + a.value);
		}

		static float Press(KeyCode key, GameObject character, float seconds = 2f)
		{
			float x = character.transform.position.x;
			Host.PressKey(key);
			Host.RunFrames(2);
			Host.ReleaseKey(key);
			Host.RunSeconds(seconds);
			return character.transform.position.x - x;
		}

		static int Count(string icon)
		{
			PrefabClick click = GameObject.Find(icon).GetComponent<PrefabClick>();
			Assert.Equal(click.blockCount.ToString(), click.myCounter.GetComponent<Text>().text);
			return click.blockCount;
		}

		[Fact]
		public void ChildProgramsLoopFromThePalette()
		{
			SceneManagement scene = Level(() =>
			{
				GameObject collect = Scenes.Make("ChangeXCollect");
				collect.transform.position = new Vector3(4f, 1f, 0f);
				collect.AddComponent<BoxCollider2D>().isTrigger = true;
				CodeBlockCollect block = collect.AddComponent<CodeBlockCollect>();
				block.enabled = false;
				block.myIcon = GameObject.Find("ChangeXIcon");
				GameObject.Find("CollectBlockSave").GetComponent<CollectBlockSave>().collectBlocks.Add(collect);
			});
			GameObject loop = GameObject.Find("Loop");
			GameObject panel = GameObject.Find("LoopCodePanel");
			ClickWorld(loop);
			Assert.Same(loop, scene.activeObject);
			Assert.Same(panel, scene.activeCodePanel);
			Assert.Equal("LoopCodePanel", scene.activeCodePanelName);
			Assert.Equal(GameObject.Find("CodePanelPosition").transform.position, panel.transform.position);
			Assert.True(loop.GetComponent<ProgrammableObject>().myHighlight.activeSelf);

			Host.Click("MotionTab");
			Assert.Equal("MotionPanel", scene.activePanel.name);
			Assert.Equal(new Vector3(150, 400, 0), scene.activePanel.transform.position);
			GameObject keyPress = InPanel("Loop", "KeyPress");
			Assert.Equal(3, Count("ChangeXIcon"));
			Host.Drag(InPanel("Loop", "ChangeX"), At(InPanel("Loop", "ChangeX")), new Vector2(400, 200));
			Host.RunFrames(2);
			Assert.Equal(4, Count("ChangeXIcon"));
			Assert.Empty(Program(keyPress));

			GameObject move = Under(keyPress, "Motion", "ChangeX", 2);
			Assert.Equal(3, Count("ChangeXIcon"));
			Assert.Equal(new[] { move }, keyPress.GetComponent<CodeBlockDrag>().myActionChildren);
			Assert.Equal(new[] { "MoveX 15" }, Program(keyPress));
			float right = Press(KeyCode.RightArrow, loop);
			Assert.True(right > 5f, "moved " + right);
			Assert.Equal(4, Count("ChangeXIcon"));
			Assert.False(GameObject.Find("ChangeXCollect"));

			Host.Click(move.transform.Find("Sign").gameObject);
			Assert.Equal(new[] { "MoveX -15" }, Program(keyPress));
			Assert.Equal(-right, Press(KeyCode.RightArrow, loop), 3);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BlockWithoutAPaletteIconIsDeletedWhenDraggedOut()
		{
			// a level whose palette offers no move block
			Level(() => UnityEngine.Object.DestroyImmediate(GameObject.Find("ChangeXIcon")));
			ClickWorld(GameObject.Find("Loop"));
			GameObject move = InPanel("Loop", "ChangeX");
			Host.Drag(move, At(move), new Vector2(400, 200));
			Host.RunFrames(2);
			Assert.False(move);
			Assert.Empty(Host.Errors);
		}

		// Every collider under a dragged block counts: an icon before another collider still takes the block to its
		// character; a collider that is no panel does not keep a block dragged out of its panel.
		[Fact]
		public void DropsReadEveryColliderUnderTheBlock()
		{
			Level(() =>
			{
				GameObject backing = Scenes.Make("Backing");
				backing.transform.position = new Vector3(400, 200, 6);
				backing.AddComponent<BoxCollider>().size = new Vector3(500, 300, 1);
				IconDraggable icon = Scenes.Add<IconDraggable>("BotIcon");
				icon.myCharacterLink = Character("MiniBot", "MiniBot", -4f).gameObject;
				GameObject hit = Scenes.Make("Hit", icon.transform, "ObjectIcon");
				hit.transform.position = new Vector3(400, 200, 2);
				hit.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
			});
			ClickWorld(GameObject.Find("Loop"));
			GameObject control = Drop("Control", "KeyPress", new Vector2(400, 200));
			Assert.Same(GameObject.Find("MiniBot"), control.GetComponent<CodeBlockDrag>().codedObject);
			Assert.Same(GameObject.Find("MiniBotCodePanel").transform, control.transform.parent);

			GameObject move = InPanel("Loop", "ChangeX");
			Host.Drag(move, At(move), new Vector2(520, 200));
			Host.RunFrames(2);
			Assert.False(move);
			Assert.Equal(4, Count("ChangeXIcon"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void RepeatRunsItsBlocksTheChosenNumberOfTimes()
		{
			Level();
			GameObject loop = GameObject.Find("Loop");
			ClickWorld(loop);
			GameObject keyPress = InPanel("Loop", "KeyPress");
			GameObject repeat = Under(InPanel("Loop", "ChangeX"), "Control", "Repeat", 1);
			GameObject inner = Under(repeat, "Motion", "ChangeX");
			Assert.Equal(new[] { "MoveX 10", "Repeats 3" }, Program(keyPress));
			Assert.Equal(new[] { "MoveX 5" }, Program(repeat));
			Assert.Same(loop, repeat.GetComponent<CodeBlockRepeat>().codedObject);
			Assert.True(repeat.transform.Find("footer").position.y < inner.transform.position.y);

			Assert.True(Press(KeyCode.RightArrow, loop, 4f) > 0f);
			Assert.Equal(3, Host.Log.Count(line => line == "in a stop"));
			Assert.Empty(Host.Errors);
		}

		// An empty repeat is stepped over, in a program and inside a repeat, so the repeat after it runs its blocks (a
		// repeat dropped under a block goes in before the blocks below it).
		[Fact]
		public void EmptyRepeatLeavesTheRepeatAfterItRunning()
		{
			Level();
			GameObject loop = GameObject.Find("Loop");
			ClickWorld(loop);
			GameObject.Find("RepeatIcon").GetComponent<PrefabClick>().blockCount = 4;
			GameObject move = InPanel("Loop", "ChangeX");
			GameObject outer = Under(move, "Control", "Repeat");
			Under(Under(outer, "Control", "Repeat"), "Motion", "ChangeX");
			Under(outer, "Control", "Repeat");
			Under(move, "Control", "Repeat");
			Assert.Equal(new[] { "MoveX 10", "Repeats 2", "Repeats 2" }, Program(InPanel("Loop", "KeyPress")));
			Assert.Equal(new[] { "Repeats 2", "Repeats 2" }, Program(outer));

			Press(KeyCode.RightArrow, loop, 4f);
			Assert.Equal(4, Host.Log.Count(line => line == "in a stop"));
			Assert.Empty(Host.Errors);
		}

		// A controller without a footer (forever) joins the blocks of a repeat, under it and under a repeat inside it.
		[Fact]
		public void ForeverBlockJoinsTheBlocksOfARepeat()
		{
			Level(() => Tabs.Tab("Events", Prefab("Forever", "MainControl", "mainLoop", "PrintIt")));
			ClickWorld(GameObject.Find("Loop"));
			GameObject repeat = Under(InPanel("Loop", "ChangeX"), "Control", "Repeat");
			GameObject inner = Under(repeat, "Control", "Repeat");
			GameObject after = Drop("Events", "Forever", At(inner.transform.Find("footer").gameObject, -20));
			GameObject first = Under(repeat, "Events", "Forever");
			Assert.Equal(new[] { first, inner, after }, repeat.GetComponent<CodeBlockRepeat>().myActionChildren);
			Assert.Empty(Host.Errors);
		}

		// On a screen of another size than the canvas's, a repeat's footer and side bar follow its blocks in canvas units.
		[Fact]
		public void RepeatWrapsItsBlocksOnAScreenOfAnotherSize()
		{
			Level();
			ClickWorld(GameObject.Find("Loop"));
			GameObject repeat = Under(InPanel("Loop", "ChangeX"), "Control", "Repeat");
			GameObject first = Under(repeat, "Motion", "ChangeX");
			GameObject second = Under(first, "Motion", "ChangeX");
			GameObject.Find("CodeArea").GetComponent<CanvasScaler>().referenceResolution = new Vector2(2 * Screen.width, 2 * Screen.height);
			Transform footer = repeat.transform.Find("footer");
			RectTransform side = repeat.transform.Find("SideBar").GetComponent<RectTransform>();
			foreach (GameObject block in new[] { second, first })
			{
				Host.Drag(block, At(block), new Vector2(400, 200));
				Assert.Equal(2 * (repeat.transform.position.y - footer.position.y), side.sizeDelta.y, 3);
			}
			Assert.Equal(repeat.transform.position.y - 20, footer.position.y, 3);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void JumpLandsBackOnTheGround()
		{
			Level();
			GameObject loop = GameObject.Find("Loop");
			PlayerInput input = loop.GetComponent<PlayerInput>();
			ClickWorld(loop);
			Under(InPanel("Loop", "ChangeX"), "Motion", "ChangeY", 1);
			Assert.True(input.onGround);
			float ground = loop.transform.position.y;

			Host.PressKey(KeyCode.RightArrow);
			Assert.True(Host.RunUntil(() => loop.transform.position.y > ground + 1f, 2f));
			Host.ReleaseKey(KeyCode.RightArrow);
			Assert.True(Host.RunUntil(() => input.onGround, 3f));
			Host.RunFrames(2);
			Assert.Equal(ground, loop.transform.position.y, 3);
			Assert.Equal(0f, input.jumpHeight);
			Assert.True(loop.GetComponent<ProgrammableObject>().touchingGround);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ProgramsChangeSizeVisibilityAndPower()
		{
			SpriteRenderer light = null;
			Level(() =>
			{
				ProgrammableObject bot = Character("MiniBot", "MiniBot", -4f);
				bot.originalLayer = "Default";
				bot.gameObject.layer = 0;
				bot.myCountdown = Scenes.Make("Countdown", bot.transform, null, false);
				bot.myCountdown.AddComponent<MyCountDown>().myObject = bot.gameObject;
				ProgrammableObject power = Character("PowerSwitch", "Untagged", -8f);
				power.hasPower = true;
				PowerScript script = power.gameObject.AddComponent<PowerScript>();
				script.objectType = "switch";
				script.powerState = true;
				script.objectSprite = new[] { Host.MakeSprite("Off"), Host.MakeSprite("On") };
				light = power.GetComponent<SpriteRenderer>();
			});
			GameObject miniBot = GameObject.Find("MiniBot");
			ClickWorld(miniBot);
			Under(Under(InPanel("MiniBot", "ChangeX"), "Looks", "ChangeSize", 0), "Looks", "ShowHide", 0);
			Assert.Equal(new[] { "MoveX 5", "ChangeSize 0.5", "ShowHide 0" }, Program(InPanel("MiniBot", "KeyPress")));
			Press(KeyCode.LeftArrow, miniBot);
			Assert.Equal(new Vector3(0.5f, 0.5f, 1f), miniBot.transform.localScale);
			Assert.Equal(LayerMask.NameToLayer("Invisible"), miniBot.layer);
			Assert.Equal(0.2f, miniBot.GetComponent<SpriteRenderer>().color.a, 3);
			Assert.False(miniBot.GetComponentInChildren<BoxCollider2D>().enabled);
			Host.RunSeconds(4f);
			Assert.Equal(0, miniBot.layer);
			Assert.Equal(1f, miniBot.GetComponent<SpriteRenderer>().color.a);
			Assert.True(miniBot.GetComponentInChildren<BoxCollider2D>().enabled);

			GameObject powerSwitch = GameObject.Find("PowerSwitch");
			Assert.Equal("On", light.sprite.name);
			ClickWorld(powerSwitch);
			Under(InPanel("PowerSwitch", "ChangeX"), "Sensing", "Power", 1);
			Press(KeyCode.LeftArrow, powerSwitch);
			Assert.False(powerSwitch.GetComponent<PowerScript>().powerState);
			Assert.Equal("Off", light.sprite.name);
			Assert.Equal(0, powerSwitch.GetComponent<ProgrammableObject>().currentSpriteIndex);
			Assert.Empty(Host.Errors);
		}

		// A locked MiniBot with its rock and the level's hack panel: three digit dropdowns, enter and set-code buttons.
		static void LockedBot()
		{
			ProgrammableObject bot = Character("MiniBot", "MiniBot", -4f);
			bot.needsHack = true;
			bot.hackCode = "472";
			bot.hackPanel = Scenes.Make("HackPanelHolder", null, null, false);
			HackPanel hack = Scenes.Add<HackPanel>("HackPanel", bot.hackPanel.transform);
			hack.gameObject.AddComponent<AudioSource>();
			hack.open = Host.MakeAudioClip("Open", 1f);
			hack.correct = Host.MakeAudioClip("Correct", 1f);
			hack.wrong = Host.MakeAudioClip("Wrong", 1f);
			Dropdown[] numbers = new Dropdown[3];
			for (int i = 0; i < 3; i++)
			{
				numbers[i] = Scenes.Add<Dropdown>("Number" + (i + 1), hack.transform);
				numbers[i].captionText = Scenes.Label("Caption", numbers[i].transform, "0");
				for (int n = 0; n < 10; n++)
					numbers[i].options.Add(new Dropdown.OptionData(n.ToString()));
			}
			hack.number1 = numbers[0];
			hack.number2 = numbers[1];
			hack.number3 = numbers[2];
			hack.enterButton = Scenes.Rect("Enter", hack.transform, 500, 300, 80, 30).gameObject;
			Host.Wire(hack.enterButton.AddComponent<Button>().onClick, hack, "CheckCode");
			hack.setCodeButton = Scenes.Rect("SetCode", hack.transform, 600, 300, 80, 30).gameObject;
			Host.Wire(hack.setCodeButton.AddComponent<Button>().onClick, hack, "SetCode");
			CodeRock rock = Scenes.Add<CodeRock>("Rock");
			rock.myCode = bot.hackCode;
			rock.number1 = Scenes.Add<SpriteRenderer>("Digit1", rock.transform).gameObject;
			rock.number2 = Scenes.Add<SpriteRenderer>("Digit2", rock.transform).gameObject;
			rock.number3 = Scenes.Add<SpriteRenderer>("Digit3", rock.transform).gameObject;
			rock.numberImages = Enumerable.Range(0, 10).Select(n => Host.MakeSprite(n.ToString())).ToArray();
			bot.myRock = rock.gameObject;
		}

		static void Enter(string code, string button = "Enter")
		{
			HackPanel hack = GameObject.Find("HackPanel").GetComponent<HackPanel>();
			hack.number1.value = code[0] - '0';
			hack.number2.value = code[1] - '0';
			hack.number3.value = code[2] - '0';
			Host.Click(button);
		}

		[Fact]
		public void RightHackCodeUnlocksAndSelectsTheBot()
		{
			SceneManagement scene = Level(LockedBot);
			GameObject bot = GameObject.Find("MiniBot");
			ClickWorld(GameObject.Find("Loop"));
			ClickWorld(bot);
			HackPanel hack = GameObject.Find("HackPanel").GetComponent<HackPanel>();
			Assert.Same(bot, hack.linkedObject);
			Assert.True(hack.enterButton.activeSelf);
			Assert.False(hack.setCodeButton.activeSelf);
			Assert.Equal("Open", hack.GetComponent<AudioSource>().clip.name);

			Enter("123");
			Host.RunSeconds(1.5f);
			Assert.Equal("Wrong", hack.GetComponent<AudioSource>().clip.name);
			Assert.True(bot.GetComponent<ProgrammableObject>().needsHack);
			Assert.True(Host.IsActiveInHierarchy(hack.gameObject));
			Assert.Equal("Loop", scene.activeObject.name);

			Enter("472");
			Host.RunSeconds(1.5f);
			Assert.False(bot.GetComponent<ProgrammableObject>().needsHack);
			Assert.False(Host.IsActiveInHierarchy(hack.gameObject));
			Assert.Same(bot, scene.activeObject);
			Assert.Equal("MiniBotCodePanel", scene.activeCodePanelName);
			Assert.Equal("NotObjectCodePanel", GameObject.Find("LoopCodePanel").tag);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void IconInAnIfTouchingSlotRunsItsBlockWhenTheCharactersTouch()
		{
			SceneManagement scene = Level(() =>
			{
				GameObject prefab = Host.Asset(() => Icon("SwitchIcon", null));
				Host.RegisterAsset("Prefabs/SwitchIcon", prefab);
				ProgrammableObject character = Character("Switch", "Player", 4f);
				character.iconPrefab = prefab;
				foreach (string name in new[] { "Loop", "Switch" })
					GameObject.Find(name).GetComponentInChildren<BoxCollider2D>().isTrigger = true;
				character.myBody.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 2f);
				Transform objects = GameObject.Find("ObjectsPanel").transform;
				objects.gameObject.AddComponent<GridLayoutGroup>();
				ObjectHolder slot = Slot("Slot", objects, 0, 200);
				slot.iconName = "SwitchIcon";
				slot.myCharacterLinkedToObject = "Switch";
				objects.GetComponent<ObjectPanelScript>().slotList.Add(slot.gameObject);
				IconDraggable fixedIcon = Icon("SwitchIcon", slot.transform).GetComponent<IconDraggable>();
				fixedIcon.isFixedIcon = true;
				fixedIcon.iconPrefab = prefab;
				fixedIcon.myCharacterLink = character.gameObject;
				fixedIcon.setIconParent = slot.transform;
			});
			GameObject loop = GameObject.Find("Loop");
			ClickWorld(loop);
			GameObject ifTouching = Drop("Control", "IfTouching", new Vector2(800, 300));
			Under(ifTouching, "Looks", "ChangeSize", 0);
			Assert.Same(loop, ifTouching.GetComponent<CodeBlockDrag>().codedObject);
			Assert.Equal(new[] { "ChangeSize 0.5" }, Program(ifTouching));

			Host.Click("ObjectsTab");
			GameObject icon = GameObject.Find("SwitchIcon");
			Host.PointerDown(icon);
			Host.RunSeconds(1.2f);
			Host.Drag(icon, At(icon), At(ifTouching.transform.Find("TouchingSlot").gameObject));
			Host.RunSeconds(1f);
			Assert.Same(ifTouching.transform.Find("TouchingSlot"), icon.transform.parent);
			Assert.Equal("Switch", ifTouching.GetComponent<CodeBlockDrag>().ifTouch);
			Assert.Equal("SwitchIcon", GameObject.Find("Slot").transform.GetChild(0).name.Replace("(Clone)", ""));
			Assert.Equal(1f, loop.transform.localScale.y);

			Press(KeyCode.RightArrow, loop);
			Assert.Equal(0.5f, loop.transform.localScale.y);

			Host.Click(GameObject.Find("Slot").transform.GetChild(0).gameObject);
			Assert.Equal("Switch", scene.activeObject.name);
			Assert.Empty(Host.Errors);
		}

		// Saving packs the object icons into the first slots, over any number of empty slots.
		[Fact]
		public void SavingMovesObjectIconsToTheFirstSlots()
		{
			Level(() =>
			{
				ProgrammableObject character = Character("Switch", "Player", 4f);
				character.iconPrefab = Host.Asset(() => Icon("SwitchIcon", null));
				Transform objects = GameObject.Find("ObjectsPanel").transform;
				for (int i = 0; i < 3; i++)
					objects.GetComponent<ObjectPanelScript>().slotList.Add(Slot("Slot (" + i + ")", objects, 0, 200 - 50 * i).gameObject);
				Icon("SwitchIcon", GameObject.Find("Slot (2)").transform).GetComponent<IconDraggable>().myCharacterLink = character.gameObject;
			});
			Host.Click("Save Button");
			Host.RunSeconds(2f);
			ObjectHolder first = GameObject.Find("Slot (0)").GetComponent<ObjectHolder>();
			Assert.Equal(1, first.transform.childCount);
			Assert.Equal("Switch", first.myCharacterLinkedToObject);
			Assert.Empty(Host.Errors);
		}

		// A long press on a slot's icon let go without a drag leaves one icon, in the slot.
		[Fact]
		public void LongPressOnAnIconWithoutADragLeavesOneIcon()
		{
			Level(() =>
			{
				ObjectHolder slot = Slot("Slot", GameObject.Find("ObjectsPanel").transform, 0, 200);
				IconDraggable icon = Icon("SwitchIcon", slot.transform).GetComponent<IconDraggable>();
				icon.isFixedIcon = true;
				icon.iconPrefab = Host.Asset(() => Icon("SwitchIcon", null));
				icon.myCharacterLink = Character("Switch", "Player", 4f).gameObject;
				icon.setIconParent = slot.transform;
			});
			Host.Click("ObjectsTab");
			GameObject pressed = GameObject.Find("SwitchIcon");
			Host.PointerDown(pressed);
			Host.RunSeconds(1.2f);
			Host.PointerUp(pressed);
			Host.RunSeconds(1f);
			Assert.Same(GameObject.Find("Slot").transform, Host.FindAll<IconDraggable>().Single().transform.parent);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DropsAndValuesReachARunningIfTutorial()
		{
			SceneManagement scene = Level();
			ClickWorld(GameObject.Find("Loop"));
			IfTutorial tutorial = Scenes.Make("IfTutorial", null, null, false).AddComponent<IfTutorial>();
			GameObject anchor = tutorial.previousBlock = InPanel("Loop", "ChangeX");
			scene.curentTutorial = tutorial.gameObject;
			scene.tutorialRunning = true;

			// an action block the tutorial does not wait for leaves its anchor
			GameObject move = Under(anchor, "Motion", "ChangeX", 1);
			Host.Click(move.transform.Find("Sign").gameObject);
			Host.RunSeconds(1f);
			Assert.Same(anchor, tutorial.previousBlock);
			Assert.Same(anchor, move.GetComponent<DragAndSnap>().topAttached);
			Dropdown keys = InPanel("Loop", "KeyPress").GetComponentInChildren<Dropdown>();
			keys.value = keys.options.FindIndex(option => option.text == "Left");
			Assert.Equal(KeyCode.LeftArrow, InPanel("Loop", "KeyPress").GetComponent<CodeBlockDrag>().setKey);

			GameObject control = Drop("Control", "KeyPress", new Vector2(700, 250));
			Assert.Same(control, tutorial.previousBlock);
			tutorial.previousBlock = null;
			Host.Drag(control, At(control), new Vector2(720, 200));
			Assert.Same(control, tutorial.previousBlock);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BlockTakenOutAfterAnIfTouchingLeavesItRunnable()
		{
			Level();
			GameObject loop = GameObject.Find("Loop");
			ClickWorld(loop);
			GameObject keyPress = InPanel("Loop", "KeyPress");
			GameObject ifTouching = Under(InPanel("Loop", "ChangeX"), "Control", "IfTouching");
			Under(ifTouching, "Looks", "ChangeSize");
			GameObject after = Drop("Motion", "ChangeX", At(ifTouching.transform.Find("footer").gameObject, -35));
			Assert.Equal(new[] { "MoveX 10", "IfTouching 0", "MoveX 5" }, Program(keyPress));

			Host.Drag(after, At(after), new Vector2(400, 200));
			Assert.Equal(new[] { "MoveX 10", "IfTouching 0" }, Program(keyPress));
			Assert.Same(ifTouching, keyPress.GetComponent<CodeBlockCodeHolder>().actions[1].thisBlock);
			Assert.True(Press(KeyCode.RightArrow, loop) > 0f);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TabFindBlockAndADropOnACharacterSelectAndProgramIt()
		{
			SceneManagement scene = Level(() => GameObject.Find("SceneManagment").GetComponent<SceneManagement>().players.Add(Character("MiniBot", "MiniBot", -4f).gameObject));
			GameObject loop = GameObject.Find("Loop"), bot = GameObject.Find("MiniBot");
			for (int i = 0; i < 2; i++)
			{
				Host.PressKey(KeyCode.Tab);
				Host.RunFrames(1);
				Host.ReleaseKey(KeyCode.Tab);
				Host.RunFrames(1);
			}
			Assert.Same(bot, scene.activeObject);
			Assert.Same(bot, scene.activePlayer);
			Assert.Equal("MiniBotCodePanel", scene.activeCodePanelName);
			Assert.Equal("NotObjectCodePanel", GameObject.Find("LoopCodePanel").tag);
			Assert.Equal(GameObject.Find("LoopCodePos").transform.position, GameObject.Find("LoopCodePanel").transform.position);

			Host.Click("MotionTab");
			GameObject find = GameObject.Find("ChangeXIcon").transform.Find("Find").gameObject;
			Host.Click(find);
			Assert.Same(loop, scene.activeObject);
			Host.Click(find);
			Assert.Same(bot, scene.activeObject);

			ClickWorld(loop);
			Host.RunSeconds(2f);
			GameObject control = Drop("Control", "KeyPress", Camera.main.WorldToScreenPoint(bot.transform.position));
			Assert.Same(GameObject.Find("MiniBotCodePanel").transform, control.transform.parent);
			Assert.Equal(GameObject.Find("MiniBotCodePanel").GetComponent<CodePanelSetUp>().dropMarker.transform.position.y, control.transform.position.y);
			Assert.Same(bot, control.GetComponent<CodeBlockDrag>().codedObject);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PaletteGivesNoBlockPastItsReserveOrOtherThanTheRequiredOne()
		{
			SceneManagement scene = Level();
			ClickWorld(GameObject.Find("Loop"));
			PrefabClick icon = GameObject.Find("ChangeXIcon").GetComponent<PrefabClick>();
			icon.blockCount = icon.reserve = 1;
			int blocks = Host.FindAll<DragAndSnap>().Count;
			Host.Click("MotionTab");
			Host.Drag("ChangeXIcon", At(icon.gameObject), new Vector2(700, 250));
			Assert.True(icon.GetComponent<AudioSource>().isPlaying);
			scene.requiredBlock = "keyPress";
			icon.reserve = 0;
			Host.Drag("ChangeXIcon", At(icon.gameObject), new Vector2(700, 250));
			Assert.Equal("ErrorBuzz", GameObject.Find("AudioHub").GetComponent<AudioSource>().clip.name);
			Assert.Equal(blocks, Host.FindAll<DragAndSnap>().Count);
			Assert.Equal(1, icon.blockCount);
			Drop("Control", "KeyPress", new Vector2(700, 250));
			Assert.Equal(2, Count("KeyPressIcon"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LoopGrowsOnlyWithHeadRoom()
		{
			GameObject ceiling = null;
			Level(() =>
			{
				ceiling = Scenes.Make("Ceiling");
				ceiling.AddComponent<BoxCollider2D>().size = new Vector2(10f, 1f);
				ceiling.transform.position = new Vector3(0f, 10f, 0f);
			});
			GameObject loop = GameObject.Find("Loop");
			ClickWorld(loop);
			Under(InPanel("Loop", "ChangeX"), "Looks", "ChangeSize", 2);
			Host.PressKey(KeyCode.RightArrow);
			Host.RunFrames(2);
			Host.ReleaseKey(KeyCode.RightArrow);
			Assert.True(Host.RunUntil(() => loop.GetComponent<AudioSource>().isPlaying, 2f));
			Assert.Equal(1f, loop.transform.localScale.y);
			Host.RunSeconds(2f);
			ceiling.transform.position = new Vector3(loop.transform.position.x, 30f, 0f);
			float standing = loop.transform.position.y;
			Press(KeyCode.RightArrow, loop, 1f);
			Assert.Equal(2f, loop.transform.localScale.y);
			// grown, it stands on the floor, its feet where they were
			Host.RunSeconds(2f);
			Assert.True(loop.GetComponent<PlayerInput>().onGround);
			Assert.Equal(standing + 0.5f * loop.GetComponent<CharacterController>().height, loop.transform.position.y, 2);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void InTheEditorTheHackPanelSetsTheBotsCodeOnItsRock()
		{
			SceneManagement scene = Level(LockedBot);
			scene.editorModeActive = true;
			GameObject bot = GameObject.Find("MiniBot");
			ClickWorld(bot);
			HackPanel hack = GameObject.Find("HackPanel").GetComponent<HackPanel>();
			Assert.True(hack.setCodeButton.activeSelf);
			Assert.False(hack.enterButton.activeSelf);
			Assert.Equal(new[] { 4, 7, 2 }, new[] { hack.number1.value, hack.number2.value, hack.number3.value });
			Enter("901", "SetCode");
			Host.RunSeconds(1.5f);
			Assert.Equal("901", bot.GetComponent<ProgrammableObject>().hackCode);
			Assert.Equal("9 0 1", string.Join(" ", GameObject.Find("Rock").GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite.name)));
			Assert.False(Host.IsActiveInHierarchy(hack.gameObject));
			Assert.True(bot.GetComponent<ProgrammableObject>().needsHack);
			Assert.Empty(Host.Errors);
		}
	}
}
