// J1 starting the game and J5 opening levels, through the example's scenes as the game joins them.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class StartTests : GameTest
	{
		static GameManager Manager { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }
		static string Active { get { return SceneManager.GetActiveScene().name; } }

		static void Start()
		{
			Scenes.RegisterAll();
			Host.LoadFirstScene("MainMenu");
			Host.RunSeconds(1.5f);
		}

		[Fact]
		public void ProgressSavedBeforeComesBackAfterARestart()
		{
			// a save of the first versions, under the old folder name
			ES2.Save(12, "player1violumPurse.txt?tag=violumPurse");
			ES2.Save(new System.Collections.Generic.List<string> { "LevelOne" }, "player1completedLevels.txt?tag=completedLevels");
			Directory.CreateDirectory(Path.Combine(dataPath, "player1", "MainLevels"));
			Directory.CreateDirectory(Path.Combine(dataPath, "player1 copy"));
			Start();
			Assert.Equal("yesUpdated", PlayerPrefs.GetString("updated"));
			Assert.True(File.Exists(Path.Combine(dataPath, "Player1violumPurse.txt")));
			Assert.True(Directory.Exists(Path.Combine(dataPath, "Player1", "MainLevels")) && Directory.Exists(Path.Combine(dataPath, "Player1 copy")));
			Assert.True(GameObject.Find("UpdateNote").activeSelf);
			Assert.Equal(12, Manager.violumPurse);
			Assert.Equal(2, Manager.unlockedLevel);

			Manager.violumPurse += 5;
			Manager.songsList.Add("Song1");
			Manager.StartCoroutine(Manager.SaveViolumPurse());
			Manager.StartCoroutine(Manager.SaveSongList());
			Host.Reset(dataPath);
			Host.Quiet = true;
			Start();
			Assert.Equal(17, Manager.violumPurse);
			Assert.Equal(new[] { "Song1" }, Manager.songsList);
			Assert.Equal(new[] { "LevelOne" }, Manager.completedLevels);
			Assert.True(GameObject.Find("LevelOne").GetComponent<LevelBox>().complete.activeSelf);
			Assert.False(GameObject.Find("LevelTwo").GetComponent<LevelBox>().locked.activeSelf);
			Assert.True(GameObject.Find("LevelThree").GetComponent<LevelBox>().locked.activeSelf);

			// back in the menu, the scene's own GameManager gives way to the one kept across scenes
			GameManager kept = Manager;
			SceneManager.LoadScene("MainMenu");
			Host.RunFrames(3);
			Assert.Single(Host.FindAll<GameManager>());
			Assert.Same(kept, Manager);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void EachWayIntoALevelLoadsItsSceneAndRemovesTheOldOne()
		{
			Host.RegisterScene("LevelBuilder", () => Scenes.Make("BuildBar"));
			Start();

			// the level tile
			Host.Click("LevelOne");
			Host.RunSeconds(4f);
			Assert.Equal("LevelOne", Active);
			Assert.Equal(new[] { "LevelOne" }, Host.LoadedScenes);
			Assert.Equal("LevelOne", Manager.sceneToStart);
			Assert.Equal("MainLevels", Manager.saveFolder);
			Assert.False(Manager.shouldLoadLevel);
			Host.RunSeconds(5f);
			Assert.True(GameObject.Find("TopHalf").GetComponent<LoadDoorOpen>().isShowing == false);
			Host.Click("Save Button");
			Host.RunSeconds(3f);

			// restart: the same level again, from its save
			LoadLevel restart = Scenes.Add<LoadLevel>("RestartButton");
			restart.gameObject.AddComponent<AudioSource>();
			Host.RunFrames(1);
			restart.ReloadCurrentLevel();
			Host.RunSeconds(2.5f);
			Assert.Equal("LevelOne", Active);
			Assert.True(Manager.shouldLoadLevel);

			// back to the menu
			MainMenuButton back = Scenes.Add<MainMenuButton>("MenuButton");
			Host.RunFrames(1);
			back.GoToMain();
			Host.RunFrames(2);
			Assert.Equal(new[] { "MainMenu" }, Host.LoadedScenes);
			Assert.False(Manager.shouldLoadLevel);

			// continue the last save: the loading scene loads the level over it and is removed once the level is up
			LoadButton load = Scenes.Add<LoadButton>("LoadButton");
			Host.RunFrames(1);
			load.LoadClicked();
			Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count() == 2, 5f));
			Assert.Equal(new[] { "LoadingScene", "LevelOne" }, Host.LoadedScenes);
			Assert.Equal("LevelOne", Manager.sceneToStart);
			Assert.True(Host.RunUntil(() => Host.LoadedScenes.SequenceEqual(new[] { "LevelOne" }), 8f));
			Assert.True(GameObject.Find("SceneManagment").GetComponent<SceneManagement>().iLoaded);

			// the editor
			SceneManager.LoadScene("MainMenu");
			Host.RunFrames(2);
			StartLevelBuilder builder = Scenes.Add<StartLevelBuilder>("MakeButton");
			Host.RunFrames(1);
			builder.BeginLevelEditor();
			Host.RunSeconds(3.5f);
			Assert.Equal("LevelBuilder", Active);
			Assert.Equal("CustomLevels", Manager.saveFolder);
			Assert.Empty(Host.Errors);
		}
	}
}
