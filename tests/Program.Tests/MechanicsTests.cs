using System;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class MechanicsTests : GameTest
	{
		[Fact]
		public void PowerOpensTheDoorLavaRespawnsAndTheLastViolumOpensTheTeleporter()
		{
			SceneManagement scene = Load(() =>
			{
				PowerScript power = Switch("PushSwitch");
				power.gameObject.AddComponent<PushSwitch>();
				power.mySwitchObjects.Add(Door("Door", -20f, false));
				power.mySwitchObjects.Add(Door("InvertedDoor", -25f, true));
				Checkpoint();
				LavaController spout = Scenes.Add<LavaController>("LavaSpout");
				spout.transform.position = new Vector3(10f, 8f, 0f);
				spout.dropRate = 1f;
				spout.lava = Host.Asset(() =>
				{
					GameObject drop = Scenes.Make("LavaDrop");
					drop.AddComponent<LavaDrop>();
					drop.AddComponent<BoxCollider>().isTrigger = true;
					drop.AddComponent<Rigidbody>();
					return drop;
				});
			});
			GameObject loop = GameObject.Find("Loop");
			BoxCollider door = GameObject.Find("Door").GetComponent<BoxCollider>(), inverted = GameObject.Find("InvertedDoor").GetComponent<BoxCollider>();
			Assert.False(door.enabled);
			Assert.True(inverted.enabled);

			Put(loop, -10f);
			Host.RunSeconds(3f);
			Assert.True(GameObject.Find("PushSwitch").GetComponent<PowerScript>().powerState);
			Assert.True(door.enabled);
			Assert.False(inverted.enabled);
			Assert.True(Host.AnimatorParameter(inverted.GetComponent<Animator>(), "OpenDoor"));

			Put(loop, 5f);
			Assert.Equal(1, loop.GetComponent<ProgrammableObject>().currentRespawn);
			Put(loop, 10f);
			Assert.True(Host.RunUntil(() => loop.transform.position.x == 5f, 3f));

			ViolumFound violum = GameObject.Find("Violum").GetComponent<ViolumFound>();
			Assert.False(Host.AnimatorParameter(GameObject.Find("Teleporter").GetComponent<Animator>(), "ActivateTeleporter"));
			Put(loop, 20f);
			Assert.True(violum.wasCollected);
			Assert.Equal(1, scene.violumCollected);
			Assert.Equal("1", scene.violumPanel.GetComponentInChildren<Text>().text);
			Assert.False(violum.GetComponent<SpriteRenderer>().enabled);
			Assert.True(Host.AnimatorParameter(GameObject.Find("Teleporter").GetComponent<Animator>(), "ActivateTeleporter"));
			Assert.Null(GameObject.Find("CollectAllViolumTrigger"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ACheckpointMovesTheRespawnAndTheBotHitterSendsThere()
		{
			SceneManagement scene = Load(() =>
			{
				Checkpoint();
				ProgrammableObject bot = Scenes.Character("MiniBot", new Vector3(12f, 1.1f, 0f));
				bot.tag = "MiniBot";
				BotHitter hitter = Scenes.Add<BotHitter>("Hitter", bot.transform);
				hitter.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
				hitter.gameObject.AddComponent<AudioSource>();
				hitter.hit = Host.MakeAudioClip("Hit", 1f);
			});
			GameObject loop = GameObject.Find("Loop");
			SpawnPoint first = GameObject.Find("Respawn0/SpawnPoint").GetComponent<SpawnPoint>(), second = GameObject.Find("Respawn1/SpawnPoint").GetComponent<SpawnPoint>();
			Assert.True(first.selected);
			Assert.False(second.selected);

			Put(loop, 5f);
			Assert.Equal(1, loop.GetComponent<ProgrammableObject>().currentRespawn);
			Assert.Equal(1, scene.activeRespawn);
			Assert.False(first.selected);
			Assert.True(second.selected);

			Put(loop, 11.5f);
			Assert.False(loop.GetComponent<PlayerInput>().iCanMove);
			Assert.True(GameObject.Find("Hitter").GetComponent<AudioSource>().isPlaying);
			Host.RunSeconds(1.1f);
			Assert.Equal(5f, loop.transform.position.x);
			Assert.True(loop.GetComponent<PlayerInput>().iCanMove);

			// with a second character still at the first checkpoint, both checkpoints stay selected (as play mode sets them)
			scene.players.Add(GameObject.Find("MiniBot"));
			scene.SetActiveRespawn();
			Assert.True(first.selected);
			Assert.True(second.selected);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ACollectibleBlockRaisesThePaletteOnlyWhenEnabledAndInPlay()
		{
			SceneManagement scene = Load(() =>
			{
				PrefabClick icon = Scenes.Add<PrefabClick>("JumpIcon", Scenes.Make("Palette").transform);
				icon.codeBlockPrefab = Host.Asset(() => Scenes.Add<DragAndSnap>("JumpBlock")).gameObject;
				icon.myCounter = Scenes.Label("Counter", icon.transform, "").gameObject;
				icon.blockCount = 2;
				foreach (float x in new[] { 10f, 14f })
				{
					GameObject block = Scenes.Make("Collect" + x, null, "Collectible");
					block.transform.position = new Vector3(x, 1f, 0f);
					block.AddComponent<BoxCollider2D>().isTrigger = true;
					block.AddComponent<BoxCollider>().isTrigger = true;
					block.AddComponent<CodeBlockCollect>().myIcon = icon.gameObject;
					block.GetComponent<CodeBlockCollect>().enabled = false;
					GameObject.Find("CollectBlockSave").GetComponent<CollectBlockSave>().collectBlocks.Add(block);
				}
			}, 1f);
			GameObject loop = GameObject.Find("Loop"), block = GameObject.Find("Collect10");
			PrefabClick palette = GameObject.Find("JumpIcon").GetComponent<PrefabClick>();
			Put(loop, 10f);
			Assert.Equal(2, palette.blockCount);
			Put(loop, 0f);
			Host.RunSeconds(3f);
			Assert.True(block.GetComponent<CodeBlockCollect>().enabled);

			Put(loop, 10f);
			Assert.Equal(3, palette.blockCount);
			Assert.Equal("3", palette.myCounter.GetComponent<Text>().text);
			Assert.False(block.activeSelf);
			scene.editorModeActive = true;
			Put(loop, 14f);
			Assert.Equal(3, palette.blockCount);
			Assert.True(GameObject.Find("Collect14").activeSelf);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void MovingPlatformsCarryACharacter()
		{
			Load(() =>
			{
				GameObject platform = Scenes.Make("Platform", null, "MovingObject");
				platform.transform.position = new Vector3(30f, 6f, 0f);
				platform.AddComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 1f);
				EasyMover mover = platform.AddComponent<EasyMover>();
				mover.firstPos = platform.transform.position;
				mover.horizontalChange = 10f;
				mover.lerpTime = 2f;
				GameObject.Find("MovingPlatformsSave").GetComponent<MovingPlatformsSave>().allMovingPlatforms.Add(platform);
				Scenes.Make("Ledge").AddComponent<BoxCollider>().size = new Vector3(30f, 0.5f, 1f);
				GameObject.Find("Ledge").transform.position = new Vector3(25f, 3f, 0f);
				ProgrammableObject rider = Scenes.Character("Switch", new Vector3(30f, 6.15f, 0f));
				rider.GetComponent<CharacterController>().center = new Vector3(0f, 1.1f, 0f);
				rider.gameObject.AddComponent<BoxCollider>().center = new Vector3(0f, 1.1f, 0f);
				rider.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
				rider.gameObject.AddComponent<ObjectGrabber>().playerParent = Scenes.Make("PlayersHolder").transform;
				GameObject.Find("SceneManagment").GetComponent<SceneManagement>().players.Add(rider.gameObject);
				GameObject lift = Scenes.Make("Lift");
				lift.transform.position = new Vector3(-30f, 12f, 0f);
				lift.AddComponent<BoxCollider2D>().size = new Vector2(4f, 0.5f);
				lift.AddComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 1f);
				lift.AddComponent<Rigidbody2D>().gravityScale = 0f;
				lift.AddComponent<MovingPlatform>();
				Scenes.Make("Ground", null, "Ground").AddComponent<BoxCollider2D>().size = new Vector2(4f, 1f);
				GameObject.Find("Ground").transform.position = new Vector3(-30f, 1f, 0f);
			});
			Transform rider = GameObject.Find("Switch").transform, platform = GameObject.Find("Platform").transform;
			Put(rider.gameObject, platform.position.x, 6.15f);
			float offset = rider.position.x - platform.position.x;
			Assert.Same(platform, rider.parent);
			Assert.Same(platform.gameObject, rider.GetComponent<PlayerInput>().myCarrier);
			float x = platform.position.x;
			Host.RunSeconds(1f);
			Assert.True(platform.position.x < x - 4f);
			Assert.Equal(offset, rider.position.x - platform.position.x, 3);
			Assert.Equal(6.15f, rider.position.y, 3);

			Transform loop = GameObject.Find("Loop").transform, lift = GameObject.Find("Lift").transform;
			Put(loop.gameObject, -30f, lift.position.y + 1.25f);
			Assert.Same(lift, loop.parent);
			Put(loop.gameObject, -30f, lift.position.y + 3f);
			Assert.Null(loop.parent);
			Put(loop.gameObject, -30f, lift.position.y + 1.25f);
			Assert.Same(lift, loop.parent);
			lift.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -2f);
			Assert.True(Host.RunUntil(() => loop.parent == null, 8f));
			Assert.Equal(1.75f, lift.position.y, 3);
			Assert.Equal(3f, loop.position.y, 3);
			Assert.Equal(Vector2.zero, lift.GetComponent<Rigidbody2D>().velocity);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ThePressureGateOpensWhilePressedAndClosesAfter()
		{
			Load(() =>
			{
				GameObject gate = Scenes.Make("Gate");
				gate.transform.position = new Vector3(30f, 2f, 0f);
				gate.AddComponent<TriggerActionScript>().manager = GameObject.Find("SceneManagment");
				PressureSwitch plate = Scenes.Add<PressureSwitch>("Plate");
				plate.transform.position = new Vector3(10f, 0.5f, 0f);
				plate.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
				plate.mySwitchObject = gate;
			});
			GameObject loop = GameObject.Find("Loop");
			Transform gate = GameObject.Find("Gate").transform;
			Put(loop, 10f);
			Assert.False(loop.GetComponent<PlayerInput>().enabled);
			Host.RunSeconds(4.1f);
			Assert.Equal(new Vector3(22f, 2f, 0f), gate.position);
			Assert.True(loop.GetComponent<PlayerInput>().enabled);
			Put(loop, 0f);
			Host.RunSeconds(4.1f);
			Assert.Equal(new Vector3(30f, 2f, 0f), gate.position);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HiddenPlatformsAndLasersFollowPower()
		{
			PowerScript power = null;
			Load(() =>
			{
				power = Switch("Switch");
				power.powerState = true;
				GameObject platform = Scenes.Make("Hidden", null, "HiddenPlatform");
				platform.AddComponent<BoxCollider>();
				platform.AddComponent<HiddenPlatform>();
				Scenes.Make("Tiles", platform.transform).AddComponent<SpriteRenderer>();
				GameObject laser = Scenes.Make("Laser", null, "LaserDoor");
				laser.AddComponent<BoxCollider>();
				laser.AddComponent<SpriteRenderer>();
				LaserDoor door = laser.AddComponent<LaserDoor>();
				door.laser1 = Scenes.Make("Beam1", laser.transform);
				door.laser2 = Scenes.Make("Beam2", laser.transform);
				door.laser3 = Scenes.Make("Beam3", laser.transform);
				door.doorOn = Host.MakeSprite("DoorOn");
				door.doorOff = Host.MakeSprite("DoorOff");
				power.mySwitchObjects.Add(platform);
				power.mySwitchObjects.Add(laser);
			});
			BoxCollider platformBox = GameObject.Find("Hidden").GetComponent<BoxCollider>();
			LaserDoor laserDoor = GameObject.Find("Laser").GetComponent<LaserDoor>();
			SpriteRenderer tiles = GameObject.Find("Tiles").GetComponent<SpriteRenderer>();
			Assert.True(platformBox.enabled && tiles.enabled && laserDoor.laser1.activeSelf);
			Assert.Equal("On", power.GetComponent<SpriteRenderer>().sprite.name);

			foreach (bool gameLoop in new[] { true, false })
			{
				power.usinGameLoop = gameLoop;
				power.powerState = false;
				power.StartCoroutine(power.Power());
				Host.RunFrames(2);
				Assert.False(platformBox.enabled || tiles.enabled || laserDoor.laser1.activeSelf || laserDoor.GetComponent<BoxCollider>().enabled);
				Assert.Equal("DoorOff", laserDoor.GetComponent<SpriteRenderer>().sprite.name);
				Host.RunSeconds(0.2f);
				Assert.Equal(!gameLoop, laserDoor.laser1.activeSelf);
				Assert.Equal(!gameLoop, power.powerState);
				Host.RunSeconds(6f);
				Assert.True(platformBox.enabled && tiles.enabled && laserDoor.laser1.activeSelf);
			}
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BinaryRainFallsAndIsCaught()
		{
			Load(() =>
			{
				Sprite[] bits = new Sprite[7];
				for (int i = 0; i < bits.Length; i++)
					bits[i] = Host.MakeSprite("Bit" + i);
				BinaryFall fall = Scenes.Add<BinaryFall>("Rain");
				fall.gameObject.AddComponent<SpriteRenderer>();
				fall.transform.position = new Vector3(-40f, 9f, 0f);
				fall.topPos = new Vector3(-40f, 10f, 0f);
				fall.endPos = new Vector3(-40f, 8f, 0f);
				fall.binary = bits;
				BinaryCatch drop = Scenes.Add<BinaryCatch>("Drop");
				drop.gameObject.AddComponent<SpriteRenderer>();
				drop.gameObject.AddComponent<Rigidbody2D>();
				drop.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
				drop.transform.position = drop.startPos = new Vector3(-45f, 10f, 0f);
				drop.gravityForce = 1f;
				drop.binary = bits;
				Scenes.Make("Virus", null, "Virus").AddComponent<BoxCollider2D>().isTrigger = true;
				GameObject.Find("Virus").transform.position = new Vector3(-45f, 3f, 0f);
			}, 0.1f);
			Transform rain = GameObject.Find("Rain").transform, drop = GameObject.Find("Drop").transform;
			float lowest = 10f;
			Assert.True(Host.RunUntil(() => (lowest = Math.Min(lowest, drop.position.y)) < 6f && drop.position.y == 10f, 3f));
			Assert.True(lowest > 3.5f);
			Assert.True(Host.RunUntil(() => rain.position.y == 10f, 1f));
			Assert.StartsWith("Bit", rain.GetComponent<SpriteRenderer>().sprite.name);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ASimpleTriggerFiresOnceAndAHintIsSpokenWhenItsObjectShows()
		{
			Load(() =>
			{
				SimpleTrigger trigger = Scenes.Add<SimpleTrigger>("HintZone");
				trigger.transform.position = new Vector3(25f, 1f, 0f);
				trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				trigger.gameObject.AddComponent<AudioSource>().clip = Host.MakeAudioClip("Look", 1f);
				trigger.triggerObject = Scenes.Make("Hint", null, null, false);
				trigger.shouldDestroySelf = true;
				SpeakWhenHit speaker = Scenes.Add<SpeakWhenHit>("Speaker");
				speaker.transform.position = new Vector3(32f, 1f, 0f);
				speaker.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
				speaker.gameObject.AddComponent<AudioSource>();
				speaker.whatToSay = Host.MakeAudioClip("Say", 1f);
				speaker.requiredObject = trigger.triggerObject;
			});
			GameObject loop = GameObject.Find("Loop"), zone = GameObject.Find("HintZone");
			AudioSource speaker = GameObject.Find("Speaker").GetComponent<AudioSource>();
			Put(loop, 32f);
			Assert.False(speaker.isPlaying);
			Put(loop, 25f);
			GameObject hint = GameObject.Find("Hint");
			Assert.NotNull(hint);
			Assert.True(zone.GetComponent<AudioSource>().isPlaying);
			Put(loop, 32f);
			Assert.Equal("Say", speaker.clip.name);
			Assert.True(speaker.isPlaying);
			Host.RunSeconds(2.6f);
			Assert.False(zone.activeSelf);
			Put(loop, 25f);
			Assert.True(hint.activeSelf);
			Assert.Empty(Host.Errors);
		}

		// LevelTwo as example/Scenes.cs builds it, with the mechanics under test; run until Loop can move.
		static SceneManagement Load(Action extras, float seconds = 4f)
		{
			Host.RegisterScene("Boot", () => Scenes.GameManager().levelToStart = "LevelTwo");
			Host.RegisterScene("LevelTwo", () =>
			{
				Scenes.Level("LevelTwo");
				extras();
			});
			PlayerPrefs.SetString("updated", "yesUpdated");
			Host.LoadFirstScene("Boot");
			Host.RunFrames(1);
			SceneManager.LoadScene("LevelTwo");
			Host.RunSeconds(seconds);
			return GameObject.Find("SceneManagment").GetComponent<SceneManagement>();
		}

		// A character steps onto a place (its triggers meet there in the next fixed step).
		static void Put(GameObject character, float x, float y = 1.1f)
		{
			character.transform.position = new Vector3(x, y, 0f);
			Host.RunFrames(2);
		}

		// A power switch as its prefab holds it (off and on sprites); the objects it powers are added by the test.
		static PowerScript Switch(string name)
		{
			GameObject power = Scenes.Make(name);
			power.transform.position = new Vector3(-10f, 1f, 0f);
			power.AddComponent<SpriteRenderer>();
			power.AddComponent<BoxCollider2D>().isTrigger = true;
			power.AddComponent<ProgrammableObject>().hasPower = true;
			PowerScript script = power.AddComponent<PowerScript>();
			script.objectType = "switch";
			script.objectSprite = new[] { Host.MakeSprite("Off"), Host.MakeSprite("On") };
			return script;
		}

		static GameObject Door(string name, float x, bool inverted)
		{
			GameObject door = Scenes.Make(name, null, "MetalDoor");
			door.transform.position = new Vector3(x, 2f, 0f);
			door.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 1f);
			door.AddComponent<Animator>();
			MetalDoor metal = door.AddComponent<MetalDoor>();
			metal.isInverted = inverted;
			metal.editorDragger = Scenes.Make("Dragger", door.transform, null, false);
			return door;
		}

		// A second checkpoint, as the respawn prefab holds it.
		static void Checkpoint()
		{
			GameObject respawn = Scenes.Make("Respawn1", null, "Respawn");
			respawn.transform.position = new Vector3(5f, 1.1f, 0f);
			respawn.AddComponent<RespawnScript>().myRespawnNumber = 1;
			respawn.AddComponent<BoxCollider2D>().isTrigger = true;
			Scenes.Add<SpawnPoint>("SpawnPoint", respawn.transform);
			GameObject.Find("SceneManagment").GetComponent<SceneManagement>().respawns.Add(respawn);
		}
	}
}
