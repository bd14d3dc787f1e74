using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using Com.LuisPedroFonseca.ProCamera2D.Platformer;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class SmallBehaviourTests : GameTest
	{
		[Fact]
		public void CamerasFitFollowAndZoomAndTheExamplePlayerMoves()
		{
			Host.RegisterScene("Level", () =>
			{
				Camera main = MainCamera();
				main.gameObject.AddComponent<ProCamera2D>();
				main.gameObject.AddComponent<ProCamera2DPanAndZoom>();
				Make<PanelZoomHandler>("CodePanel");
				Make<PixelDensityCamera>("PixelCamera").gameObject.AddComponent<Camera>();
				Make<ScaleWidthCamera>("WideCamera").gameObject.AddComponent<Camera>();
				Body("Loop", Vector3.zero, new Vector2(1f, 2f));
				Body("Switch", new Vector3(10f, 4f, 0f), Vector2.one);
				var smooth = Make<SmoothCamera>("PolishCamera");
				smooth.target = GameObject.Find("Loop");
				smooth.focusAreaSize = new Vector2(0f, 3f);
				smooth.verticalOffset = 1f;
				var player = Make<PlayerController>("ExamplePlayer");
				player.GetComponent<Rigidbody>().useGravity = false;
				player.transform.position = new Vector3(0f, -20f, 0f);
			});
			Host.LoadFirstScene("Level");
			Host.RunFrames(1);
			Transform polish = GameObject.Find("PolishCamera").transform;
			Assert.Equal(0f, polish.position.x, 4);
			Assert.Equal(1.5f, polish.position.y, 4);
			Assert.Equal(-10f, polish.position.z);
			Assert.Equal(3.84f, GameObject.Find("PixelCamera").GetComponent<Camera>().orthographicSize, 4);
			Assert.Equal(2.4f, GameObject.Find("WideCamera").GetComponent<Camera>().orthographicSize, 4);

			var loop = GameObject.Find("Loop").GetComponent<Rigidbody2D>();
			loop.velocity = new Vector2(5f, 0f);
			Host.SetAxis("Horizontal", 1f);
			Host.RunSeconds(1f);
			loop.velocity = Vector2.zero;
			Host.RunFrames(1);
			Assert.Equal(loop.position.x - 2f, polish.position.x, 3);
			Assert.Equal(1.5f, polish.position.y, 3);
			Transform player = GameObject.Find("ExamplePlayer").transform;
			Assert.True(player.position.x > 1f);
			Assert.Equal(-20f, player.position.y);

			polish.GetComponent<SmoothCamera>().StartLerping(loop.gameObject, GameObject.Find("Switch"));
			Host.RunSeconds(0.5f);
			Assert.InRange(polish.position.x, 4f, 9f);
			Host.RunSeconds(0.6f);
			Assert.Equal(10f, polish.position.x, 3);
			Assert.Equal(6f, polish.position.y, 2);

			var zoom = GameObject.Find("MainCamera").GetComponent<ProCamera2DPanAndZoom>();
			GameObject.Find("CodePanel").GetComponent<PanelZoomHandler>().DisableZoom();
			Assert.False(zoom.AllowZoom);
			GameObject.Find("CodePanel").GetComponent<PanelZoomHandler>().EnableZoom();
			Assert.True(zoom.AllowZoom);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SpinnersPointersAndTheFpsLabelFollowTheirTargets()
		{
			Host.RegisterScene("Level", () =>
			{
				MainCamera();
				Make<MouseSpinner>("Spinner").ring = Make("Ring");
				Make<SpinnerFollow>("Cursor").isActive = true;
				var point = Make<PointTo>("Arrow");
				point.Target = Make("Target").transform;
				point.Target.position = new Vector3(3f, 3f, 0f);
				point.RotationSpeed = 5f;
				var over = Make<OverTeleporter>("TeleporterPointer", Make<Canvas>("Canvas").transform);
				over.teleporter = Make("Teleporter").transform;
				over.teleporter.position = new Vector3(2f, 1f, 0f);
				Make<HighlightedScript>("Highlight");
				Make<TemFPS>("Fps");
				Make<CodeWindow>("CodeWindow");
			});
			Host.SetMousePosition(new Vector3(100f, 200f, 0f));
			Host.LoadFirstScene("Level");
			Host.RunFrames(10);
			Assert.Equal(280f, GameObject.Find("Ring").transform.eulerAngles.z, 2);
			Assert.Equal(new Vector3(115f, 210f, 0f), GameObject.Find("Cursor").transform.position);
			Vector3 pointer = GameObject.Find("TeleporterPointer").transform.position;
			Assert.Equal(665.6f, pointer.x, 2);
			Assert.Equal(460.8f, pointer.y, 2);

			Host.RunSeconds(2f);
			Assert.NotNull(GameObject.Find("Highlight"));
			Host.RunSeconds(1f);
			Assert.Null(GameObject.Find("Highlight"));
			Assert.Equal(45f, GameObject.Find("Arrow").transform.eulerAngles.z, 1);
			Assert.Equal("20.0 ms (50 fps)", Host.GuiLabel);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void EventSystemAndPanTargetStayOnceAcrossScenes()
		{
			var made = new List<GameObject>();
			System.Action build = () =>
			{
				made.Add(Make<EventSystemSingleton>("EventSystem").gameObject);
				made.Add(Make<PanTarget>("PanTarget").gameObject);
			};
			Host.RegisterScene("MainMenu", build);
			Host.RegisterScene("LevelOne", build);
			Host.LoadFirstScene("MainMenu");
			Host.RunFrames(1);
			UnityEngine.SceneManagement.SceneManager.LoadScene("LevelOne");
			Host.RunFrames(2);

			Assert.Equal(4, made.Count);
			Assert.True(made[0] && made[1]);
			Assert.False(made[2] || made[3]);
			Assert.Same(made[0], GameObject.Find("EventSystem"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DraggedBlocksMoveAndSnapUnderTheirController()
		{
			PlayerPrefs.SetString("updated", "yesUpdated");
			Host.RegisterScene("BlockEngine", () =>
			{
				MainCamera();
				Make<GameManager>("GameManager").playerID = "";
				Make("CodeArea");
				var control = Make<SnapCodeMain>("Forever");
				control.tag = "MainControl";
				control.mask = Host.Mask("Blocks");
				control.gameObject.AddComponent<CodeBlockDrag>();
				control.gameObject.AddComponent<CodeBlockCodeHolder>();
				var block = Make<ChangeXBlock>("ChangeX");
				block.tag = "Action";
				block.gameObject.layer = LayerMask.NameToLayer("Blocks");
				block.transform.position = new Vector3(3f, 0f, 0f);
				block.action = "MoveX";
				block.value = 5f;
				block.sign = "pos";
				block.gameObject.AddComponent<SpriteRenderer>().sprite = Host.MakeSprite("ChangeX", 1f, 0.4f);
				block.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.4f);
				// A block carries DragAndSnap, which CodeBlockDrag reads; the prototype snaps here, so its own snapping is off.
				block.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(100f, 40f);
				block.gameObject.AddComponent<DragAndSnap>().enabled = false;
				block.gameObject.AddComponent<DragTest>();
				Make<TempGODrag>("Crate").gameObject.AddComponent<BoxCollider2D>();
				GameObject.Find("Crate").transform.position = new Vector3(-3f, 2f, 0f);
				Make<Image>("DragMe", Make<Canvas>("Canvas").transform).gameObject.AddComponent<DragMe>();
			});
			Host.LoadFirstScene("BlockEngine");
			Host.RunFrames(1);

			MouseDrag(new Vector3(3f, 0f, 0f), new Vector3(0f, -0.35f, 0f));
			GameObject block = GameObject.Find("ChangeX");
			Assert.Equal("Forever", block.transform.parent.name);
			Assert.Equal(-0.4f, block.transform.position.y, 4);
			Assert.Equal("Action", block.tag);
			var holder = GameObject.Find("Forever").GetComponent<CodeBlockCodeHolder>();
			Assert.Equal("MoveX", Assert.Single(holder.actions).action);
			Assert.Equal(5f, holder.actions[0].value);
			Assert.Equal(5, GameObject.Find("Forever").GetComponent<CodeBlockDrag>().myTotalXSpeed);

			MouseDrag(new Vector3(-2.8f, 2.1f, 0f), new Vector3(-1.8f, 1.1f, 0f));
			Assert.Equal(-2f, GameObject.Find("Crate").transform.position.x, 3);
			Assert.Equal(1f, GameObject.Find("Crate").transform.position.y, 3);
			Host.Drag("DragMe", new Vector2(10f, 10f), new Vector2(300f, 200f));
			Assert.Equal(new Vector3(300f, 200f, -5f), GameObject.Find("DragMe").transform.position);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TappingABlocksNumberEditsItsValueInTheChain()
		{
			Host.RegisterScene("Step", () =>
			{
				var cam = MainCamera();
				cam.gameObject.name = "Main Camera";
				var main = cam.gameObject.AddComponent<MainCamCode>();
				main.input = Make<InputField>("NumberInput", Make<Canvas>("Canvas").transform).gameObject;
				main.input.SetActive(false);
				Make<BoxCollider2D>("Background").tag = "HitCatch";
				GameObject.Find("Background").transform.position = new Vector3(-4f, 0f, 1f);
				var control = Make<CodeBlockCodeHolder>("Forever");
				var block = Make<ChangeXBlock>("ChangeX", control.transform);
				block.action = "MoveX";
				block.value = 5f;
				Make<ChangeXBlock>("Jump", control.transform).action = "MoveY";
				var text = Make<TextTap>("ForText", block.transform);
				text.gameObject.AddComponent<TextMesh>().text = "5";
				text.gameObject.AddComponent<BoxCollider2D>();
			});
			Host.LoadFirstScene("Step");
			Host.RunFrames(1);
			var input = GameObject.Find("Canvas").transform.Find("NumberInput").GetComponent<InputField>();

			MouseClick(Vector3.zero);
			Assert.True(input.gameObject.activeSelf);
			Assert.Equal("5", input.text);
			Assert.Equal("ActionSelected", GameObject.Find("ChangeX").tag);
			input.text = "8";
			MouseClick(new Vector3(-4f, 0f, 0f));
			Assert.False(input.gameObject.activeSelf);
			Assert.Equal(8f, GameObject.Find("ChangeX").GetComponent<ChangeXBlock>().value);
			Assert.Equal("8", GameObject.Find("ForText").GetComponent<TextMesh>().text);
			Assert.Equal("Action", GameObject.Find("ChangeX").tag);
			var actions = GameObject.Find("Forever").GetComponent<CodeBlockCodeHolder>().actions;
			Assert.Equal(new[] { "MoveX", "MoveY" }, actions.ConvertAll(a => a.action));
			Assert.Equal(8f, actions[0].value);

			MouseClick(Vector3.zero);
			input.text = "";
			MouseClick(new Vector3(-4f, 0f, 0f));
			Assert.Equal(0f, GameObject.Find("ChangeX").GetComponent<ChangeXBlock>().value);
			Assert.Equal("0", GameObject.Find("ForText").GetComponent<TextMesh>().text);
			Assert.Empty(Host.Errors);
		}

		// The scene's main camera: orthographic size 5 at z -10, so one world unit is 76.8 screen pixels.
		static Camera MainCamera()
		{
			var cam = Make<Camera>("MainCamera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 0f, -10f);
			return cam;
		}

		static void Body(string name, Vector3 position, Vector2 size)
		{
			var body = Make<Rigidbody2D>(name);
			body.gravityScale = 0f;
			body.transform.position = position;
			body.gameObject.AddComponent<BoxCollider2D>().size = size;
		}

		static Vector3 ScreenPoint(Vector3 world)
		{
			return Camera.main.WorldToScreenPoint(world);
		}

		static void MouseClick(Vector3 world)
		{
			MouseDrag(world, world);
		}

		// Presses the mouse over a world point, moves it to another and releases it, a frame each.
		static void MouseDrag(Vector3 from, Vector3 to)
		{
			Host.SetMousePosition(ScreenPoint(from));
			Host.MouseButton(0, true);
			Host.RunFrames(1);
			Host.SetMousePosition(ScreenPoint(to));
			Host.RunFrames(1);
			Host.MouseButton(0, false);
			Host.RunFrames(2);
		}
	}
}
