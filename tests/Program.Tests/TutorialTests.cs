// J18 the guided tutorials of a level: a block tutorial (TutorialSegment) and the if-block tutorial (IfTutorial)
// point at the palette, lock the child's input while they talk, wait for the asked block, dropdown value and sign;
// trigger zones start them. Built in LevelTwo from the level kit, driven by the child's pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class TutorialTests : GameTest
	{
		// A block's prefab: a controller runs its program, an action block carries its value (dropdown) and sign (the
		// "Button" child) on ChangeXBlock.
		static GameObject Prefab(string name, string tag, string blockType, string tab, params string[] options)
		{
			return Host.Asset(() =>
			{
				GameObject block = Scenes.Block(name, null, tag, blockType, 0, 0, options);
				block.GetComponent<DragAndSnap>().myTab = tab;
				Dropdown dropdown = block.GetComponentInChildren<Dropdown>();
				if (tag == "MainControl")
				{
					block.AddComponent<CodeBlockCodeHolder>();
					CodeBlockDrag drag = block.AddComponent<CodeBlockDrag>();
					drag.setKey = KeyCode.RightArrow;
					if (dropdown)
						Host.Wire(dropdown.onValueChanged, drag, "SetKeyControl", dropdown);
				}
				else
				{
					ChangeXBlock change = block.AddComponent<ChangeXBlock>();
					change.action = "MoveX";
					change.value = 5;
					Host.Wire(dropdown.onValueChanged, change, "DropDownUpdate", dropdown);
					Host.Wire(Scenes.Rect("Button", block.transform, -60, 0, 20, 20).gameObject.AddComponent<Button>().onClick, change, "SignUpdate");
				}
				Sides(block);
				return block;
			});
		}

		// A block's parts that are no blocks carry the tag the drops step over.
		static void Sides(GameObject block)
		{
			foreach (Transform part in block.GetComponentsInChildren<Transform>())
				if (!part.GetComponent<DragAndSnap>())
					part.tag = "ControlSide";
		}

		// A tutorial object as the level holds it (both tutorial classes hold these fields): the script with its voice,
		// the text panel (first child), the magnifier, the pop-out, the pointer prefab and the steps, each "block [value
		// [sign]]" (a block of the palette, or a thing to point at) with its messages and voices.
		static T Tutorial<T>(string name, params string[] steps) where T : MonoBehaviour
		{
			GameObject tutorial = Scenes.Make(name, null, null, false);
			tutorial.AddComponent<AudioSource>();
			Scenes.Label("Text", Scenes.Rect("TextPanel", tutorial.transform, 500, 100, 400, 80), "");
			T script = tutorial.AddComponent<T>();
			dynamic s = script;
			s.sceneManager = GameObject.Find("SceneManagment");
			s.player = s.tutObject = GameObject.Find("Loop");
			s.magnifier = Scenes.Add<Canvas>("Magnifier");
			s.magnifier.gameObject.AddComponent<Animator>();
			s.animations = new[] { "dropdown", "sign" };
			s.popOut = Scenes.Rect("PopOut", null, 900, 500, 40, 40).gameObject;
			s.pointer = Host.Asset(() =>
			{
				GameObject pointer = Scenes.Rect("Pointer", null, 0, 0, 30, 30).gameObject;
				pointer.AddComponent<CanvasGroup>();
				pointer.AddComponent<MoveTutPointer>();
				return pointer;
			});
			s.startVoice = Host.MakeAudioClip("Start", 2f);
			s.openCodePanel = Host.MakeAudioClip("OpenCodePanel", 1f);
			s.finalVoiceMessage = Host.MakeAudioClip("Final", 2f);
			s.finalTextMessage = "Well done, " + name;
			foreach (string[] step in steps.Select(step => step.Split(' ')))
			{
				GameObject icon = GameObject.Find(step[0] + "Icon");
				s.theBlocks.Add(icon ? icon.GetComponent<PrefabClick>().codeBlockPrefab : GameObject.Find(step[0]));
				var element = new TutElements { DropDownOption = step.Length > 1, DropDownValue = step.ElementAtOrDefault(1), changeSignOption = step.Length > 2, SignValue = step.ElementAtOrDefault(2) };
				for (int i = 0; i < 3; i++)
				{
					element.messageText.Add(step[0] + " " + i);
					element.voiceMessage.Add(Host.MakeAudioClip(step[0] + i, 1f));
				}
				s.theElements.Add(element);
			}
			return script;
		}

		// LevelTwo with the palette, the tutorial voices and what the test adds; loaded and run for its first second.
		static SceneManagement Level(Action extra)
		{
			PlayerPrefs.SetString("updated", "yesUpdated");
			Scenes.GameManager();
			Host.RunFrames(1);
			foreach (string clip in new[] { "ControlTab", "MotionTab", "LooksTab", "SensingTab", "ObjectsTab", "WellDoneCorrect" })
				Host.RegisterAsset("Audio/Tutorials/" + clip, Host.MakeAudioClip(clip, 1f));
			Host.RegisterScene("LevelTwo", () =>
			{
				Scenes.Level("LevelTwo");
				Tabs.Holders();
				Tabs.Tab("Control", Prefab("KeyPress", "MainControl", "keyPress", "ControlTab", "Right", "Left"), Prefab("IfTouching", "MainControl", "ifTouching", "ControlTab"));
				Tabs.Tab("Motion", Prefab("ChangeX", "Action", "changeX", "MotionTab", "5", "10", "15"), Prefab("ChangeY", "Action", "changeY", "MotionTab", "5"));
				Tabs.Tab("Looks");
				Tabs.Tab("Sensing");
				Tabs.Tab("Objects");
				extra();
			});
			Host.LoadFirstScene("LevelTwo");
			Host.RunSeconds(1f);
			return GameObject.Find("SceneManagment").GetComponent<SceneManagement>();
		}

		// A trigger zone (2D trigger box) that starts the tutorial, or the tutorial's end trigger.
		static GameObject Zone(string name, float x, float y, float height)
		{
			GameObject zone = Scenes.Make(name);
			zone.transform.position = new Vector3(x, y, 0);
			BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
			box.size = new Vector2(2, height);
			box.isTrigger = true;
			return zone;
		}

		static void ClickWorld(GameObject target)
		{
			Host.SetMousePosition(Camera.main.WorldToScreenPoint(target.transform.position));
			Host.MouseButton(0, true);
			Host.RunFrames(1);
			Host.MouseButton(0, false);
			Host.RunFrames(1);
		}

		// The child drags the block from its palette icon to the point of the code panel; returns the new block.
		static GameObject Drop(string block, float x, float y)
		{
			var before = new HashSet<DragAndSnap>(Host.FindAll<DragAndSnap>());
			GameObject icon = GameObject.Find(block + "Icon");
			Host.Drag(icon, icon.transform.position, new Vector2(x, y));
			Host.RunFrames(3);
			return Host.FindAll<DragAndSnap>().FirstOrDefault(b => !before.Contains(b) && b.enabled)?.gameObject;
		}

		static string Said(MonoBehaviour tutorial)
		{
			return tutorial.GetComponentInChildren<Text>(true).text;
		}

		[Fact]
		public void BlockTutorialRunsToItsEndWhenTheChildDropsAndSetsWhatItAsks()
		{
			TutorialSegment tutorial = null;
			SceneManagement scene = Level(() =>
			{
				tutorial = Tutorial<TutorialSegment>("BlockTutorial", "KeyPress", "ChangeX 10 neg");
				GameObject.Find("SceneManagment").GetComponent<SceneManagement>().startWithTutorial = tutorial.gameObject;
			});
			GameObject loop = GameObject.Find("Loop");
			Image blockMouse = GameObject.Find("BlockMouse").GetComponent<Image>();

			Assert.True(Host.RunUntil(() => Said(tutorial) == "Click Loop to open the code panel", 10f));
			Assert.True(scene.tutorialRunning);
			Assert.Same(tutorial.gameObject, scene.curentTutorial);
			Assert.False(GameObject.Find("BurgerMenu").GetComponent<Button>().interactable);
			Assert.True(blockMouse.enabled);
			Host.RunSeconds(3f);
			Assert.Equal("Click Loop to open the code panel", Said(tutorial));
			Assert.False(blockMouse.enabled);
			ClickWorld(loop);
			Assert.True(Host.RunUntil(() => scene.requiredBlock == "keyPress", 10f));
			Assert.Equal("KeyPress 0", Said(tutorial));
			AudioSource hub = GameObject.Find("AudioHub").GetComponent<AudioSource>();
			Assert.Null(Drop("ChangeX", 800, 300));
			Assert.Equal("ErrorBuzz", hub.clip.name);
			Host.RunSeconds(3f);
			Assert.Equal("KeyPress 0", Said(tutorial));
			GameObject keyPress = Drop("KeyPress", 800, 300);
			Assert.True(Host.RunUntil(() => Said(tutorial) == "Click the Motion tab", 5f));
			Host.Click("MotionTab");
			Assert.True(Host.RunUntil(() => scene.requiredBlock == "changeX", 10f));
			GameObject move = Drop("ChangeX", 800, 255);
			Assert.True(Host.RunUntil(() => Said(tutorial) == "ChangeX 1", 5f));
			move.GetComponentInChildren<Dropdown>().value = 2;
			Host.RunSeconds(3f);
			Assert.Equal("ChangeX 1", Said(tutorial));
			move.GetComponentInChildren<Dropdown>().value = 1;
			Assert.True(Host.RunUntil(() => Said(tutorial) == "ChangeX 2", 5f));
			Host.Click(move.transform.Find("Button").gameObject);
			Assert.True(Host.RunUntil(() => !scene.tutorialRunning, 10f));
			Assert.Equal("Well done, BlockTutorial", Said(tutorial));
			Assert.False(tutorial.gameObject.activeSelf);
			Assert.Null(scene.curentTutorial);
			Assert.False(blockMouse.enabled);
			Assert.True(loop.GetComponent<PlayerInput>().iCanMove);
			Assert.Equal(new[] { "MoveX -10" }, keyPress.GetComponent<CodeBlockCodeHolder>().actions.Select(a => a.action + " " + a.value));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void IfTutorialRunsToItsEndWhenTheChildDropsAndSetsWhatItAsks()
		{
			IfTutorial tutorial = null;
			SceneManagement scene = Level(() =>
			{
				tutorial = Tutorial<IfTutorial>("IfTutorial", "IfTouching", "ChangeX 15");
				GameObject.Find("SceneManagment").GetComponent<SceneManagement>().startWithTutorial = tutorial.gameObject;
			});
			GameObject loop = GameObject.Find("Loop");

			Assert.True(Host.RunUntil(() => Said(tutorial) == "Click Loop to open the code panel", 10f));
			Assert.Same(tutorial.gameObject, scene.curentTutorial);
			Host.RunSeconds(2f);
			ClickWorld(loop);
			Assert.True(Host.RunUntil(() => Said(tutorial) == "IfTouching 0", 10f));
			Host.RunSeconds(3f);
			Assert.NotNull(Drop("KeyPress", 800, 300));
			Host.RunSeconds(3f);
			Assert.Equal("IfTouching 0", Said(tutorial));
			GameObject ifTouching = Drop("IfTouching", 800, 150);
			Assert.True(Host.RunUntil(() => Said(tutorial) == "Click the Motion tab", 5f));
			Host.Click("MotionTab");
			Assert.True(Host.RunUntil(() => Said(tutorial) == "ChangeX 0", 10f));
			Host.RunSeconds(3f);
			// a wrong block dropped under the if-block and taken out again leaves the tutorial waiting there
			GameObject wrong = Drop("ChangeY", 800, 105);
			Host.RunSeconds(1f);
			Host.Drag(wrong, wrong.transform.position, new Vector2(800, 500));
			Host.RunSeconds(1f);
			Assert.Equal("ChangeX 0", Said(tutorial));
			GameObject move = Drop("ChangeX", 800, 105);
			Assert.True(Host.RunUntil(() => Said(tutorial) == "ChangeX 1", 5f));
			move.GetComponentInChildren<Dropdown>().value = 1;
			Host.RunSeconds(3f);
			Assert.Equal("ChangeX 1", Said(tutorial));
			move.GetComponentInChildren<Dropdown>().value = 2;
			Assert.True(Host.RunUntil(() => !scene.tutorialRunning, 10f));
			Assert.Equal("Well done, IfTutorial", Said(tutorial));
			Assert.False(tutorial.gameObject.activeSelf);
			Assert.True(loop.GetComponent<PlayerInput>().iCanMove);
			Assert.Equal(new[] { "MoveX 15" }, ifTouching.GetComponent<CodeBlockCodeHolder>().actions.Select(a => a.action + " " + a.value));
			Assert.Empty(Host.Errors);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ATutorialWithoutAStartVoiceGoesOnToItsFirstStep(bool ifTutorial)
		{
			MonoBehaviour tutorial = null;
			Level(() =>
			{
				tutorial = ifTutorial ? Tutorial<IfTutorial>("IfTutorial", "IfTouching") : Tutorial<TutorialSegment>("BlockTutorial", "KeyPress");
				((dynamic)tutorial).startVoice = null;
				GameObject.Find("SceneManagment").GetComponent<SceneManagement>().startWithTutorial = tutorial.gameObject;
			});

			Assert.True(Host.RunUntil(() => Said(tutorial) == "Click Loop to open the code panel", 10f));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TriggerZoneStartsItsTutorialOnceGroundedAndTheEndTriggerTheNextStep()
		{
			TutorialSegment tutorial = null;
			SceneManagement scene = Level(() =>
			{
				tutorial = Tutorial<TutorialSegment>("PointerTutorial", "ControlTab", "Loop");
				tutorial.pointAtTutorial = true;
				tutorial.myEndTrigger = Zone("EndTrigger", 6, 1, 2);
				TriggerATutorial trigger = Zone("StartTrigger", 0, 4.5f, 4).AddComponent<TriggerATutorial>();
				trigger.tutorialToStart = tutorial.gameObject;
				trigger.reserveRemove = GameObject.Find("ChangeXIcon");
				trigger.reserveRemove.GetComponent<PrefabClick>().reserve = 1;
				GameObject loop = GameObject.Find("Loop");
				loop.transform.position = new Vector3(0, 4, 0);
				loop.GetComponentInChildren<ObjectTutorialCollider>().sceneManager = GameObject.Find("SceneManagment");
				SceneManagement manager = GameObject.Find("SceneManagment").GetComponent<SceneManagement>();
				manager.tutorialSteps.Add(tutorial.gameObject);
				manager.tutorialSteps.Add(Scenes.Make("NextTutorial", null, null, false));
			});
			GameObject loop = GameObject.Find("Loop");
			PlayerInput input = loop.GetComponent<PlayerInput>();

			Assert.True(Host.RunUntil(() => input.enabled, 5f));
			Assert.Contains("wait for Loop", Host.Log);
			Assert.False(tutorial.gameObject.activeSelf);
			Assert.True(Host.RunUntil(() => tutorial.gameObject.activeSelf, 3f));
			Assert.True(input.onGround);
			Assert.Equal(0, GameObject.Find("ChangeXIcon").GetComponent<PrefabClick>().reserve);
			Host.RunSeconds(1f);
			Assert.False(GameObject.Find("StartTrigger"));
			Assert.True(GameObject.Find("BlockMouse").GetComponent<Image>().enabled);
			Assert.True(Host.RunUntil(() => Said(tutorial) == "ControlTab 0", 5f));
			Transform pointer = tutorial.transform.Find("Pointer(Clone)");
			Assert.True(Host.RunUntil(() => pointer.position == GameObject.Find("ControlTab").transform.position, 3f));
			Assert.True(Host.RunUntil(() => !scene.tutorialRunning, 30f));
			Assert.Equal("Well done, PointerTutorial", Said(tutorial));
			Assert.True(tutorial.gameObject.activeSelf);
			Assert.False(GameObject.Find("NextTutorial"));

			Host.PressKey(KeyCode.RightArrow);
			Assert.True(Host.RunUntil(() => GameObject.Find("NextTutorial"), 5f));
			Host.ReleaseKey(KeyCode.RightArrow);
			Assert.False(tutorial.gameObject.activeSelf);
			Assert.Equal(1, scene.tutorialStep);
			Assert.Empty(Host.Errors);
		}
	}
}
